using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using SytaTorEx = Devart.SytaTor;
using System;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Provides a way to build a syntax tree.
    /// </summary>
    public interface ISyntaxTreeBuilder
    {
        /// <summary>
        /// Builds a syntax tree for a specified code.
        /// </summary>
        /// <param name="text">The source code string.</param>
        /// <returns>
        /// An instance of <see cref="T:Antlr4.Runtime.Tree.IParseTree" />, if the build successful; otherwise, null.
        /// </returns>
        IParseTree BuildTree(string text);

        /// <summary>
        /// Occurs when the tree building process made some progress.
        /// </summary>
        event EventHandler<SytaTorEx.ProgressEventArgs> Progress;

        /// <summary>
        /// Occurs if an error occurs while the tree building process.
        /// </summary>
        event EventHandler<SyntaxErrorEventArgs> Error;
    }
}

using Antlr4.Runtime;
using Devart.Shell;
using System;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a text token inside text.
    /// </summary>
    public interface ITextToken : IToken
    {
        /// <summary>
        /// Returns a <see cref="T:Devart.Shell.TextSpan"/> that represents the token position.
        ///</summary>
        /// <value>
        /// A <see cref="T:Devart.Shell.TextSpan"/> that represents the token position.
        ///</value>
        TextSpan Span { get; }
    }
}

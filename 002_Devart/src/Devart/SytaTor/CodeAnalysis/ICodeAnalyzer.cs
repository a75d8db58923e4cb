using Antlr4.Runtime.Tree;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Provides a way to perform code analysis.
    /// </summary>
    public interface ICodeAnalyzer : IParseTreeListener
    {
        /// <summary>
        /// Performs the initialization of analyzer.
        /// </summary>
        /// <param name="rule">The code analysis rule to perform.</param>
        /// <param name="context">The context to work within.</param>
        void Initialize(CodeAnalysisRule rule, ICodeAnalysisContext context);
    }
}

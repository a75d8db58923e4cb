using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a finding of code analysis: the rule, its message and where in the text it is.
    /// </summary>
    public class AnalysisUnit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisUnit"/> class.
        /// </summary>
        /// <param name="rule">The rule that found it.</param>
        /// <param name="message">The message.</param>
        /// <param name="span">The zero-based span of the text.</param>
        public AnalysisUnit(ICodeAnalysisRule rule, string message, TextSpan span)
        {
            Rule = rule;
            Message = message;
            Span = span;
        }

        /// <summary>
        /// Initializes a finding for a syntax error, at the token where it occurred.
        /// </summary>
        public AnalysisUnit(SyntaxErrorEventArgs error)
            : this(SyntaxErrorRule.Instance, error.Message, SpanOf(error))
        {
        }

        public ICodeAnalysisRule Rule { get; private set; }

        public string Message { get; private set; }

        public TextSpan Span { get; private set; }

        private static TextSpan SpanOf(SyntaxErrorEventArgs error)
        {
            var token = error.ErrorToken as ITextToken;
            if (token != null)
                return token.Span;
            return new TextSpan(error.Column, error.Line - 1, error.Column, error.Line - 1);
        }

        /// <summary>
        /// The rule that syntax errors are reported under.
        /// </summary>
        private sealed class SyntaxErrorRule : ICodeAnalysisRule
        {
            public static readonly SyntaxErrorRule Instance = new SyntaxErrorRule();

            public string Id
            {
                get { return "SyntaxError"; }
            }

            public ErrorCategory Status
            {
                get { return ErrorCategory.Error; }
            }
        }
    }
}

using System;
using Devart.Shell;
using Antlr4.Runtime;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a text token inside text.
    /// </summary>
    public class TextToken : CommonToken, ITextToken
    {
        #region Public properties

        /// <summary>
        /// Returns a <see cref="T:Devart.Shell.TextSpan"/> that represents the token position.
        /// </summary>
        public TextSpan Span { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextToken"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="type">The type.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        public TextToken(Tuple<ITokenSource, ICharStream> source, int type, int channel, int start, int stop)
            : base(source, type, channel, start, stop)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextToken"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="type">The type.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="span">The span.</param>
        public TextToken(Tuple<ITokenSource, ICharStream> source, int type, int channel, int start, int stop, TextSpan span)
            : this(source, type, channel, start, stop)
        {
            // Span is set only by this constructor. A token built with the shorter constructor
            // leaves Span at the default value of TextSpan.
            this.Span = span;
            // Line and Column are overwritten from the span, so they report the editor position
            // rather than the values CommonToken computed. Span.Top is copied to Line unchanged,
            // so the token's Line follows the span's numbering and not necessarily the one-based
            // numbering of SyntaxErrorEventArgs.
            this.Line = span.Top;
            this.Column = span.Left;
        }

        #endregion
    }
}

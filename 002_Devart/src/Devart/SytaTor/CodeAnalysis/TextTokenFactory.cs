using System;
using Antlr4.Runtime;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a factory that constructs <see cref="T:Devart.SytaTor.CodeAnalysis.ITextToken"/> objects from text
    /// and token features.
    /// </summary>
    public class TextTokenFactory : ITokenFactory
    {
        #region Fields

        /// <summary>
        /// All plain tokens are delegated to the ANTLR default factory, so only the span-based
        /// overload below produces TextToken instances.
        /// </summary>
        private static readonly ITokenFactory StandardTokenFactory = CommonTokenFactory.Default;
        #endregion

        #region ITokenFactory members

        /// <summary>
        /// This is the method used to create tokens in the lexer.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="text">The text.</param>
        /// <returns>The token.</returns>
        public IToken Create(int type, string text)
        {
            // This overload never yields an ITextToken. Code that casts lexer tokens to ITextToken
            // must only see tokens created through the span-based overload.
            return StandardTokenFactory.Create(type, text);
        }

        /// <summary>
        /// Creates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="type">The type.</param>
        /// <param name="text">The text.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="line">The line.</param>
        /// <param name="charPositionInLine">The char position in line.</param>
        /// <returns></returns>
        public IToken Create(Tuple<ITokenSource, ICharStream> source, int type, string text, int channel, int start, int stop, int line, int charPositionInLine)
        {
            // Line and charPositionInLine pass through unchanged here. A token created this way
            // has no Span, unlike a TextToken, whose position comes from its span.
            return StandardTokenFactory.Create(source, type, text, channel, start, stop, line, charPositionInLine);
        }
        #endregion

        #region Text token creation

        /// <summary>
        /// Creates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="type">The type.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="span">The span.</param>
        /// <returns></returns>
        public ITextToken Create(Tuple<ITokenSource, ICharStream> source, int type, int channel, int start, int stop, TextSpan span)
        {
            // This overload is not part of ITokenFactory, so the ANTLR runtime never calls it on
            // its own. Callers must hold a TextTokenFactory reference and supply the span. No text
            // argument is taken, so the token text is whatever CommonToken derives from start and
            // stop in the character stream.
            return new TextToken(source, type, channel, start, stop, span);
        }

        #endregion
    }
}

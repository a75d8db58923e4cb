using Antlr4.Runtime;
using System;
using System.Linq;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Provides data for a syntax error event.
    /// </summary>
    public class SyntaxErrorEventArgs : EventArgs
    {
        #region Public properties

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the one-based number of the line on which the error occurred.
        /// </summary>
        public int Line { get; private set; }

        /// <summary>
        /// Gets the zero-based offset, in characters, from the beginning of the line to where the error occurred.
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// Gets the token where the error occurred.
        /// </summary>
        public IToken ErrorToken { get; private set; }

        /// <summary>
        /// Gets the recognition exception.
        /// </summary>
        public RecognitionException Exception { get; private set; }
        #endregion // Public properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SyntaxErrorEventArgs class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="line">The one-based number of the line on which the error occurred.</param>
        /// <param name="column">the zero-based offset from the beginning of the line to the place where the error occurred</param>
        /// <param name="errorToken">The token which caused error</param>
        /// <param name="exception">The recognition exception. Gets null if error occured without a recognition exception.</param>
        public SyntaxErrorEventArgs(string message, int line, int column, IToken errorToken, RecognitionException exception)
        {
            // Values are stored exactly as passed, with no range check, so Line keeps the
            // one-based and Column the zero-based convention only if the caller keeps it.
            // Exception may be null when the error arose without a recognition exception.
            this.Message = message;
            this.Line = line;
            this.Column = column;
            this.ErrorToken = errorToken;
            // ErrorToken and Exception are kept as given. Handlers that need a position should
            // read Line and Column, which stay set even when the exception is null.
            this.Exception = exception;
        }
        #endregion // Constructors
    }
}

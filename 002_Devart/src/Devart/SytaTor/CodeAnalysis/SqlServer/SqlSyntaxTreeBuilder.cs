/*
 * Builds a T-SQL parse tree from text and raises syntax errors and parse progress as events.
 * BuildTree puts this object in place of ANTLR's default error listeners on both lexer and parser,
 * so lexer errors arrive through the int overload with no token and parser errors through the
 * IToken overload. It also adds a listener that raises Progress as terminals are matched. Both
 * events fire from inside BuildTree, so handlers must be attached before it is called.
 */
using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Builds the parse tree of T-SQL text with the parser generated from TSql.g4. Its tokens are
    /// <see cref="TextToken"/>s, whose spans are zero-based; syntax errors are raised as
    /// <see cref="Error"/> events with one-based lines.
    /// </summary>
    internal class SqlSyntaxTreeBuilder : ISyntaxTreeBuilder, IAntlrErrorListener<int>, IAntlrErrorListener<IToken>
    {
        public event EventHandler<ProgressEventArgs> Progress;

        public event EventHandler<SyntaxErrorEventArgs> Error;

        public IParseTree BuildTree(string text)
        {
            var lexer = new TextTokenLexer(new AntlrInputStream(text));
            // Removing the defaults stops ANTLR from also printing errors to the console, so each
            // error reaches only the Error handlers.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(this);
            var parser = new TSqlParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(this);
            parser.AddParseListener(new ProgressListener(this, text.Length));
            // script is the start rule: all parsing, and every Error and Progress event, happens
            // in this call.
            return parser.script();
        }

        public void SyntaxError(IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            OnError(new SyntaxErrorEventArgs(msg, line, charPositionInLine, null, e));
        }

        public void SyntaxError(IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            // A text token's line is that of its zero-based span.
            var token = offendingSymbol as ITextToken;
            if (token != null)
                line = token.Span.Top + 1;
            OnError(new SyntaxErrorEventArgs(msg, line, charPositionInLine, offendingSymbol, e));
        }

        private void OnError(SyntaxErrorEventArgs e)
        {
            var handler = Error;
            if (handler != null)
                handler(this, e);
        }

        private void OnProgress(long progress)
        {
            var handler = Progress;
            if (handler != null)
                handler(this, new ProgressEventArgs(progress));
        }

        /// <summary>
        /// Creates its tokens, the end of the text's too, through <see cref="TextTokenFactory"/> with
        /// the span of the text they cover.
        /// </summary>
        private sealed class TextTokenLexer : TSqlLexer
        {
            private readonly TextTokenFactory factory = new TextTokenFactory();

            public TextTokenLexer(ICharStream input)
                : base(input)
            {
                TokenFactory = factory;
            }

            public override IToken Emit()
            {
                // ANTLR lines are one-based and columns zero-based, so only the lines are shifted:
                // a token at column 4 of the first line starts at (4, 0). Column and Line are
                // where the lexer stands after the token, so the end is the position just past it.
                var span = new TextSpan(_tokenStartCharPositionInLine, _tokenStartLine - 1, Column, Line - 1);
                // CharIndex - 1 is the token's last character, inclusive, as ANTLR's stop index
                // expects.
                IToken token = factory.Create(_tokenFactorySourcePair, _type, _channel, _tokenStartCharIndex, CharIndex - 1, span);
                Emit(token);
                return token;
            }

            public override IToken EmitEOF()
            {
                // The end-of-text token covers no text: its span starts and ends at the current
                // position, and its stop index lies before its start.
                var span = new TextSpan(Column, Line - 1, Column, Line - 1);
                IToken token = factory.Create(_tokenFactorySourcePair, TokenConstants.Eof, TokenConstants.DefaultChannel, CharIndex, CharIndex - 1, span);
                Emit(token);
                return token;
            }
        }

        /// <summary>
        /// Reports the share of the text that the parser has consumed.
        /// </summary>
        private sealed class ProgressListener : IParseTreeListener
        {
            private readonly SqlSyntaxTreeBuilder builder;
            private readonly int length;

            public ProgressListener(SqlSyntaxTreeBuilder builder, int length)
            {
                this.builder = builder;
                // Empty text would make length zero, and the division by it would fail.
                this.length = Math.Max(length, 1);
            }

            public void VisitTerminal(ITerminalNode node)
            {
                if (node.Symbol.Type != TokenConstants.Eof)
                    builder.OnProgress((node.Symbol.StopIndex + 1) * 100L / length);
            }

            public void VisitErrorNode(IErrorNode node)
            {
            }

            public void EnterEveryRule(ParserRuleContext ctx)
            {
            }

            public void ExitEveryRule(ParserRuleContext ctx)
            {
            }
        }
    }
}

// Stands in for SQL Server's T-SQL front end: splits a script into GO batches and a batch into tokens.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    enum TokenKind { Word, Quoted, String, Number, Variable, Binary, Symbol }

    sealed class Token
    {
        public TokenKind Kind;
        public string Text;   // as written (Word, Number, Symbol, Variable), or the unquoted value (Quoted, String)
        public int Start, End;

        public Token(TokenKind kind, string text, int start = 0, int end = 0) { Kind = kind; Text = text; Start = start; End = end; }

        public bool Is(string word) => Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        public bool Is(params string[] words) => Kind == TokenKind.Word && Array.Exists(words, w => string.Equals(Text, w, StringComparison.OrdinalIgnoreCase));
        public bool IsSym(string s) => Kind == TokenKind.Symbol && Text == s;
        public bool IsName => Kind == TokenKind.Word || Kind == TokenKind.Quoted;
        public string Upper => Kind == TokenKind.Word ? Text.ToUpperInvariant() : Text;

        /// <summary>The token as SQLite reads it.</summary>
        public string Sql
        {
            get
            {
                switch (Kind)
                {
                    case TokenKind.Quoted: return Quote(Text);
                    case TokenKind.String: return "'" + Text.Replace("'", "''") + "'";
                    case TokenKind.Variable: return Text.ToLowerInvariant();
                    case TokenKind.Binary: return "x'" + Text.Substring(2) + "'";
                    default: return Text;
                }
            }
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
        public override string ToString() => Sql;
    }

    static class Lexer
    {
        /// <summary>
        /// The repeat count after GO is matched but never used, so each batch is split out once,
        /// while sqlcmd and Management Studio run the batch before "GO n" n times.
        /// </summary>
        static readonly Regex Go = new Regex(@"^\s*GO\s*(\d+)?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>Splits a script at lines that hold only GO.</summary>
        public static List<string> SplitBatches(string script)
        {
            var batches = new List<string>();
            int last = 0;
            foreach (Match m in Go.Matches(script))
            {
                batches.Add(script.Substring(last, m.Index - last));
                last = m.Index + m.Length;
            }
            batches.Add(script.Substring(last));
            return batches.FindAll(b => Tokenize(b).Count > 0);
        }

        public static List<Token> Tokenize(string s)
        {
            var list = new List<Token>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                // A block comment that never closes is consumed to the end of the script without
                // an error here, while SQL Server raises error 113 for the missing end comment
                // mark.
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
                        else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (i < n && depth > 0);
                    continue;
                }
                // The N prefix is dropped, so N'...' and '...' give the same String token, while
                // SQL Server types the first as nvarchar and the second as varchar in the database
                // code page.
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    for (i++; ; i++)
                    {
                        if (i >= n) throw new SqlException("Unclosed quotation mark after the character string '" + sb + "'.", 105);
                        if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i++; continue; } i++; break; }
                        sb.Append(s[i]);
                    }
                    if (c != '\'' && sb.Length == 0)
                        throw new SqlException("An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name. For other statements, look for empty alias names. Aliases defined as \"\" or [] are not allowed. Change the alias to a valid name.", 1038);
                    list.Add(new Token(c == '\'' ? TokenKind.String : TokenKind.Quoted, sb.ToString(), start, i));
                    continue;
                }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    for (i += 2; i < n && Uri.IsHexDigit(s[i]); i++) { }
                    list.Add(new Token(TokenKind.Binary, s.Substring(start, i - start), start, i));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                        for (i += 2; i < n && char.IsDigit(s[i]); i++) { }
                    list.Add(new Token(TokenKind.Number, s.Substring(start, i - start), start, i));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
                {
                    for (i++; i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '@' || s[i] == '$'); i++) { }
                    list.Add(new Token(c == '@' ? TokenKind.Variable : TokenKind.Word, s.Substring(start, i - start), start, i));
                    continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : null;
                if (two != null && Array.IndexOf(new[] { "<>", "!=", "<=", ">=", "!<", "!>", "+=", "-=", "*=", "/=", "||", "::" }, two) >= 0)
                    i += 2;
                else
                    i++;
                // A money constant such as $12.50 comes out here as the symbol $ followed by a
                // number, though T-SQL reads it as a single money literal.
                list.Add(new Token(TokenKind.Symbol, s.Substring(start, i - start), start, i));
            }
            return list;
        }

        /// <summary>Index of the token that closes the group opened at <paramref name="open"/>.</summary>
        public static int Close(List<Token> t, int open)
        {
            for (int depth = 0, i = open; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")") && --depth == 0) return i;
            }
            throw new SqlException("Incorrect syntax near '('.", 102);
        }

        /// <summary>Splits t[from..to) at commas outside parentheses.</summary>
        public static List<List<Token>> SplitCommas(List<Token> t, int from, int to)
        {
            var parts = new List<List<Token>>();
            int depth = 0, start = from;
            for (int i = from; i < to; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                else if (depth == 0 && t[i].IsSym(",")) { parts.Add(t.GetRange(start, i - start)); start = i + 1; }
            }
            if (to > start) parts.Add(t.GetRange(start, to - start));
            return parts;
        }

        public static string Join(IEnumerable<Token> t) => string.Join(" ", t);

        /// <summary>A type name as written, e.g. NVARCHAR(50) or DOUBLE PRECISION.</summary>
        public static string TypeText(List<Token> t)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < t.Count; i++)
                sb.Append(i > 0 && t[i].IsName && t[i - 1].IsName ? " " : "").Append(t[i].Kind == TokenKind.Quoted ? t[i].Text : t[i].Sql);
            return sb.ToString();
        }
    }
}

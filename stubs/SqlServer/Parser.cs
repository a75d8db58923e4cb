// Stands in for SQL Server's batch parser: splits a T-SQL batch into statements and control-of-flow blocks
// (BEGIN...END, IF...ELSE, WHILE, BEGIN TRY...BEGIN CATCH).
using System.Collections.Generic;
using System.Linq;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed class Stmt
    {
        public string Kind;                 // SIMPLE, BLOCK, IF, WHILE, TRY
        public List<Token> Tokens;          // the statement (SIMPLE) or the condition (IF, WHILE)
        public List<Stmt> Body, Else;       // block body, IF branches, WHILE body, TRY and CATCH parts
    }

    sealed class Parser
    {
        static readonly HashSet<string> Starts = new HashSet<string>(new[] {
            "SELECT", "INSERT", "UPDATE", "DELETE", "MERGE", "CREATE", "ALTER", "DROP", "TRUNCATE", "DECLARE", "SET",
            "IF", "WHILE", "BEGIN", "END", "ELSE", "EXEC", "EXECUTE", "PRINT", "RETURN", "USE", "OPEN", "FETCH", "CLOSE",
            "DEALLOCATE", "RAISERROR", "THROW", "COMMIT", "ROLLBACK", "SAVE", "GRANT", "DENY", "REVOKE", "WITH", "BREAK",
            "CONTINUE", "GOTO", "WAITFOR" });
        // A statement word after one of these continues the statement (UNION SELECT, CURSOR FOR SELECT, ON DELETE ...).
        static readonly HashSet<string> Joiners = new HashSet<string>(new[] {
            "ON", "FOR", "AS", "UNION", "ALL", "EXCEPT", "INTERSECT", "THEN", "ROWS", "(", ",", "GRANT", "DENY", "REVOKE" });

        readonly List<Token> t;
        int i;

        Parser(List<Token> tokens) { t = tokens; }

        public static List<Stmt> Parse(List<Token> tokens)
        {
            var p = new Parser(tokens);
            var list = p.List(false);
            if (p.i < tokens.Count) throw Syntax(tokens[p.i]);
            return list;
        }

        static SqlException Syntax(Token near) => new SqlException("Incorrect syntax near '" + (near == null ? "the end of the batch" : near.Text) + "'.", 102);

        bool At(int k, params string[] words) => i + k < t.Count && t[i + k].Is(words);

        List<Stmt> List(bool inBlock)
        {
            var list = new List<Stmt>();
            while (i < t.Count)
            {
                if (t[i].IsSym(";")) { i++; continue; }
                if (t[i].Is("END")) { if (inBlock) return list; throw Syntax(t[i]); }
                list.Add(Statement());
            }
            if (inBlock) throw Syntax(null);
            return list;
        }

        void Expect(params string[] words)
        {
            foreach (var w in words)
            {
                if (!At(0, w)) throw Syntax(i < t.Count ? t[i] : null);
                i++;
            }
        }

        Stmt Statement()
        {
            if (At(0, "BEGIN") && !At(1, "TRAN", "TRANSACTION", "DISTRIBUTED"))
            {
                i++;
                if (At(0, "TRY"))
                {
                    i++;
                    var s = new Stmt { Kind = "TRY", Body = List(true) };
                    Expect("END", "TRY", "BEGIN", "CATCH");
                    s.Else = List(true);
                    Expect("END", "CATCH");
                    return s;
                }
                // An empty BEGIN ... END is accepted here as a block with no statements, while SQL
                // Server reports a syntax error near END.
                var block = new Stmt { Kind = "BLOCK", Body = List(true) };
                Expect("END");
                return block;
            }
            if (At(0, "IF", "WHILE"))
            {
                var s = new Stmt { Kind = t[i].Upper };
                i++;
                s.Tokens = Until(true);
                if (i >= t.Count) throw Syntax(null);
                s.Body = new List<Stmt> { Statement() };
                int k = i;
                while (k < t.Count && t[k].IsSym(";")) k++;
                if (s.Kind == "IF" && k < t.Count && t[k].Is("ELSE"))
                {
                    i = k + 1;
                    s.Else = new List<Stmt> { Statement() };
                }
                return s;
            }
            int m = At(0, "CREATE") && At(1, "OR") && At(2, "ALTER") ? 3 : At(0, "CREATE", "ALTER") ? 1 : 0;
            // CREATE or ALTER of a procedure, function, trigger or view is accepted anywhere in a
            // batch here, and it takes the rest of the batch as its text. SQL Server raises error
            // 111 unless that statement is the first in its batch.
            if (m > 0 && At(m, "PROC", "PROCEDURE", "FUNCTION", "TRIGGER", "VIEW"))
            {
                // A module's body runs to the end of the batch.
                var s = new Stmt { Kind = "SIMPLE", Tokens = t.GetRange(i, t.Count - i) };
                i = t.Count;
                return s;
            }
            return new Stmt { Kind = "SIMPLE", Tokens = Until(false) };
        }

        /// <summary>Collects one statement (or an IF/WHILE condition) up to where the next statement starts.</summary>
        List<Token> Until(bool condition)
        {
            int start = i, depth = 0, cases = 0;
            string first = condition ? null : t[i].Upper;
            bool body = false;
            for (; i < t.Count; i++)
            {
                var k = t[i];
                if (k.IsSym("(")) { depth++; continue; }
                if (k.IsSym(")")) { depth--; continue; }
                if (k.Is("CASE")) { cases++; continue; }
                if (k.Is("END") && cases > 0) { cases--; continue; }
                if (depth > 0 || cases > 0 || i == start && !condition) continue;
                if (k.IsSym(";")) { if (condition) continue; var r = t.GetRange(start, i - start); i++; return r; }
                if (k.Kind != TokenKind.Word || !Starts.Contains(k.Upper)) continue;
                if (k.Is("END", "ELSE") || !Continues(k, first, ref body)) break;
            }
            return t.GetRange(start, i - start);
        }

        bool Continues(Token k, string first, ref bool body)
        {
            string prev = t[i - 1].Upper, u = k.Upper;
            if (Joiners.Contains(prev)) return true;
            if (!body && (u == "SELECT" && (first == "INSERT" || first == "WITH")
                || (u == "EXEC" || u == "EXECUTE") && first == "INSERT"
                || (u == "INSERT" || u == "UPDATE" || u == "DELETE" || u == "MERGE") && first == "WITH"))
                return body = true;
            if (u == "SET" && (first == "UPDATE" || first == "ALTER" || first == "MERGE") || (u == "DROP" || u == "ALTER") && first == "ALTER") return true;
            if (u == "IF" && i + 1 < t.Count && t[i + 1].Is("EXISTS")) return true;
            if (u == "GRANT" && prev == "WITH") return true;   // ... WITH GRANT OPTION
            if (u == "WITH")
                return !(i + 2 < t.Count && t[i + 1].IsName && (t[i + 2].Is("AS") || t[i + 2].IsSym("(")));
            return false;
        }
    }
}

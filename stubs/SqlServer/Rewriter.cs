// Stands in for SQL Server's query compiler: rewrites one T-SQL statement into the SQLite statement that runs it
// on the databases' SQLite files (object names, views and inline functions, TOP, table hints, N'' literals,
// [names], alias = expr, CAST/CONVERT, ISNULL, string +, divisors of / and %, @@ variables).
using System.Collections.Generic;
using System.Linq;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed class Rewriter
    {
        static readonly HashSet<string> AliasStops = new HashSet<string>(new[] {
            "WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "ON", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT",
            "INTERSECT", "WITH", "SET", "VALUES", "SELECT", "OPTION", "FOR", "OUTPUT", "WHEN", "THEN", "ELSE", "END", "AND", "OR",
            "DEFAULT", "APPLY", "PIVOT", "UNPIVOT", "INSERT", "UPDATE", "DELETE", "EXEC", "EXECUTE", "FROM", "INTO", "USING", "LIMIT",
            "DECLARE", "IF", "WHILE", "BEGIN", "RETURN", "PRINT", "CREATE", "ALTER", "DROP", "USE", "FETCH", "OPEN", "CLOSE", "RAISERROR" });
        static readonly HashSet<string> ClauseEnds = new HashSet<string>(new[] {
            "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "ON", "SET", "OPTION", "FOR", "WINDOW" });
        static readonly HashSet<string> SelectEnds = new HashSet<string>(new[] {
            "FROM", "INTO", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR" });
        // Words that end an operand of +, so "a + b" is found between them.
        static readonly HashSet<string> PlusStops = new HashSet<string>(new[] {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "ON", "AS", "WHEN", "THEN", "ELSE", "END", "IS", "LIKE", "GLOB", "IN", "BETWEEN",
            "ESCAPE", "ORDER", "GROUP", "BY", "HAVING", "UNION", "ALL", "EXCEPT", "INTERSECT", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER",
            "CROSS", "SET", "VALUES", "INTO", "LIMIT", "DISTINCT", "EXISTS", "COLLATE", "ASC", "DESC", "INSERT", "UPDATE", "DELETE",
            "CREATE", "TABLE", "WITH", "RETURN", "CASE", ",", "=", "<", ">", "<=", ">=", "<>", "!=", ";", "&", "|", "^", "||", "==" });
        /// <summary>
        /// ISNULL becomes IFNULL, which returns the replacement as it is, while SQL Server converts
        /// it to the first argument's type (ISNULL on a NULL varchar(2) with 'abc' gives 'ab').
        /// SCOPE_IDENTITY becomes last_insert_rowid, which gives the connection's latest rowid
        /// insert, or 0 before any, while SCOPE_IDENTITY gives NULL when the scope inserted no
        /// identity value.
        /// </summary>
        static readonly Dictionary<string, string> Renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "ISNULL", "IFNULL" }, { "LEFT", "__left" }, { "RIGHT", "__right" }, { "SCOPE_IDENTITY", "last_insert_rowid" },
            { "COUNT_BIG", "count" }, { "SYSDATETIME", "GETDATE" }, { "CURRENT_TIMESTAMP", "GETDATE()" } };

        readonly Session s;
        readonly Frame f;
        readonly string db;
        public readonly HashSet<string> Vars, Dbs;
        readonly HashSet<string> ctes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly List<Token> o = new List<Token>();

        public Rewriter(Session session, Frame frame, string database, Rewriter parent = null)
        {
            s = session; f = frame; db = database;
            Vars = parent?.Vars ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Dbs = parent?.Dbs ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase) { database };
        }

        public string Rewrite(List<Token> t)
        {
            t = SelectAliases(t);
            if (t.Count > 0 && t[0].Is("WITH"))
                for (int i = 1; i + 1 < t.Count && t[i].IsName; i++)
                {
                    ctes.Add(t[i].Text);
                    if (t[i + 1].IsSym("(")) i = Lexer.Close(t, i + 1);
                    if (!t[++i].Is("AS")) break;
                    i = Lexer.Close(t, i + 1) + 1;
                    if (i >= t.Count || !t[i].IsSym(",")) break;
                }
            Emit(t, 0, t.Count);
            return Lexer.Join(Divisors(Plus(o, 0, o.Count)));
        }

        string Sub(List<Token> t, string database = null) => new Rewriter(s, f, database ?? db, this).Rewrite(t);

        static Token W(string text) => new Token(TokenKind.Word, text);
        static Token Sym(string text) => new Token(TokenKind.Symbol, text);

        void Emit(List<Token> t, int from, int to)
        {
            var limits = new Dictionary<int, string>();
            var fromLists = new HashSet<int>();
            int depth = 0, expect = 0;   // expect: 1 an object name, 2 an object name in a FROM list (may take an alias)
            for (int i = from; i < to; i++)
            {
                var k = t[i];
                int wanted = expect;
                expect = 0;
                string u = k.Upper;
                if (k.IsSym("(")) { depth++; o.Add(k); continue; }
                if (k.IsSym(")"))
                {
                    if (limits.TryGetValue(depth, out var limit)) { o.Add(W("LIMIT")); o.Add(W(limit)); limits.Remove(depth); }
                    fromLists.Remove(depth--);
                    o.Add(k);
                    continue;
                }
                if (k.IsSym(",") && fromLists.Contains(depth)) { o.Add(k); expect = 2; continue; }
                if (wanted > 0 && (k.IsName || k.Kind == TokenKind.Variable)) { i = ObjectName(t, i, to, wanted == 2); continue; }
                if (k.Kind == TokenKind.Variable) { o.Add(Variable(k)); continue; }
                if (k.IsSym("!<")) { o.Add(Sym(">=")); continue; }
                if (k.IsSym("!>")) { o.Add(Sym("<=")); continue; }
                if (k.IsName && i + 3 < to && t[i + 1].IsSym(".") && UserFunction(t, ref i, ref depth)) continue;
                if (k.Kind != TokenKind.Word) { o.Add(k); continue; }
                if (o.Count > 0 && o[o.Count - 1].Is("AS") && !k.Is("SELECT")) { o.Add(new Token(TokenKind.Quoted, k.Text)); continue; }   // an alias, which may be a SQLite keyword
                bool call = i + 1 < to && t[i + 1].IsSym("(");
                string prev = o.Count > 0 ? o[o.Count - 1].Upper : null;
                switch (u)
                {
                    case "TOP":
                        int end = t[i + 1].IsSym("(") ? Lexer.Close(t, i + 1) : i + 1;
                        limits[depth] = Sub(t.GetRange(i + 1, end - i));
                        i = end;
                        // TOP n PERCENT becomes LIMIT n here, so it takes n rows, while SQL Server
                        // returns n percent of the rows.
                        if (i + 1 < to && t[i + 1].Is("PERCENT")) i++;
                        // WITH TIES is dropped, so rows that tie with the last one under ORDER BY
                        // are not added, as SQL Server would add them.
                        if (i + 2 < to && t[i + 1].Is("WITH") && t[i + 2].Is("TIES")) i += 2;
                        continue;
                    case "WITH":
                        // Table hints and index options are dropped, so locking hints such as
                        // NOLOCK or a forced index have no effect here, unlike in SQL Server.
                        if (call) { i = Lexer.Close(t, i + 1); continue; }   // table hints and index options
                        break;
                    case "FROM":
                        o.Add(k);
                        if (prev == "DELETE") expect = 1; else { fromLists.Add(depth); expect = 2; }
                        continue;
                    case "JOIN": case "APPLY":
                        o.Add(k); expect = 2; continue;
                    case "INTO": case "REFERENCES":
                        o.Add(k); expect = 1; continue;
                    case "UPDATE":
                        o.Add(k); if (prev != "ON" && prev != "FOR" && prev != "OF") expect = 1; continue;
                    case "INSERT":
                        o.Add(k); if (!t[i + 1].Is("INTO")) { o.Add(W("INTO")); expect = 1; } continue;
                    case "DELETE":
                        o.Add(k); if (i + 1 < to && !t[i + 1].Is("FROM")) { o.Add(W("FROM")); expect = 1; } continue;
                    case "COLLATE":
                        o.Add(k); o.Add(W(Collate(t[++i].Text))); continue;
                    case "CAST": case "TRY_CAST": case "CONVERT": case "TRY_CONVERT":
                        if (call) { i = Cast(t, i); continue; }
                        break;
                    case "DATEDIFF":   // the date part is a word: passed as a string
                        if (call) { o.Add(k); o.Add(t[i + 1]); depth++; o.Add(new Token(TokenKind.String, t[i + 2].Text)); i += 2; continue; }
                        break;
                }
                if (ClauseEnds.Contains(u)) fromLists.Remove(depth);
                o.Add(Renames.TryGetValue(k.Text, out var renamed) && (call || u == "CURRENT_TIMESTAMP") ? W(renamed) : k);
            }
            if (limits.TryGetValue(depth, out var last)) { o.Add(W("LIMIT")); o.Add(W(last)); }
        }

        /// <summary>
        /// Only case sensitivity is kept: _CS and BIN collations become BINARY and all others
        /// become NOCASE, which folds only ASCII letters. So 'é' = 'e' is false here under an
        /// accent-insensitive (_AI) collation, but true in SQL Server.
        /// </summary>
        public static string Collate(string name) =>
            name.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("BIN", StringComparison.OrdinalIgnoreCase) >= 0 ? "BINARY" : "NOCASE";

        Token Variable(Token k)
        {
            if (k.Text.StartsWith("@@")) { Vars.Add(k.Text); return new Token(TokenKind.Variable, "@__" + k.Text.Substring(2)); }
            if (f.Vars.TryGetValue(k.Text, out var v) && v.Table != null) return new Token(TokenKind.Quoted, v.Table);
            Vars.Add(k.Text);
            return k;
        }

        static List<string> Chain(List<Token> t, ref int i, int to)
        {
            var parts = new List<string> { t[i].Text };
            while (i + 1 < to && t[i + 1].IsSym("."))
            {
                if (i + 2 < to && t[i + 2].IsName) { parts.Add(t[i + 2].Text); i += 2; }
                else { parts.Add(""); i++; }
            }
            return parts;
        }

        /// <summary>An object named where a table is expected: a table, a view or inline function (expanded),
        /// a catalog view or function, a CTE, a temporary table or a table variable.</summary>
        int ObjectName(List<Token> t, int i, int to, bool fromList)
        {
            if (t[i].Kind == TokenKind.Variable) { o.Add(Variable(t[i])); return i; }
            var parts = Chain(t, ref i, to);
            string name = parts[parts.Count - 1];
            bool call = fromList && i + 1 < to && t[i + 1].IsSym("(");
            int argsEnd = call ? Lexer.Close(t, i + 1) : i;
            if (parts.Count == 1 && (ctes.Contains(name) || name.StartsWith("#")))
                o.Add(new Token(TokenKind.Quoted, name));
            else
            {
                var obj = s.Find(parts, db) ?? throw new SqlException("Invalid object name '" + string.Join(".", parts) + "'.", 208);
                Dbs.Add(obj.Db);
                if (obj.Type == "SYS") s.Compute(obj.Db, obj.Name);
                var args = call ? Lexer.SplitCommas(t, i + 2, argsEnd).Select(a => a.Count == 1 && a[0].Is("DEFAULT") ? null : Sub(a)).ToList() : null;
                if (obj.Type == "V" || obj.Type == "IF" && call)
                {
                    var m = Module.Of(obj.Definition);
                    var body = m.Body.Select(x => x.Kind == TokenKind.Variable && m.Params.Exists(p => p.Name.Equals(x.Text, StringComparison.OrdinalIgnoreCase))
                        ? W("(" + Argument(m, x.Text, args) + ")") : x).ToList();
                    o.Add(W("(" + Sub(body, obj.Db) + ")"));
                }
                else if (obj.Type == "SYS" && call && Catalog.FunctionArgs.TryGetValue(obj.Name, out int n))
                {
                    var cols = s.Columns(obj.Db, Session.SqliteName(obj.Schema, obj.Name));
                    var where = args.Take(n).Select((a, c) => a == null ? "1" : "(" + a + " IS NULL OR " + a + " = '' OR " + Token.Quote(cols[c]) + " = " + a + ")");
                    o.Add(W("(SELECT * FROM " + Session.Table(obj.Db, obj.Schema, obj.Name) + " WHERE " + string.Join(" AND ", where.DefaultIfEmpty("1")) + ")"));
                }
                else if (obj.Type == "SYS" && call && Catalog.FunctionFilters.TryGetValue(obj.Name, out var filter))
                    o.Add(W("(SELECT * FROM " + Session.Table(obj.Db, obj.Schema, obj.Name) + " WHERE " + filter(args.Select(a => a ?? "NULL").ToList()) + ")"));
                else if (obj.Type == "U" || obj.Type == "SYS")
                    o.Add(W(Session.Table(obj.Db, obj.Schema, obj.Name)));
                else
                    throw new SqlException("'" + string.Join(".", parts) + "' is not a table, view or table-valued function here.", 208);
            }
            i = argsEnd;
            bool aliased = i + 1 < to && (t[i + 1].Kind == TokenKind.Quoted || t[i + 1].Kind == TokenKind.Word && !AliasStops.Contains(t[i + 1].Upper));
            if (fromList && !aliased) { o.Add(W("AS")); o.Add(new Token(TokenKind.Quoted, name)); }
            return i;
        }

        string Argument(Module m, string param, List<string> args)
        {
            int p = m.Params.FindIndex(x => x.Name.Equals(param, StringComparison.OrdinalIgnoreCase));
            // A missing argument falls back to the parameter's default here. SQL Server needs the
            // DEFAULT keyword for a function parameter and raises error 313 when an argument is
            // left out, even if the parameter has a default.
            string arg = args != null && p < args.Count ? args[p] : null;
            if (arg != null) return arg;
            if (m.Params[p].Default != null) return Sub(m.Params[p].Default);
            throw new SqlException("An insufficient number of arguments were supplied for the procedure or function " + m.Name.Last().Text + ".", 313);
        }

        /// <summary>schema.function(args) in an expression: a call of a scalar user-defined function.</summary>
        bool UserFunction(List<Token> t, ref int i, ref int depth)
        {
            int j = i;
            var parts = Chain(t, ref j, t.Count);
            if (j + 1 >= t.Count || !t[j + 1].IsSym("(") || parts.Count < 2) return false;
            var obj = s.Find(parts, db);
            if (obj == null || obj.Type != "FN") throw new SqlException("Cannot find either column \"" + parts[0] + "\" or the user-defined function or aggregate \"" + string.Join(".", parts) + "\", or the name is ambiguous.", 4121);
            Dbs.Add(obj.Db);
            o.Add(W("__udf")); o.Add(Sym("(")); o.Add(new Token(TokenKind.String, obj.Db + "|" + obj.Schema + "|" + obj.Name));
            if (!t[j + 2].IsSym(")")) o.Add(Sym(","));
            depth++;
            i = j + 1;
            return true;
        }

        /// <summary>CAST(x AS type) and CONVERT(type, x[, style]) become CAST(x AS the SQLite storage class).</summary>
        int Cast(List<Token> t, int i)
        {
            int close = Lexer.Close(t, i + 1);
            List<Token> expr, type;
            if (t[i].Upper.EndsWith("CAST"))
            {
                int depth = 0, a = i + 2;
                for (; a < close; a++)
                {
                    if (t[a].IsSym("(")) depth++; else if (t[a].IsSym(")")) depth--;
                    else if (depth == 0 && t[a].Is("AS")) break;
                }
                expr = t.GetRange(i + 2, a - i - 2);
                type = t.GetRange(a + 1, close - a - 1);
            }
            else
            {
                var args = Lexer.SplitCommas(t, i + 2, close);
                type = args[0]; expr = args[1];
            }
            // Length, precision and style are dropped. CAST('abcdef' AS VARCHAR(3)) gives 'abcdef'
            // here, not SQL Server's 'abc'. DECIMAL and MONEY become inexact REAL, DATE and
            // DATETIME become TEXT with no check that the value is a date, and CONVERT's style
            // argument never formats anything.
            string n = type[0].Upper;
            string storage = new[] { "INT", "BIGINT", "SMALLINT", "TINYINT", "BIT" }.Contains(n) ? "INTEGER"
                : new[] { "DECIMAL", "NUMERIC", "MONEY", "SMALLMONEY", "FLOAT", "REAL" }.Contains(n) ? "REAL"
                : new[] { "VARBINARY", "BINARY", "IMAGE" }.Contains(n) ? "BLOB" : "TEXT";
            // SQLite's CAST never fails. CAST('abc' AS INT) gives 0 here, where SQL Server raises
            // a conversion error, and TRY_CAST and TRY_CONVERT also give 0 instead of SQL Server's
            // NULL.
            o.Add(W("CAST(" + Sub(expr) + " AS " + storage + ")"));
            return close;
        }

        /// <summary>The select list form "alias = expression" becomes "expression AS alias".</summary>
        static List<Token> SelectAliases(List<Token> t)
        {
            if (!t.Exists(x => x.IsSym("="))) return t;
            var r = new List<Token>(t.Count);
            for (int i = 0; i < t.Count; i++)
            {
                r.Add(t[i]);
                if (!t[i].Is("SELECT")) continue;
                int j = i + 1;
                while (j < t.Count && t[j].Is("DISTINCT", "ALL")) r.Add(t[j++]);
                if (j < t.Count && t[j].Is("TOP"))
                {
                    int end = t[j + 1].IsSym("(") ? Lexer.Close(t, j + 1) : j + 1;
                    if (end + 1 < t.Count && t[end + 1].Is("PERCENT")) end++;
                    if (end + 2 < t.Count && t[end + 1].Is("WITH") && t[end + 2].Is("TIES")) end += 2;
                    r.AddRange(t.GetRange(j, end - j + 1));
                    j = end + 1;
                }
                int depth = 0, start = j;
                for (; ; j++)
                {
                    bool end = j >= t.Count || depth == 0 && (t[j].IsSym(")") || t[j].Kind == TokenKind.Word && SelectEnds.Contains(t[j].Upper));
                    if (end || depth == 0 && t[j].IsSym(","))
                    {
                        var item = t.GetRange(start, j - start);
                        if (item.Count > 2 && (item[0].IsName || item[0].Kind == TokenKind.String) && item[1].IsSym("="))
                        {
                            r.AddRange(SelectAliases(item.GetRange(2, item.Count - 2)));
                            r.Add(W("AS")); r.Add(new Token(TokenKind.Quoted, item[0].Text));
                        }
                        else r.AddRange(SelectAliases(item));
                        if (end) break;
                        r.Add(t[j]);
                        start = j + 1;
                        continue;
                    }
                    if (t[j].IsSym("(")) depth++; else if (t[j].IsSym(")")) depth--;
                }
                i = j - 1;
            }
            return r;
        }

        /// <summary>SQL Server raises error 8134 for / and % by zero (unless the dividend is NULL), where SQLite gives NULL: every
        /// divisor becomes __divisor(divisor, dividend). An unfinished division is left as it is, for SQLite's syntax error.</summary>
        static List<Token> Divisors(List<Token> t)
        {
            var r = new List<Token>();
            for (int i = 0; i < t.Count; i++)
            {
                r.Add(t[i]);
                if (!t[i].IsSym("/") && !t[i].IsSym("%") || i + 1 == t.Count) continue;
                int j = i + 1, from = Dividend(r);
                while (j < t.Count && (t[j].IsSym("-") || t[j].IsSym("+") || t[j].IsSym("~"))) j++;
                if (j < t.Count && t[j].IsSym("(")) j = Lexer.Close(t, j);
                else if (j < t.Count && t[j].Is("CASE")) for (int d = 1; ++j < t.Count && (!t[j].Is("END") || --d > 0); ) { if (t[j].Is("CASE")) d++; }
                else
                {
                    while (j + 2 < t.Count && t[j + 1].IsSym(".")) j += 2;
                    if (j + 1 < t.Count && t[j + 1].IsSym("(")) j = Lexer.Close(t, j + 1);
                }
                if (j == t.Count || from == r.Count - 1) continue;
                var dividend = r.GetRange(from, r.Count - 1 - from);
                r.Add(W("__divisor")); r.Add(Sym("(")); r.AddRange(Divisors(t.GetRange(i + 1, j - i))); r.Add(Sym(",")); r.AddRange(dividend); r.Add(Sym(")"));
                i = j;
            }
            return r;
        }

        /// <summary>Where the dividend of the / or % that ends r starts: the operands before it (a value, a name, a call, a
        /// group or CASE … END) joined by *, / and %, which bind before the other operators.</summary>
        static int Dividend(List<Token> r)
        {
            int j = r.Count - 1;
            for (int d = 0; j > 0; )
            {
                if (r[--j].IsSym(")") || r[j].Is("END")) d++;
                else if (r[j].IsSym("(") || r[j].Is("CASE")) d--;
                if (d == 0 && (j == 0 || !(Binds(r[j - 1]) || Binds(r[j]) || r[j].Is("OVER") || r[j].IsSym("(") && r[j - 1].IsName && !PlusStops.Contains(r[j - 1].Upper)))) break;
            }
            return j;
        }

        /// <summary>A dot of a name, or an operator that binds as / does.</summary>
        static bool Binds(Token k) => k.IsSym(".") || k.IsSym("*") || k.IsSym("/") || k.IsSym("%");

        /// <summary>T-SQL's + also joins strings: every binary + becomes __plus(left, right).</summary>
        static List<Token> Plus(List<Token> t, int from, int to)
        {
            if (!t.Skip(from).Take(to - from).Any(x => x.IsSym("+"))) return t.GetRange(from, to - from);
            // Units: a token, a parenthesized group, or CASE ... END; groups are handled inside first.
            var units = new List<List<Token>>();
            for (int i = from; i < to; i++)
            {
                if (t[i].IsSym("("))
                {
                    int c = Lexer.Close(t, i);
                    var u = new List<Token> { t[i] };
                    u.AddRange(Plus(t, i + 1, c)); u.Add(t[c]);
                    units.Add(u); i = c;
                }
                else if (t[i].Is("CASE"))
                {
                    int c = i + 1;
                    for (int d = 1; ; c++) { if (t[c].Is("CASE")) d++; else if (t[c].Is("END") && --d == 0) break; }
                    var u = new List<Token> { t[i] };
                    u.AddRange(Plus(t, i + 1, c)); u.Add(t[c]);
                    units.Add(u); i = c;
                }
                else units.Add(new List<Token> { t[i] });
            }
            var r = new List<Token>();
            var operand = new List<Token>();
            List<Token> acc = null;
            string op = null;
            Action flush = () =>
            {
                if (op == "+") { var x = new List<Token> { W("__plus"), Sym("(") }; x.AddRange(acc); x.Add(Sym(",")); x.AddRange(operand); x.Add(Sym(")")); acc = x; }
                else if (op == "-") { acc.Add(Sym("-")); acc.AddRange(operand); }
                else acc = new List<Token>(operand);
                operand = new List<Token>();
            };
            foreach (var u in units)
            {
                var k = u[0];
                bool stop = u.Count == 1 && (k.Kind == TokenKind.Word || k.Kind == TokenKind.Symbol) && PlusStops.Contains(k.Upper);
                if (stop)
                {
                    if (operand.Count > 0 || acc != null) { flush(); r.AddRange(acc); }
                    acc = null; op = null;
                    r.Add(k);
                }
                else if (u.Count == 1 && (k.IsSym("+") || k.IsSym("-")) && operand.Count > 0) { flush(); op = k.Text; }
                else operand.AddRange(u);
            }
            if (operand.Count > 0 || acc != null) { flush(); r.AddRange(acc); }
            return r;
        }
    }
}

// Stands in for a SQL Server session (one connection): its current database, variables, cursors and transaction,
// and the T-SQL it carries out. Queries and data changes run on SQLite after rewriting; what SQLite has no form
// for (USE, DECLARE/SET, IF/WHILE/TRY, EXEC, cursors, transactions, RAISERROR/THROW, DDL) the session carries out
// itself on the same tables.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using Devart.Data.SqlServer;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class Var { public string Type, Table; public object Value; public Cursor Cursor; }

    sealed class Cursor { public List<Token> Query; public Result Rows; public int Position; }

    sealed class Result { public string[] Names, Types; public Type[] FieldTypes; public List<object[]> Rows = new List<object[]>(); }

    sealed class ObjectInfo { public string Db, Schema, Name, Type, Definition; public int Id; }

    sealed class Frame
    {
        public Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public List<Result> Results;
        public string Db, Module, Source;   // Source: the text the frame's tokens were read from
        public object Return;
        public int Affected = -1;
        public List<string> Temps = new List<string>();
    }

    enum Flow { Next, Break, Continue, Return }

    sealed partial class Session : IDisposable
    {
        public const string Collation = "SQL_Latin1_General_CP1_CI_AS";
        [ThreadStatic] static Session current;

        public readonly Server Server;
        public readonly string Login;
        public readonly int Spid;
        public string Database { get; private set; }
        public SqlException Error;   // the error the running CATCH block handles
        public SqlException FunctionError;   // the error a function raised in the running statement, which ended it
        public Frame Frame;          // the frame running now
        readonly SqliteConnection c;
        readonly List<string> attached = new List<string>();   // least recently used first
        readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        int tranCount, rowCount, fetchStatus = -1, errorNumber, tempCount;

        static Session() { Functions.Register(); }

        public static Session Current => current;

        public Session(Server server, string database, string login)
        {
            Server = server; Login = login; Spid = server.NextSessionId();
            c = new SqliteConnection("Data Source=:memory:;BinaryGUID=False;Enlist=N");   // a session joins no ambient transaction of the caller's thread
            c.Open();
            Sql("PRAGMA busy_timeout = 10000");
            Sql("ATTACH DATABASE @p0 AS master", server.MasterFile);
            Sql("PRAGMA master.synchronous = OFF");
            attached.Add("master");
            Database = "master";
            if (database != null) Use(database);
        }

        public void Dispose()
        {
            if (tranCount > 0) Sql("ROLLBACK");
            c.Dispose();
        }

        public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        public static string SqliteName(string schema, string name) => schema + "." + name;
        public static string Table(string db, string schema, string name) => Token.Quote(db) + "." + Token.Quote(SqliteName(schema, name));
        public object Property(string name) => Scalar("SELECT value FROM master.\"sys.server_properties\" WHERE name = @p0", name);
        public string Version => "Microsoft SQL Server " + Property("ProductVersion") + " (" + Property("ProductLevel") + ") - " + Property("Edition");
        public string CurrentDb => Frame?.Db ?? Database;

        #region Databases

        public void Use(string name)
        {
            Attach(name);
            Database = Server.Databases(this).Keys.First(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (Frame != null) Frame.Db = Database;
        }

        public void Attach(string name)
        {
            int at = attached.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (at >= 0) { attached.Add(attached[at]); attached.RemoveAt(at); return; }
            if (!Server.Databases(this).TryGetValue(name, out var file))
                throw new SqlException("Database '" + name + "' does not exist. Make sure that the name is entered correctly.", 911);
            if (attached.Count >= 9)   // SQLite attaches at most ten databases
                Detach(attached.First(a => a != "master" && !a.Equals(CurrentDb, StringComparison.OrdinalIgnoreCase)));
            Sql("ATTACH DATABASE @p0 AS " + Token.Quote(name), file);
            Sql("PRAGMA " + Token.Quote(name) + ".synchronous = OFF");
            attached.Add(name);
        }

        public void Detach(string name)
        {
            int at = attached.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (at < 0) return;
            Sql("DETACH DATABASE " + Token.Quote(attached[at]));
            attached.RemoveAt(at);
        }

        static bool IsCatalog(string schema) => schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase);

        /// <summary>A one- to four-part name as (database, schema, name); server-scoped catalog views are master's.</summary>
        public static (string Db, string Schema, string Name) Resolve(List<string> parts, string db)
        {
            int n = parts.Count;
            string schema = n >= 2 && parts[n - 2] != "" ? parts[n - 2] : "dbo";
            if (n >= 3 && parts[n - 3] != "") db = parts[n - 3];
            if (IsCatalog(schema) && Catalog.IsServerScoped(parts[n - 1])) db = "master";
            return (db, schema, parts[n - 1]);
        }

        /// <summary>The catalog entry of a named object, or null.</summary>
        public ObjectInfo Find(List<string> parts, string db)
        {
            var n = Resolve(parts, db);
            Attach(n.Db);
            if (IsCatalog(n.Schema))
                return Scalar("SELECT 1 FROM " + Token.Quote(n.Db) + ".sqlite_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", SqliteName(n.Schema, n.Name)) == null
                    ? null : new ObjectInfo { Db = n.Db, Schema = n.Schema, Name = n.Name, Type = "SYS" };
            string q = Token.Quote(n.Db);
            var row = Rows("SELECT o.object_id, o.type, m.definition, o.name, s.name FROM " + q + ".\"sys.objects\" o JOIN " + q + ".\"sys.schemas\" s ON s.schema_id = o.schema_id LEFT JOIN "
                + q + ".\"sys.sql_modules\" m ON m.object_id = o.object_id WHERE o.name = @p0 AND s.name = @p1", n.Name, n.Schema).FirstOrDefault();
            return row == null ? null : new ObjectInfo { Db = n.Db, Id = Convert.ToInt32(row[0]), Type = ((string)row[1]).Trim(), Definition = row[2] as string, Name = (string)row[3], Schema = (string)row[4] };
        }

        public List<string> Columns(string db, string table) => Rows("PRAGMA " + Token.Quote(db) + ".table_info(" + Token.Quote(table) + ")").Select(r => (string)r[1]).ToList();

        #endregion

        #region Running batches

        /// <summary>Runs a script (GO batches) with the given variables; their final values are written back.</summary>
        public List<Result> Run(string text, Dictionary<string, object> args, out int affected)
        {
            var results = new List<Result>();
            affected = -1;
            var outerSession = current;
            current = this;
            try
            {
                foreach (var batch in Lexer.SplitBatches(text))
                {
                    var f = new Frame { Db = Database, Results = results, Source = batch };
                    foreach (var a in args) f.Vars[a.Key] = new Var { Value = a.Value };
                    Invoke(Parser.Parse(Lexer.Tokenize(batch)), f);
                    foreach (var key in args.Keys.ToList()) args[key] = f.Vars[key].Value;
                    if (f.Affected >= 0) affected = Math.Max(affected, 0) + f.Affected;
                }
            }
            finally { current = outerSession; }
            return results;
        }

        Flow Invoke(List<Stmt> list, Frame f)
        {
            var outer = Frame;
            Frame = f;
            try { return RunList(list, f); }
            finally
            {
                Frame = outer;
                foreach (var temp in f.Temps) Sql("DROP TABLE IF EXISTS temp." + Token.Quote(temp));
            }
        }

        Flow RunList(List<Stmt> list, Frame f)
        {
            foreach (var s in list)
            {
                var flow = Run(s, f);
                if (flow != Flow.Next) return flow;
            }
            return Flow.Next;
        }

        Flow Run(Stmt s, Frame f)
        {
            switch (s.Kind)
            {
                case "BLOCK": return RunList(s.Body, f);
                case "IF": return Truth(s.Tokens, f) ? RunList(s.Body, f) : s.Else != null ? RunList(s.Else, f) : Flow.Next;
                case "WHILE":
                    while (Truth(s.Tokens, f))
                    {
                        var flow = RunList(s.Body, f);
                        if (flow == Flow.Break) break;
                        if (flow == Flow.Return) return flow;
                    }
                    return Flow.Next;
                case "TRY":
                    // Every SqlException is caught here, whatever its severity. SQL Server's CATCH
                    // does not handle errors of severity 20 or higher that end the session's
                    // processing.
                    try { return RunList(s.Body, f); }
                    catch (SqlException e)
                    {
                        var outer = Error;
                        Error = e;
                        errorNumber = e.Number;
                        try { return RunList(s.Else, f); }
                        finally { Error = outer; }
                    }
                default:
                    var result = Simple(s.Tokens, f);
                    errorNumber = 0;
                    return result;
            }
        }

        Flow Simple(List<Token> t, Frame f)
        {
            switch (t[0].Upper)
            {
                case "SELECT": return Select(t, f);
                case "INSERT": if (t.Exists(x => x.Is("EXEC", "EXECUTE"))) { InsertExec(t, f); return Flow.Next; } break;
                case "TRUNCATE": t = new[] { W("DELETE"), W("FROM") }.Concat(t.Skip(2)).ToList(); break;
                case "DECLARE": Declare(t, f); return Flow.Next;
                case "SET": Set(t, f); return Flow.Next;
                case "USE": Use(t[1].Text); return Flow.Next;
                case "EXEC": case "EXECUTE": Exec(t, f); return Flow.Next;
                // The message is evaluated and then discarded. SQL Server sends it to the client
                // as an informational message, but this stub reports nothing.
                case "PRINT": Eval(t.GetRange(1, t.Count - 1), f); return Flow.Next;
                case "RAISERROR": RaiseError(t, f); return Flow.Next;
                case "THROW": Throw(t, f); return Flow.Next;
                case "RETURN": if (t.Count > 1) f.Return = Eval(t.GetRange(1, t.Count - 1), f); return Flow.Return;
                case "BREAK": return Flow.Break;
                case "CONTINUE": return Flow.Continue;
                case "BEGIN": if (tranCount++ == 0) Sql("BEGIN"); return Flow.Next;
                case "COMMIT":
                    if (tranCount == 0) throw new SqlException("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
                    if (--tranCount == 0) { Sql("COMMIT"); savepoints.Clear(); }
                    return Flow.Next;
                case "ROLLBACK":
                    string point = t.Count > 2 ? t[2].Text : null;
                    if (point != null && savepoints.Contains(point)) { Sql("ROLLBACK TO " + Token.Quote(point)); return Flow.Next; }
                    if (tranCount == 0) throw new SqlException("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
                    Sql("ROLLBACK"); tranCount = 0; savepoints.Clear();
                    return Flow.Next;
                // No open transaction is required here. SQL Server refuses SAVE TRANSACTION
                // outside an active transaction (error 628).
                case "SAVE": Sql("SAVEPOINT " + Token.Quote(t[2].Text)); savepoints.Add(t[2].Text); return Flow.Next;
                case "OPEN": case "FETCH": case "CLOSE": case "DEALLOCATE": CursorStatement(t, f); return Flow.Next;
                case "CREATE": case "ALTER": case "DROP": Ddl(t, f); return Flow.Next;
                case "GRANT": case "DENY": case "REVOKE": Permission(t, f); return Flow.Next;
                case "GOTO": case "WAITFOR":
                    throw new SqlException("The SQL Server stand-in does not carry out " + t[0].Upper + ".", 50000);
            }
            Plain(t, f);
            return Flow.Next;
        }

        static Token W(string text) => new Token(TokenKind.Word, text);

        #endregion

        #region Statements run on SQLite

        void Plain(List<Token> t, Frame f)
        {
            var r = Execute(t, f, out int n);
            if (r != null) { f.Results.Add(r); rowCount = r.Rows.Count; }
            else Count(f, n);
        }

        void Count(Frame f, int n)
        {
            rowCount = Math.Max(n, 0);
            if (n >= 0) f.Affected = Math.Max(f.Affected, 0) + n;
        }

        /// <summary>Rewrites a statement and runs it on SQLite; a statement that returns columns returns its rows.</summary>
        Result Execute(List<Token> t, Frame f, out int affected) => Execute(t, f, "", out affected);

        Result Execute(List<Token> t, Frame f, string prefix, out int affected)
        {
            var rw = new Rewriter(this, f, f.Db);
            string sql = prefix + rw.Rewrite(t);
            foreach (var d in rw.Dbs) Attach(d);
            return Query(sql, Bind(rw.Vars, f), out affected);
        }

        Dictionary<string, object> Bind(IEnumerable<string> vars, Frame f)
        {
            var p = new Dictionary<string, object>();
            foreach (var v in vars)
            {
                if (v.StartsWith("@@")) p["@__" + v.Substring(2).ToLowerInvariant()] = Global(v);
                else if (f.Vars.TryGetValue(v, out var x)) p[v.ToLowerInvariant()] = x.Value;
                else throw new SqlException("Must declare the scalar variable \"" + v + "\".", 137);
            }
            return p;
        }

        object Global(string name)
        {
            switch (name.Substring(2).ToUpperInvariant())
            {
                case "FETCH_STATUS": return fetchStatus;
                case "ROWCOUNT": return rowCount;
                case "TRANCOUNT": return tranCount;
                case "SPID": return Spid;
                case "ERROR": return errorNumber;
                case "SERVERNAME": return Server.Name;
                case "VERSION": return Version;
                // SQLite's last_insert_rowid() stands in here. It is 0 before any insert and
                // changes on inserts into any table. SQL Server gives NULL until an identity value
                // is generated, and only identity inserts change it.
                case "IDENTITY": return Scalar("SELECT last_insert_rowid()");
                case "LANGUAGE": return "us_english";
            }
            throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137);
        }

        public Result Query(string sql, IDictionary<string, object> p, out int affected)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var kv in p)
                {
                    cmd.Parameters.Add(new SqliteParameter(kv.Key, ToSqlite(kv.Value)));
                }
                try
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        affected = r.RecordsAffected;
                        return r.FieldCount > 0 ? Read(r) : null;
                    }
                }
                catch (SqliteException e)
                {
                    SqlException error = FunctionError ?? Translate(e);
                    FunctionError = null;
                    throw error;
                }
            }
        }

        /// <summary>A value as SQLite stores it.</summary>
        public static object ToSqlite(object v) => v == null ? DBNull.Value : v is Guid || v is DateTime ? Text(v) : v is bool b ? (b ? 1 : 0) : v is decimal d ? (double)d : v;

        static string Text(object v) => v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : v is Guid g ? g.ToString().ToUpperInvariant() : Convert.ToString(v, CultureInfo.InvariantCulture);

        static Result Read(SqliteDataReader r)
        {
            int n = r.FieldCount;
            var res = new Result { Names = new string[n], Types = new string[n], FieldTypes = new Type[n] };
            for (int i = 0; i < n; i++)
            {
                res.Names[i] = r.GetName(i);
                res.Types[i] = r.GetDataTypeName(i) ?? "";
                res.FieldTypes[i] = res.Types[i].Length == 0 ? null : ClrType(Catalog.Describe(res.Types[i]).Name);
            }
            while (r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    object v;
                    try { v = r.GetValue(i); }
                    catch (FormatException) { v = r.GetString(i); }
                    catch (InvalidCastException) { v = r.GetString(i); }
                    row[i] = Coerce(v, res.FieldTypes[i]);
                }
                res.Rows.Add(row);
            }
            for (int i = 0; i < n; i++)
                res.FieldTypes[i] = res.FieldTypes[i] ?? res.Rows.Select(x => x[i]).FirstOrDefault(x => !(x is DBNull))?.GetType() ?? typeof(string);
            return res;
        }

        static Type ClrType(string type)
        {
            switch (type)
            {
                case "int": return typeof(int);
                case "bigint": return typeof(long);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": return typeof(bool);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": return typeof(double);
                case "real": return typeof(float);
                case "date": case "datetime": case "datetime2": case "smalldatetime": return typeof(DateTime);
                case "uniqueidentifier": return typeof(Guid);
                case "binary": case "varbinary": case "image": case "timestamp": return typeof(byte[]);
                case "sql_variant": return null;
                default: return typeof(string);
            }
        }

        /// <summary>A value as the given type; SQLite's integers are T-SQL's int where no type says otherwise.</summary>
        static object Coerce(object v, Type type)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (type == null) return v is long l && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : v;
            if (type.IsInstanceOfType(v)) return v;
            if (type == typeof(Guid)) return v is byte[] b ? new Guid(b) : new Guid(Convert.ToString(v, CultureInfo.InvariantCulture));
            if (type == typeof(byte[])) return v is string s ? System.Text.Encoding.Unicode.GetBytes(s) : v;
            if (type == typeof(string)) return Text(v);
            if (type == typeof(DateTime) && v is string ds) return DateTime.Parse(ds, CultureInfo.InvariantCulture);
            try { return Convert.ChangeType(v, type, CultureInfo.InvariantCulture); }
            catch (FormatException) { return v; }
        }

        /// <summary>A value converted to a T-SQL variable's declared type.</summary>
        static object Coerce(object v, string type)
        {
            if (v == null || v is DBNull) return null;
            if (type == null) return v;
            var clr = ClrType(Catalog.Describe(type).Name);
            try { return clr == null ? v : Coerce(v, clr); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new SqlException("Conversion failed when converting the value '" + v + "' to data type " + type.ToLowerInvariant() + ".", 245);
            }
        }

        static SqlException Translate(SqliteException e)
        {
            string m = e.Message.Split('\n').Last().Trim();
            Match x;
            if ((x = Regex.Match(m, @"no such column: (?:.*\.)?(.+)$")).Success) return new SqlException("Invalid column name '" + x.Groups[1].Value + "'.", 207, e);
            if ((x = Regex.Match(m, @"no such (?:table|view): (.+)$")).Success) return new SqlException("Invalid object name '" + x.Groups[1].Value + "'.", 208, e);
            if ((x = Regex.Match(m, @"no such function: (.+)$")).Success) return new SqlException("'" + x.Groups[1].Value + "' is not a recognized built-in function name.", 195, e);
            if ((x = Regex.Match(m, "near \"(.+?)\": syntax error")).Success) return new SqlException("Incorrect syntax near '" + x.Groups[1].Value + "'.", 102, e);
            if ((x = Regex.Match(m, @"NOT NULL constraint failed: (?:.*\.)?(.+)$")).Success) return new SqlException("Cannot insert the value NULL into column '" + x.Groups[1].Value + "'; column does not allow nulls. INSERT fails.", 515, e);
            if (m.Contains("UNIQUE constraint failed")) return new SqlException("Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + m + ").", 2627, e);
            return new SqlException(m, 50000, e);
        }

        // Internal statements, with the arguments as @p0, @p1, ...
        public int Sql(string sql, params object[] args) { Query(sql, Args(args), out int n); return n; }
        public object Scalar(string sql, params object[] args) { var r = Query(sql, Args(args), out _); return r == null || r.Rows.Count == 0 || r.Rows[0][0] is DBNull ? null : r.Rows[0][0]; }
        public List<object[]> Rows(string sql, params object[] args) => Query(sql, Args(args), out _)?.Rows ?? new List<object[]>();
        static Dictionary<string, object> Args(object[] args) => args.Select((a, i) => new { a, i }).ToDictionary(x => "@p" + x.i, x => x.a);

        #endregion

        #region Expressions, variables and cursors

        bool Truth(List<Token> cond, Frame f)
        {
            var t = new List<Token> { W("SELECT"), W("CASE"), W("WHEN"), new Token(TokenKind.Symbol, "(") };
            t.AddRange(cond);
            t.AddRange(new[] { new Token(TokenKind.Symbol, ")"), W("THEN"), W("1"), W("ELSE"), W("0"), W("END") });
            return Convert.ToInt32(Execute(t, f, out _).Rows[0][0]) == 1;
        }

        public object Eval(List<Token> expr, Frame f)
        {
            var t = new List<Token> { W("SELECT"), new Token(TokenKind.Symbol, "(") };
            t.AddRange(expr);
            t.Add(new Token(TokenKind.Symbol, ")"));
            var v = Execute(t, f, out _).Rows[0][0];
            return v is DBNull ? null : v;
        }

        public void Assign(Frame f, string name, object value)
        {
            if (!f.Vars.TryGetValue(name, out var v)) throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137);
            v.Value = Coerce(value, v.Type);
        }

        static int SkipTop(List<Token> t, int i)
        {
            while (i < t.Count && t[i].Is("DISTINCT", "ALL")) i++;
            if (i < t.Count && t[i].Is("TOP")) i = (t[i + 1].IsSym("(") ? Lexer.Close(t, i + 1) : i + 1) + 1;
            return i;
        }

        static int AtDepth0(List<Token> t, int from, Func<Token, bool> match)
        {
            for (int depth = 0, i = from; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                else if (depth == 0 && match(t[i])) return i;
            }
            return -1;
        }

        Flow Select(List<Token> t, Frame f)
        {
            int k = SkipTop(t, 1);
            if (k + 1 < t.Count && t[k].Kind == TokenKind.Variable && t[k + 1].IsSym("="))
            {
                // SELECT @a = x, @b = y FROM ...: each row assigns the variables in turn (__setvar), reading them as they are then (__getvar).
                int end = AtDepth0(t, k, x => x.Is("FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION"));
                if (end < 0) end = t.Count;
                var items = Lexer.SplitCommas(t, k, end);
                var assigned = new HashSet<string>(items.Select(x => x[0].Text), StringComparer.OrdinalIgnoreCase);
                var q = t.GetRange(0, k);
                Func<string, Token> sym = x => new Token(TokenKind.Symbol, x);
                foreach (var item in items)
                {
                    if (q.Count > k) q.Add(sym(","));
                    q.AddRange(new[] { W("__setvar"), sym("("), new Token(TokenKind.String, item[0].Text), sym(",") });
                    foreach (var x in item.Skip(2))
                        if (x.Kind == TokenKind.Variable && assigned.Contains(x.Text)) q.AddRange(new[] { W("__getvar"), sym("("), new Token(TokenKind.String, x.Text), sym(")") });
                        else q.Add(x);
                    q.Add(sym(")"));
                }
                q.AddRange(t.Skip(end));
                rowCount = Execute(q, f, out _).Rows.Count;
                return Flow.Next;
            }
            int into = AtDepth0(t, k, x => x.Is("INTO", "FROM"));
            if (into > 0 && t[into].Is("INTO"))
            {
                // SELECT ... INTO new_table FROM ...
                int j = into + 1;
                var parts = new List<string> { t[j].Text };
                while (j + 2 < t.Count && t[j + 1].IsSym(".")) { parts.Add(t[j + 2].Text); j += 2; }
                var rest = t.Take(into).Concat(t.Skip(j + 1)).ToList();
                if (parts.Count == 1 && parts[0].StartsWith("#"))
                    Execute(rest, f, "CREATE TEMP TABLE " + Token.Quote(parts[0]) + " AS ", out _);
                else
                {
                    var n = NewName(parts, f);
                    Execute(rest, f, "CREATE TABLE " + Table(n.Db, n.Schema, n.Name) + " AS ", out _);
                    // The new table is recorded with no constraints. SQL Server's SELECT INTO also
                    // carries over the source columns' nullability and IDENTITY property.
                    RecordTable(n.Db, n.Schema, n.Name, new List<Constraint>(), new List<string>());
                }
                Count(f, Convert.ToInt32(Scalar("SELECT changes()")));
                return Flow.Next;
            }
            Plain(t, f);
            return Flow.Next;
        }

        void InsertExec(List<Token> t, Frame f)
        {
            int e = AtDepth0(t, 0, x => x.Is("EXEC", "EXECUTE"));
            var rw = new Rewriter(this, f, f.Db);
            string prefix = rw.Rewrite(t.GetRange(0, e));
            foreach (var d in rw.Dbs) Attach(d);
            var p = Bind(rw.Vars, f);
            var sink = new List<Result>();
            Exec(t.GetRange(e, t.Count - e), new Frame { Vars = f.Vars, Db = f.Db, Results = sink, Module = f.Module, Source = f.Source });
            int n = 0;
            foreach (var row in sink.SelectMany(r => r.Rows))
            {
                var q = new Dictionary<string, object>(p);
                for (int i = 0; i < row.Length; i++) q["@__v" + i] = row[i];
                Query(prefix + " VALUES (" + string.Join(", ", row.Select((v, i) => "@__v" + i)) + ")", q, out _);
                n++;
            }
            Count(f, n);
        }

        void Declare(List<Token> t, Frame f)
        {
            if (t[1].Kind != TokenKind.Variable)
            {
                cursors[t[1].Text] = new Cursor { Query = t.Skip(AtDepth0(t, 2, x => x.Is("FOR")) + 1).ToList() };
                return;
            }
            foreach (var item in Lexer.SplitCommas(t, 1, t.Count))
            {
                int k = item[1].Is("AS") ? 2 : 1;
                if (item[k].Is("TABLE"))
                {
                    string temp = item[0].Text + "#" + ++tempCount;
                    var defs = item.GetRange(k + 2, Lexer.Close(item, k + 1) - k - 2);
                    // Table variables become SQLite temp tables, which take part in the session's
                    // transaction, so a ROLLBACK undoes their changes. SQL Server's table
                    // variables keep their rows through a rollback.
                    Sql("CREATE TEMP TABLE " + Token.Quote(temp) + " (" + TableDefs(defs, "temp", new List<Constraint>(), new List<string>()) + ")");
                    Identity("temp", temp, defs);
                    f.Temps.Add(temp);
                    f.Vars[item[0].Text] = new Var { Type = "TABLE", Table = temp };
                    continue;
                }
                int eq = item.FindIndex(x => x.IsSym("="));
                var v = new Var { Type = Lexer.TypeText(item.GetRange(k, (eq < 0 ? item.Count : eq) - k)) };
                f.Vars[item[0].Text] = v;
                if (eq >= 0) v.Value = Coerce(Eval(item.GetRange(eq + 1, item.Count - eq - 1), f), v.Type);
            }
        }

        void Set(List<Token> t, Frame f)
        {
            if (t[1].Kind != TokenKind.Variable) return;   // SET options (NOCOUNT, ANSI_NULLS, ...) have no effect here
            string name = t[1].Text, op = t[2].Text;
            if (op == "=" && t[3].Is("CURSOR"))
            {
                if (!f.Vars.TryGetValue(name, out var cv)) throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137);
                cv.Cursor = new Cursor { Query = t.Skip(AtDepth0(t, 3, x => x.Is("FOR")) + 1).ToList() };
                return;
            }
            var expr = t.GetRange(3, t.Count - 3);
            if (op.Length == 2)
            {
                var e = new List<Token> { t[1], new Token(TokenKind.Symbol, op.Substring(0, 1)), new Token(TokenKind.Symbol, "(") };
                e.AddRange(expr);
                e.Add(new Token(TokenKind.Symbol, ")"));
                expr = e;
            }
            // @@ROWCOUNT is left as it was here. SQL Server sets it to 1 after SET @variable.
            Assign(f, name, Eval(expr, f));
        }

        void CursorStatement(List<Token> t, Frame f)
        {
            int i = 1;
            if (t[0].Is("FETCH"))
            {
                // PRIOR and LAST are accepted but fetch the next row, and FIRST restarts from the
                // top. SQL Server moves back a row or to the last row for them.
                if (t[i].Is("NEXT", "FIRST", "PRIOR", "LAST")) i++;
                if (t[i].Is("FROM")) i++;
            }
            var k = t[i];
            var cursor = k.Kind == TokenKind.Variable ? (f.Vars.TryGetValue(k.Text, out var v) ? v.Cursor : null) : cursors.TryGetValue(k.Text, out var named) ? named : null;
            if (cursor == null) throw new SqlException("A cursor with the name '" + k.Text + "' does not exist.", 16916);
            switch (t[0].Upper)
            {
                // The whole result is read once at OPEN, so later changes to the rows never show
                // in fetches. A SQL Server cursor declared without STATIC or INSENSITIVE can see
                // them.
                case "OPEN": cursor.Rows = Execute(cursor.Query, f, out _); cursor.Position = 0; break;
                case "CLOSE": cursor.Rows = null; break;
                case "DEALLOCATE": if (k.Kind == TokenKind.Variable) f.Vars[k.Text].Cursor = null; else cursors.Remove(k.Text); break;
                case "FETCH":
                    if (cursor.Rows == null) throw new SqlException("The cursor is not open.", 16917);
                    if (t[1].Is("FIRST")) cursor.Position = 0;
                    if (cursor.Position >= cursor.Rows.Rows.Count) { fetchStatus = -1; break; }
                    var row = cursor.Rows.Rows[cursor.Position++];
                    fetchStatus = 0;
                    if (i + 1 < t.Count && t[i + 1].Is("INTO"))
                    {
                        var targets = t.Skip(i + 2).Where(x => x.Kind == TokenKind.Variable).ToList();
                        for (int j = 0; j < targets.Count; j++) Assign(f, targets[j].Text, row[j] is DBNull ? null : row[j]);
                    }
                    else f.Results.Add(new Result { Names = cursor.Rows.Names, Types = cursor.Rows.Types, FieldTypes = cursor.Rows.FieldTypes, Rows = { row } });
                    break;
            }
        }

        void RaiseError(List<Token> t, Frame f)
        {
            var args = Lexer.SplitCommas(t, 2, Lexer.Close(t, 1)).Select(a => Eval(a, f)).ToList();
            int arg = 3;
            // Each placeholder is replaced by the argument's plain text, and width, precision and
            // radix are ignored, so %x prints decimal. SQL Server formats placeholders as printf
            // does.
            string text = args[0] is string s ? Regex.Replace(s, @"%[-+ 0#]*\d*(?:\.\d+)?[hlI]*[sdiuoxX]", m => Convert.ToString(arg < args.Count ? args[arg++] : null, CultureInfo.InvariantCulture))
                : "Error " + args[0] + ", severity " + args[1] + ", state " + args[2] + " was raised.";
            int severity = Convert.ToInt32(args[1]);
            // Severity 10 or lower raises nothing, and the text is dropped. SQL Server returns it
            // to the client as an informational message.
            if (severity > 10) throw new SqlException(text, args[0] is string ? 50000 : Convert.ToInt32(args[0])) { Severity = severity, State = Convert.ToInt32(args[2]) };
        }

        void Throw(List<Token> t, Frame f)
        {
            if (t.Count == 1)
                throw Error ?? new SqlException("To rethrow an error, a THROW statement must be used inside a CATCH block.", 10704);
            var args = Lexer.SplitCommas(t, 1, t.Count).Select(a => Eval(a, f)).ToList();
            // The error number has no range check here. SQL Server requires THROW's number to be
            // 50000 or more.
            throw new SqlException(Convert.ToString(args[1]), Convert.ToInt32(args[0])) { State = Convert.ToInt32(args[2]) };
        }

        #endregion

        #region Procedures and functions

        void Exec(List<Token> t, Frame f)
        {
            if (t[1].IsSym("("))
            {
                // EXEC (string): dynamic SQL in a scope of its own
                string text = Convert.ToString(Eval(t.GetRange(2, Lexer.Close(t, 1) - 2), f), CultureInfo.InvariantCulture);
                string db = Database;
                var d = new Frame { Db = f.Db, Results = f.Results, Source = text };
                Invoke(Parser.Parse(Lexer.Tokenize(text)), d);
                Database = db;
                if (d.Affected >= 0) Count(f, d.Affected);
                return;
            }
            int i = 1;
            string ret = null;
            if (t[i].Kind == TokenKind.Variable && t[i + 1].IsSym("=")) { ret = t[i].Text; i += 2; }
            var parts = new List<string>();
            if (t[i].Kind == TokenKind.Variable)
                parts.Add(Convert.ToString(Eval(new List<Token> { t[i] }, f)));   // EXEC @name: the name is taken whole
            else
            {
                parts.Add(t[i].Text);
                while (i + 1 < t.Count && t[i + 1].IsSym("."))
                {
                    if (i + 2 < t.Count && t[i + 2].IsName) { parts.Add(t[i + 2].Text); i += 2; } else { parts.Add(""); i++; }
                }
            }
            var args = Lexer.SplitCommas(t, i + 1, t.Count);
            if (parts.Last().Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) { ExecuteSql(args, f); return; }
            if (parts.Last().Equals("sp_trace_generate_event", StringComparison.OrdinalIgnoreCase)) { GenerateUserEvent(args, f); return; }
            var obj = Find(parts, f.Db);
            if (obj == null || obj.Type != "P") throw new SqlException("Could not find stored procedure '" + string.Join(".", parts) + "'.", 2812);
            var m = Module.Of(obj.Definition);
            var callee = new Frame { Db = obj.Db, Results = f.Results, Module = obj.Name, Source = obj.Definition };
            var outs = BindArguments(m.Params, args, f, callee, obj.Name);
            Invoke(m.Statements, callee);
            foreach (var o in outs) Assign(f, o.Value, callee.Vars[o.Key].Value);
            if (callee.Affected >= 0) Count(f, callee.Affected);
            if (ret != null) Assign(f, ret, callee.Return ?? 0);
        }

        /// <summary>sp_executesql @stmt [, @params, @p1 = v1, ...]</summary>
        void ExecuteSql(List<List<Token>> args, Frame f)
        {
            Func<List<Token>, List<Token>> value = a => a.Count > 2 && a[0].Kind == TokenKind.Variable && a[1].IsSym("=") ? a.Skip(2).ToList() : a;
            string text = Convert.ToString(Eval(value(args[0]), f));
            var declared = args.Count > 1 ? Lexer.Tokenize(Convert.ToString(Eval(value(args[1]), f)) ?? "") : new List<Token>();
            var d = new Frame { Db = f.Db, Results = f.Results, Source = text };
            var outs = BindArguments(Module.ReadParams(declared, 0, declared.Count), args.Skip(2).ToList(), f, d, "sp_executesql");
            Invoke(Parser.Parse(Lexer.Tokenize(text)), d);
            foreach (var o in outs) Assign(f, o.Value, d.Vars[o.Key].Value);
            if (d.Affected >= 0) Count(f, d.Affected);
        }

        /// <summary>Sets the callee's parameters from the arguments; returns the OUTPUT parameters and the caller's variables.</summary>
        Dictionary<string, string> BindArguments(List<Param> ps, List<List<Token>> args, Frame caller, Frame callee, string name)
        {
            var outs = new Dictionary<string, string>();
            int pos = 0;
            foreach (var arg in args)
            {
                Param p;
                var value = arg;
                if (arg.Count > 2 && arg[0].Kind == TokenKind.Variable && arg[1].IsSym("="))
                {
                    p = ps.Find(x => x.Name.Equals(arg[0].Text, StringComparison.OrdinalIgnoreCase))
                        ?? throw new SqlException(arg[0].Text + " is not a parameter for procedure " + name + ".", 8145);
                    value = arg.GetRange(2, arg.Count - 2);
                }
                else if (pos < ps.Count) p = ps[pos++];
                else throw new SqlException("Procedure or function " + name + " has too many arguments specified.", 8144);
                bool output = value.Count > 1 && value.Last().Is("OUT", "OUTPUT");
                if (output) value = value.GetRange(0, value.Count - 1);
                object v = value.Count == 1 && value[0].Is("DEFAULT") ? (p.Default == null ? null : Eval(p.Default, callee)) : Eval(value, caller);
                callee.Vars[p.Name] = new Var { Type = p.Type, Value = Coerce(v, p.Type) };
                if (output && value[0].Kind == TokenKind.Variable) outs[p.Name] = value[0].Text;
            }
            foreach (var p in ps.Where(x => !callee.Vars.ContainsKey(x.Name)))
            {
                if (p.Default == null) throw new SqlException("Procedure or function '" + name + "' expects parameter '" + p.Name + "', which was not supplied.", 201);
                callee.Vars[p.Name] = new Var { Type = p.Type, Value = Coerce(Eval(p.Default, callee), p.Type) };
            }
            return outs;
        }

        /// <summary>Runs a scalar function (its key is "database|schema|name") for __udf().</summary>
        public object CallFunction(string key, object[] args)
        {
            var k = key.Split('|');
            var obj = Find(new List<string> { k[1], k[2] }, k[0]);
            var m = Module.Of(obj.Definition);
            var f = new Frame { Db = obj.Db, Results = new List<Result>(), Module = obj.Name, Source = obj.Definition };
            for (int i = 0; i < m.Params.Count; i++)
                f.Vars[m.Params[i].Name] = new Var { Type = m.Params[i].Type, Value = Coerce(i < args.Length ? args[i] : null, m.Params[i].Type) };
            Invoke(m.Statements, f);
            return Coerce(f.Return, m.ReturnType);
        }

        #endregion
    }
}

// Stands in for SQL Server's built-in functions that SQLite lacks (DB_NAME, OBJECT_ID, SCHEMA_NAME, SERVERPROPERTY,
// QUOTENAME, CHARINDEX, LEN, GETDATE, NEWID, ERROR_MESSAGE, ...), string +, division by zero, and calls of scalar user functions;
// registered as SQLite functions that read the running session's catalog.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System;
using Devart.Data.SqlServer;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Functions
    {
        public static void Register()
        {
            foreach (var t in typeof(Functions).GetNestedTypes(BindingFlags.NonPublic).Where(x => x.IsDefined(typeof(SqliteFunctionAttribute), false)))
                SqliteFunction.RegisterFunction(t);
        }

        abstract class Fn : SqliteFunction
        {
            protected static Session S => Session.Current;
            protected static string Str(object o) => o == null || o is DBNull ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
            protected static string Db(object[] a, int i) => a.Length > i && !(a[i] is DBNull) ? Str(S.Scalar("SELECT name FROM master.\"sys.databases\" WHERE database_id = @p0", a[i])) : S.CurrentDb;
            protected static object Catalog(string db, string view, string column, string where, object arg) =>
                db == null ? null : S.Scalar("SELECT " + column + " FROM " + Session.Table(db, "sys", view) + " WHERE " + where + " = @p0", arg);
            /// <summary>An error is the function's result, which ends the statement: thrown, it would pass through SQLite's
            /// native frames and leave the connection locked. The session raises it as the statement fails.</summary>
            public override object Invoke(object[] a)
            {
                try { return Call(a) ?? DBNull.Value; }
                catch (SqlException e) { return S.FunctionError = e; }
            }
            protected abstract object Call(object[] a);
        }

        [SqliteFunction(Name = "__plus", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class Plus : Fn
        {
            protected override object Call(object[] a)
            {
                if (a[0] is DBNull || a[1] is DBNull) return null;
                if (a[0] is string || a[1] is string)
                {
                    if (a[0] is string && a[1] is string) return (string)a[0] + (string)a[1];
                    if (!double.TryParse(Str(a[0]), NumberStyles.Float, CultureInfo.InvariantCulture, out double x) || !double.TryParse(Str(a[1]), NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
                        throw new SqlException("Conversion failed when converting the varchar value '" + (a[0] as string ?? a[1]) + "' to data type int.", 245);
                    // Any numeric string is accepted, and the sum is a whole bigint or a float:
                    // '1.5' + 1 gives 2.5 here, while SQL Server converts the varchar to int and
                    // raises error 245.
                    return x + y == Math.Floor(x + y) ? (object)(long)(x + y) : x + y;
                }
                if (a[0] is long l && a[1] is long r) return l + r;
                return Convert.ToDouble(a[0], CultureInfo.InvariantCulture) + Convert.ToDouble(a[1], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>(divisor, dividend): a NULL dividend gives NULL whatever the divisor.</summary>
        [SqliteFunction(Name = "__divisor", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class Divisor : Fn { protected override object Call(object[] a) => !(a[1] is DBNull) && (a[0] is long l && l == 0 || a[0] is double d && d == 0) ? throw new SqlException("Divide by zero error encountered.", 8134) : a[0]; }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        sealed class DateDiff : Fn
        {
            protected override object Call(object[] a)
            {
                if (a[1] is DBNull || a[2] is DBNull) return null;
                DateTime from = DateTime.Parse(Str(a[1]), CultureInfo.InvariantCulture), to = DateTime.Parse(Str(a[2]), CultureInfo.InvariantCulture);
                // Except for DAY, this counts whole elapsed units, truncated, while SQL Server
                // counts datepart boundaries crossed: from 10:00:59.900 to 10:01:00.100, MINUTE
                // gives 1 in SQL Server and 0 here. WEEK, MONTH, YEAR and the other dateparts SQL
                // Server accepts raise error 155 here.
                switch (Str(a[0]).ToUpperInvariant())
                {
                    case "MILLISECOND": case "MS": return (long)(to - from).TotalMilliseconds;
                    case "SECOND": case "SS": case "S": return (long)(to - from).TotalSeconds;
                    case "MINUTE": case "MI": case "N": return (long)(to - from).TotalMinutes;
                    case "HOUR": case "HH": return (long)(to - from).TotalHours;
                    case "DAY": case "DD": case "D": return (long)(to.Date - from.Date).TotalDays;
                }
                throw new SqlException("'" + a[0] + "' is not a recognized datediff option.", 155);
            }
        }

        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class Len : Fn { protected override object Call(object[] a) => Str(a[0])?.TrimEnd(' ').Length; }

        [SqliteFunction(Name = "__left", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class Left : Fn { protected override object Call(object[] a) { var s = Str(a[0]); return s?.Substring(0, Math.Min(s.Length, Convert.ToInt32(a[1]))); } }

        [SqliteFunction(Name = "__right", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class Right : Fn { protected override object Call(object[] a) { var s = Str(a[0]); return s?.Substring(Math.Max(0, s.Length - Convert.ToInt32(a[1]))); } }

        [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class CharIndex : Fn
        {
            protected override object Call(object[] a)
            {
                string find = Str(a[0]), s = Str(a[1]);
                if (find == null || s == null) return null;
                int start = a.Length > 2 ? Math.Max(0, Convert.ToInt32(a[2]) - 1) : 0;
                return start > s.Length ? 0 : s.IndexOf(find, start, StringComparison.OrdinalIgnoreCase) + 1;
            }
        }

        [SqliteFunction(Name = "QUOTENAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class QuoteName : Fn
        {
            protected override object Call(object[] a)
            {
                string s = Str(a[0]), q = a.Length > 1 ? Str(a[1]) : "[";
                if (s == null || s.Length > 128) return null;
                // Any other quote character serves as both the opening and closing mark, while SQL
                // Server returns NULL for characters outside its fixed set of brackets, quotes and
                // backtick.
                string close = q == "[" || q == "]" ? "]" : q == "(" || q == ")" ? ")" : q == "<" || q == ">" ? ">" : q == "{" || q == "}" ? "}" : q;
                return (q == "]" ? "[" : q == ")" ? "(" : q == ">" ? "<" : q == "}" ? "{" : q) + s.Replace(close, close + close) + close;
            }
        }

        [SqliteFunction(Name = "CONCAT", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class Concat : Fn { protected override object Call(object[] a) => string.Concat(a.Select(Str)); }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class GetDate : Fn { protected override object Call(object[] a) => Session.Now(); }

        [SqliteFunction(Name = "GETUTCDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class GetUtcDate : Fn { protected override object Call(object[] a) => DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }

        [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class NewId : Fn { protected override object Call(object[] a) => Guid.NewGuid().ToString().ToUpperInvariant(); }

        [SqliteFunction(Name = "DB_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class DbName : Fn { protected override object Call(object[] a) => Db(a, 0); }

        [SqliteFunction(Name = "DB_ID", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class DbId : Fn { protected override object Call(object[] a) => Catalog("master", "databases", "database_id", "name", a.Length > 0 ? Str(a[0]) : S.CurrentDb); }

        /// <summary>
        /// With no argument this is always "dbo", and SCHEMA_ID below looks up dbo, while SQL
        /// Server uses the caller's default schema.
        /// </summary>
        [SqliteFunction(Name = "SCHEMA_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class SchemaName : Fn { protected override object Call(object[] a) => a.Length == 0 ? "dbo" : Catalog(S.CurrentDb, "schemas", "name", "schema_id", a[0]); }

        [SqliteFunction(Name = "SCHEMA_ID", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class SchemaId : Fn { protected override object Call(object[] a) => Catalog(S.CurrentDb, "schemas", "schema_id", "name", a.Length == 0 ? "dbo" : Str(a[0])); }

        [SqliteFunction(Name = "OBJECT_ID", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class ObjectId : Fn
        {
            protected override object Call(object[] a)
            {
                var t = Lexer.Tokenize(Str(a[0]) ?? "");
                var parts = new List<string>();
                for (int i = 0; i < t.Count; i++)
                    if (t[i].IsName) parts.Add(t[i].Text);
                    else if (t[i].IsSym(".") && (i == 0 || t[i - 1].IsSym("."))) parts.Add("");
                if (parts.Count == 0) return null;
                if (parts.Last().StartsWith("#"))   // temporary tables have negative ids
                {
                    // The optional type argument is not checked for temporary tables, while SQL
                    // Server returns NULL when the type doesn't match.
                    var rowid = S.Scalar("SELECT rowid FROM temp.sqlite_master WHERE type = 'table' AND name = @p0", parts.Last());
                    return rowid == null ? null : (object)-Convert.ToInt32(rowid);
                }
                ObjectInfo obj;
                try { obj = S.Find(parts, S.CurrentDb); }
                catch (SqlException) { return null; }
                // System objects give NULL here, while SQL Server returns their negative object
                // ids.
                return obj == null || obj.Type == "SYS" || a.Length > 1 && !obj.Type.Equals(Str(a[1])?.Trim(), StringComparison.OrdinalIgnoreCase) ? null : (object)obj.Id;
            }
        }

        [SqliteFunction(Name = "OBJECT_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class ObjectName : Fn { protected override object Call(object[] a) => Catalog(Db(a, 1), "objects", "name", "object_id", a[0]); }

        [SqliteFunction(Name = "OBJECT_SCHEMA_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class ObjectSchemaName : Fn
        {
            protected override object Call(object[] a)
            {
                string db = Db(a, 1);
                return db == null ? null : Catalog(db, "schemas", "name", "schema_id", Catalog(db, "objects", "schema_id", "object_id", a[0]));
            }
        }

        [SqliteFunction(Name = "OBJECT_DEFINITION", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class ObjectDefinition : Fn { protected override object Call(object[] a) => Catalog(S.CurrentDb, "sql_modules", "definition", "object_id", a[0]); }

        [SqliteFunction(Name = "USER_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class UserName : Fn
        {
            /// <summary>
            /// With no argument, the login name is looked up as a database user name, falling back
            /// to "dbo"; SQL Server maps a login to its user by SID, not by name.
            /// </summary>
            protected override object Call(object[] a) => a.Length > 0 ? Catalog(S.CurrentDb, "database_principals", "name", "principal_id", a[0])
                : Catalog(S.CurrentDb, "database_principals", "name", "name", S.Login) ?? "dbo";
        }

        /// <summary>
        /// With no argument this gives dbo's id, where SQL Server gives the current user's.
        /// </summary>
        [SqliteFunction(Name = "USER_ID", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class UserId : Fn { protected override object Call(object[] a) => Catalog(S.CurrentDb, "database_principals", "principal_id", "name", a.Length > 0 ? Str(a[0]) : "dbo"); }

        [SqliteFunction(Name = "SUSER_SNAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class SuserSname : Fn { protected override object Call(object[] a) => a.Length > 0 ? Catalog("master", "server_principals", "name", "sid", a[0]) : S.Login; }

        [SqliteFunction(Name = "SUSER_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class SuserName : Fn { protected override object Call(object[] a) => a.Length > 0 ? Catalog("master", "server_principals", "name", "principal_id", a[0]) : S.Login; }

        [SqliteFunction(Name = "SERVERPROPERTY", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class ServerProperty : Fn { protected override object Call(object[] a) => S.Property(Str(a[0])); }

        [SqliteFunction(Name = "ERROR_MESSAGE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class ErrorMessage : Fn { protected override object Call(object[] a) => S.Error?.Message; }

        [SqliteFunction(Name = "ERROR_NUMBER", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class ErrorNumber : Fn { protected override object Call(object[] a) => S.Error?.Number; }

        [SqliteFunction(Name = "ERROR_SEVERITY", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class ErrorSeverity : Fn { protected override object Call(object[] a) => S.Error?.Severity; }

        [SqliteFunction(Name = "ERROR_STATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class ErrorState : Fn { protected override object Call(object[] a) => S.Error?.State; }

        [SqliteFunction(Name = "__setvar", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class SetVar : Fn { protected override object Call(object[] a) { S.Assign(S.Frame, Str(a[0]), a[1] is DBNull ? null : a[1]); return a[1]; } }

        [SqliteFunction(Name = "__getvar", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class GetVar : Fn { protected override object Call(object[] a) => Session.ToSqlite(S.Frame.Vars[Str(a[0])].Value); }

        [SqliteFunction(Name = "__udf", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class UserFunction : Fn { protected override object Call(object[] a) => S.CallFunction(Str(a[0]), a.Skip(1).ToArray()); }
    }
}

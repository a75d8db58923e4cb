// Stands in for SQL Server's DDL: CREATE / ALTER / DROP of databases, tables, indexes, views, procedures, functions,
// triggers, schemas, users, roles, logins and event sessions, carried out on the SQLite files and recorded in the
// catalog views (sys.objects, sys.sql_modules, sys.columns, sys.indexes, sys.schemas, sys.database_principals, ...).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed class Constraint
    {
        public string Name, Type, Column;   // Column: the column of a DEFAULT
        public List<string> Columns = new List<string>();
        public bool Clustered;
    }

    sealed partial class Session
    {
        static readonly Dictionary<string, string> TypeDescs = new Dictionary<string, string> {
            { "U", "USER_TABLE" }, { "V", "VIEW" }, { "P", "SQL_STORED_PROCEDURE" }, { "FN", "SQL_SCALAR_FUNCTION" },
            { "IF", "SQL_INLINE_TABLE_VALUED_FUNCTION" }, { "TF", "SQL_TABLE_VALUED_FUNCTION" }, { "TR", "SQL_TRIGGER" },
            { "PK", "PRIMARY_KEY_CONSTRAINT" }, { "UQ", "UNIQUE_CONSTRAINT" }, { "F", "FOREIGN_KEY_CONSTRAINT" },
            { "C", "CHECK_CONSTRAINT" }, { "D", "DEFAULT_CONSTRAINT" } };
        static readonly Dictionary<string, string[]> DropKinds = new Dictionary<string, string[]> {
            { "TABLE", new[] { "U" } }, { "VIEW", new[] { "V" } }, { "PROC", new[] { "P" } }, { "PROCEDURE", new[] { "P" } },
            { "FUNCTION", new[] { "FN", "IF", "TF" } }, { "TRIGGER", new[] { "TR" } } };

        static string Sys(string db, string view) => Table(db, "sys", view);

        static List<string> Parts(List<Token> t, ref int i)
        {
            var parts = new List<string> { t[i].Text };
            while (i + 1 < t.Count && t[i + 1].IsSym("."))
            {
                if (i + 2 < t.Count && t[i + 2].IsName) { parts.Add(t[i + 2].Text); i += 2; } else { parts.Add(""); i++; }
            }
            return parts;
        }

        static string Option(List<Token> t, string key)
        {
            int k = t.FindIndex(x => x.Is(key));
            return k >= 0 && k + 2 < t.Count && t[k + 1].IsSym("=") ? t[k + 2].Text : null;
        }

        void Ddl(List<Token> t, Frame f)
        {
            string verb = t[0].Upper;
            int i = 1;
            if (t[1].Is("OR")) { verb = "CREATE OR ALTER"; i = 3; }
            bool unique = false, clustered = false;
            while (t[i].Is("UNIQUE", "CLUSTERED", "NONCLUSTERED")) { unique |= t[i].Is("UNIQUE"); clustered |= t[i].Is("CLUSTERED"); i++; }
            string what = t[i].Upper;
            if (what == "APPLICATION" || what == "EVENT" || what == "SERVER" && t[i + 1].Is("ROLE")) what += " " + t[++i].Upper;
            i++;
            bool ifExists = verb == "DROP" && t[i].Is("IF") && t[i + 1].Is("EXISTS");
            if (ifExists) i += 2;
            switch (verb + " " + what)
            {
                case "CREATE TABLE": CreateTable(t, i, f); return;
                case "ALTER TABLE": AlterTable(t, i, f); return;
                case "CREATE INDEX": CreateIndex(t, i, f, unique, clustered); return;
                case "ALTER INDEX": AlterIndex(t, i, f); return;
                case "DROP INDEX": DropIndex(t, i, f, ifExists); return;
                case "CREATE SCHEMA": CreateSchema(t, i, f); return;
                case "ALTER SCHEMA": TransferToSchema(t, i, f); return;
                case "DROP SCHEMA": DropSchema(t[i].Text, f, ifExists); return;
                case "CREATE USER": case "CREATE ROLE": case "CREATE APPLICATION ROLE": CreatePrincipal(t, i, f, what); return;
                case "DROP USER": case "DROP ROLE": case "DROP APPLICATION ROLE": DropPrincipal(t[i].Text, f, ifExists); return;
                case "ALTER ROLE": AlterRole(t, i, f); return;
                case "ALTER USER": AlterUser(t, i, f); return;
                case "ALTER APPLICATION ROLE": AlterApplicationRole(t, i, f); return;
                case "ALTER SERVER ROLE": ServerRoleMember(t, i); return;
                case "ALTER AUTHORIZATION": AlterAuthorization(t, i, f); return;
                case "CREATE LOGIN": CreateLogin(t, i); return;
                case "ALTER LOGIN": AlterLogin(t, i); return;
                case "DROP LOGIN": DropLogin(t[i].Text, ifExists); return;
                case "CREATE DATABASE": Server.CreateDatabase(this, t[i].Text); return;
                case "ALTER DATABASE": return;   // database options have no effect here
                case "DROP DATABASE":
                    foreach (var item in Lexer.SplitCommas(t, i, t.Count))
                    {
                        string name = item[0].Text;
                        if (ifExists && !Server.Databases(this).ContainsKey(name)) continue;
                        if (name.Equals(Database, StringComparison.OrdinalIgnoreCase))
                            throw new SqlException("Cannot drop database \"" + name + "\" because it is currently in use.", 3702);
                        Server.DropDatabase(this, name);
                    }
                    return;
                case "CREATE EVENT SESSION": case "ALTER EVENT SESSION": case "DROP EVENT SESSION": EventSession(t, i, verb); return;
            }
            if (DropKinds.ContainsKey(what))
            {
                if (verb == "DROP") DropObjects(t, i, f, what, ifExists);
                else ModuleDdl(t, f, verb);
                return;
            }
            throw new SqlException("The SQL Server stand-in does not carry out " + verb + " " + what + ".", 50000);
        }

        (string Db, string Schema, string Name) NewName(List<string> parts, Frame f)
        {
            var n = Resolve(parts, f.Db);
            Attach(n.Db);
            if (SchemaId(n.Db, n.Schema) == null)
                throw new SqlException("The specified schema name \"" + n.Schema + "\" either does not exist or you do not have permission to use it.", 2760);
            if (Find(parts, f.Db) != null) throw new SqlException("There is already an object named '" + n.Name + "' in the database.", 2714);
            return n;
        }

        object SchemaId(string db, string schema) => Scalar("SELECT schema_id FROM " + Sys(db, "schemas") + " WHERE name = @p0", schema);

        int NewId(string db, string view, string column, int min, string where = "1") =>
            Math.Max(min, Convert.ToInt32(Scalar("SELECT IFNULL(MAX(" + column + "), 0) + 1 FROM " + Sys(db, view) + " WHERE " + where)));

        void AddObject(string db, string name, int id, object schemaId, int parent, string type) =>
            Sql("INSERT INTO " + Sys(db, "objects") + " VALUES (@p0, @p1, NULL, @p2, @p3, @p4, @p5, @p6, @p6, 0, 0, 0)", name, id, schemaId, parent, type, TypeDescs[type], Now());

        void DeleteObject(string db, int id)
        {
            var ids = Rows("SELECT object_id FROM " + Sys(db, "objects") + " WHERE parent_object_id = @p0", id).Select(r => Convert.ToInt32(r[0])).ToList();
            ids.Add(id);
            foreach (var x in ids)
            {
                foreach (var view in new[] { "sql_modules", "parameters", "columns", "indexes", "index_columns", "triggers", "objects" })
                    Sql("DELETE FROM " + Sys(db, view) + " WHERE object_id = @p0", x);
            }
        }

        #region Tables and indexes

        void CreateTable(List<Token> t, int i, Frame f)
        {
            var parts = Parts(t, ref i);
            int open = i + 1, close = Lexer.Close(t, open);
            var defs = t.GetRange(open + 1, close - open - 1);
            var cons = new List<Constraint>();
            var identity = new List<string>();
            if (parts.Count == 1 && parts[0].StartsWith("#"))
            {
                // A temporary table is created only in SQLite's temp schema and gets no rows in
                // any catalog view, unlike SQL Server, which lists #tables in tempdb.sys.objects
                // and tempdb.sys.columns.
                Sql("CREATE TEMP TABLE " + Token.Quote(parts[0]) + " (" + TableDefs(defs, "temp", cons, identity) + ")");
                Identity("temp", parts[0], defs);
                return;
            }
            var n = NewName(parts, f);
            Sql("CREATE TABLE " + Table(n.Db, n.Schema, n.Name) + " (" + TableDefs(defs, n.Db, cons, identity) + ")");
            Identity(n.Db, SqliteName(n.Schema, n.Name), defs);
            RecordTable(n.Db, n.Schema, n.Name, cons, identity);
        }

        /// <summary>An IDENTITY column that is not the rowid takes the next number after each insert (a trigger).</summary>
        void Identity(string db, string table, List<Token> defs)
        {
            var item = Lexer.SplitCommas(defs, 0, defs.Count).FirstOrDefault(x => !x[0].Is("CONSTRAINT") && x.Exists(y => y.Is("IDENTITY")));
            if (item == null || IsPrimaryKeyColumn(defs, defs.IndexOf(item.First(y => y.Is("IDENTITY"))))) return;
            int k = item.FindIndex(y => y.Is("IDENTITY"));
            var seed = k + 1 < item.Count && item[k + 1].IsSym("(") ? Lexer.SplitCommas(item, k + 2, Lexer.Close(item, k + 1)).Select(Lexer.Join).ToList() : new List<string> { "1", "1" };
            string col = Token.Quote(item[0].Text), q = Token.Quote(table);
            // Each new row takes MAX of the column plus the increment, not a running identity
            // value. For IDENTITY(100, 10), the first row gets 100 and the second 110. If the 110
            // row is deleted, the next insert gets 110 again, where SQL Server would give 120.
            // Once the table is empty, numbering restarts at the seed.
            Sql("CREATE TRIGGER " + Token.Quote(db) + "." + Token.Quote(table + ".identity") + " AFTER INSERT ON " + q + " WHEN NEW." + col + " IS NULL BEGIN UPDATE " + q
                + " SET " + col + " = (SELECT IFNULL(MAX(" + col + "), " + seed[0] + " - " + seed[1] + ") + " + seed[1] + " FROM " + q + ") WHERE rowid = NEW.rowid; END");
        }

        /// <summary>Whether the IDENTITY at defs[k] belongs to the column that is the table's only primary key column.</summary>
        static bool IsPrimaryKeyColumn(List<Token> defs, int k)
        {
            var items = Lexer.SplitCommas(defs, 0, defs.Count);
            var item = items.First(x => x.Count > 0 && x[0].Start <= defs[k].Start && x.Last().End >= defs[k].End);
            if (item.Exists(x => x.Is("PRIMARY"))) return true;
            return items.Exists(x => x.Exists(y => y.Is("PRIMARY")) && (x[0].Is("CONSTRAINT") || x[0].Is("PRIMARY"))
                && Names(x, x.FindIndex(y => y.IsSym("("))).SequenceEqual(new[] { item[0].Text }, StringComparer.OrdinalIgnoreCase));
        }

        static List<string> Names(List<Token> t, int open) =>
            Lexer.SplitCommas(t, open + 1, Lexer.Close(t, open)).Select(x => x[0].Text).ToList();

        /// <summary>Column and constraint definitions as SQLite reads them; the constraints and IDENTITY columns are collected.</summary>
        string TableDefs(List<Token> defs, string db, List<Constraint> cons, List<string> identity)
        {
            var rw = new Func<List<Token>, string>(x => new Rewriter(this, Frame ?? new Frame { Db = db }, db == "temp" ? CurrentDb : db).Rewrite(x));
            var parts = new List<string>();
            var items = Lexer.SplitCommas(defs, 0, defs.Count);
            // An IDENTITY column that is the only primary key column becomes SQLite's rowid.
            var identItem = items.FirstOrDefault(x => !x[0].Is("CONSTRAINT") && x.Exists(y => y.Is("IDENTITY")));
            string rowidColumn = identItem != null && IsPrimaryKeyColumn(defs, defs.IndexOf(identItem.First(y => y.Is("IDENTITY")))) ? identItem[0].Text : null;
            foreach (var item in items)
            {
                int k = item[0].Is("CONSTRAINT") ? 2 : 0;
                string pending = k == 2 ? item[1].Text : null;
                if (item[k].Is("PRIMARY", "UNIQUE", "FOREIGN", "CHECK"))
                {
                    var con = new Constraint { Name = pending, Type = item[k].Is("PRIMARY") ? "PK" : item[k].Is("UNIQUE") ? "UQ" : item[k].Is("FOREIGN") ? "F" : "C" };
                    con.Clustered = item.Exists(x => x.Is("CLUSTERED")) || con.Type == "PK" && !item.Exists(x => x.Is("NONCLUSTERED"));
                    int open = item.FindIndex(k, x => x.IsSym("("));
                    if (con.Type != "C") con.Columns = Names(item, open);
                    cons.Add(con);
                    string cols = "(" + string.Join(", ", con.Columns.Select(Token.Quote)) + ")";
                    if (con.Type == "C") parts.Add("CHECK (" + rw(item.GetRange(open + 1, Lexer.Close(item, open) - open - 1)) + ")");
                    else if (con.Type == "F") { int r = item.FindIndex(x => x.Is("REFERENCES")); parts.Add("FOREIGN KEY " + cols + References(item, ref r)); }
                    else if (!(con.Type == "PK" && con.Columns.Count == 1 && con.Columns[0].Equals(rowidColumn, StringComparison.OrdinalIgnoreCase)))
                        parts.Add((con.Type == "PK" ? "PRIMARY KEY " : "UNIQUE ") + cols);
                    continue;
                }
                string col = item[0].Text;
                if (item.Count > 1 && item[1].Is("AS"))
                {
                    int e = item.FindIndex(x => x.Is("PERSISTED"));
                    parts.Add(Token.Quote(col) + " AS (" + rw(item.GetRange(2, (e < 0 ? item.Count : e) - 2)) + ")");
                    continue;
                }
                int j = item.Count > 2 && item[2].IsSym("(") ? Lexer.Close(item, 2) + 1 : 2;
                string type = Lexer.TypeText(item.GetRange(1, j - 1));
                bool ident = item.Exists(x => x.Is("IDENTITY"));
                bool rowid = col.Equals(rowidColumn, StringComparison.OrdinalIgnoreCase);
                bool collate = item.Exists(x => x.Is("COLLATE"));
                if (ident) identity.Add(col);
                // A rowid IDENTITY column becomes SQLite AUTOINCREMENT, which always counts 1, 2,
                // 3 whatever its seed and increment. IDENTITY(100, 10) on a single-column primary
                // key therefore yields 1, 2, 3 here, while SQL Server yields 100, 110, 120.
                var sb = Token.Quote(col) + " " + (rowid ? "INTEGER PRIMARY KEY AUTOINCREMENT" : collate ? type : Catalog.Declare(type));
                for (pending = null; j < item.Count; j++)
                {
                    var x = item[j];
                    if (x.Is("IDENTITY")) { if (j + 1 < item.Count && item[j + 1].IsSym("(")) j = Lexer.Close(item, j + 1); }
                    else if (x.Is("CONSTRAINT")) pending = item[++j].Text;
                    else if (x.Is("PRIMARY") || x.Is("UNIQUE"))
                    {
                        bool pk = x.Is("PRIMARY");
                        if (pk) j++;
                        cons.Add(new Constraint { Name = pending, Type = pk ? "PK" : "UQ", Columns = { col }, Clustered = pk && !(j + 1 < item.Count && item[j + 1].Is("NONCLUSTERED")) || item.Exists(y => y.Is("CLUSTERED")) });
                        if (!rowid) sb += pk ? " PRIMARY KEY" : " UNIQUE";
                        pending = null;
                    }
                    else if (x.Is("REFERENCES")) { cons.Add(new Constraint { Name = pending, Type = "F", Columns = { col } }); sb += References(item, ref j); pending = null; }
                    else if (x.Is("DEFAULT"))
                    {
                        int e = j + 1;
                        if (item[e].IsSym("-") || item[e].IsSym("+")) e++;
                        if (item[e].IsSym("(")) e = Lexer.Close(item, e);
                        else if (e + 1 < item.Count && item[e + 1].IsSym("(")) e = Lexer.Close(item, e + 1);
                        sb += " DEFAULT (" + rw(item.GetRange(j + 1, e - j)) + ")";
                        cons.Add(new Constraint { Name = pending, Type = "D", Column = col });
                        j = e; pending = null;
                    }
                    else if (x.Is("CHECK"))
                    {
                        int e = Lexer.Close(item, j + 1);
                        sb += " CHECK (" + rw(item.GetRange(j + 2, e - j - 2)) + ")";
                        cons.Add(new Constraint { Name = pending, Type = "C" });
                        j = e; pending = null;
                    }
                    else if (x.Is("NOT") && item[j + 1].Is("FOR")) j += 2;   // NOT FOR REPLICATION
                    else if (x.Is("NOT")) { if (!ident) sb += " NOT NULL"; j++; }
                    else if (x.Is("NULL")) sb += " NULL";
                    else if (x.Is("COLLATE")) sb += " COLLATE " + Rewriter.Collate(item[++j].Text);
                    else if (x.Is("WITH") && j + 1 < item.Count && item[j + 1].IsSym("(")) j = Lexer.Close(item, j + 1);
                    else if (x.Is("ON")) j++;   // filegroup
                }
                parts.Add(sb);
            }
            return string.Join(", ", parts);
        }

        /// <summary>REFERENCES table [(columns)] [ON DELETE|UPDATE action], from item[j] (REFERENCES) on.</summary>
        static string References(List<Token> item, ref int j)
        {
            j++;
            var parts = Parts(item, ref j);
            string s = " REFERENCES " + Token.Quote(SqliteName(parts.Count > 1 ? parts[parts.Count - 2] : "dbo", parts.Last()));
            if (j + 1 < item.Count && item[j + 1].IsSym("(")) { s += " (" + string.Join(", ", Names(item, j + 1).Select(Token.Quote)) + ")"; j = Lexer.Close(item, j + 1); }
            while (j + 2 < item.Count && item[j + 1].Is("ON") && item[j + 2].Is("DELETE", "UPDATE"))
            {
                s += " ON " + item[j + 2].Upper;
                j += 3;
                s += item[j].Is("NO", "SET") ? " " + item[j].Upper + " " + item[++j].Upper : " " + item[j].Upper;
            }
            return s;
        }

        void RecordTable(string db, string schema, string name, List<Constraint> cons, List<string> identity)
        {
            var sid = SchemaId(db, schema);
            int id = NewId(db, "objects", "object_id", 1000);
            AddObject(db, name, id, sid, 0, "U");
            SyncColumns(db, SqliteName(schema, name), id, identity);
            Sql("INSERT INTO " + Sys(db, "indexes") + " VALUES (@p0, NULL, 0, 0, 'HEAP', 0, 1, 0, 0, 0, 0, 0, 0, 0, 1, 1, 0, NULL)", id);
            RecordConstraints(db, name, id, sid, cons);
        }

        void RecordConstraints(string db, string table, int id, object sid, List<Constraint> cons)
        {
            foreach (var con in cons)
            {
                int cid = NewId(db, "objects", "object_id", 1000);
                con.Name = con.Name ?? con.Type + "__" + table + "__" + cid.ToString("X8");
                if (Find(new List<string> { Convert.ToString(Scalar("SELECT name FROM " + Sys(db, "schemas") + " WHERE schema_id = @p0", sid)), con.Name }, db) != null)
                    throw new SqlException("There is already an object named '" + con.Name + "' in the database.", 2714);
                AddObject(db, con.Name, cid, sid, id, con.Type);
                if (con.Type == "PK" || con.Type == "UQ")
                    AddIndex(db, id, con.Name, true, con.Clustered && Scalar("SELECT 1 FROM " + Sys(db, "indexes") + " WHERE object_id = @p0 AND index_id = 1", id) == null,
                        con.Type == "PK", con.Type == "UQ", con.Columns.Select(c => (c, false)).ToList(), new List<string>(), null);
                if (con.Type == "D")
                    Sql("UPDATE " + Sys(db, "columns") + " SET default_object_id = @p0 WHERE object_id = @p1 AND name = @p2", cid, id, con.Column);
            }
        }

        /// <summary>Writes sys.columns for a table from the SQLite table's columns, keeping IDENTITY and DEFAULT links.</summary>
        void SyncColumns(string db, string table, int id, List<string> identity)
        {
            var kept = Rows("SELECT name, is_identity, default_object_id FROM " + Sys(db, "columns") + " WHERE object_id = @p0", id)
                .ToDictionary(r => (string)r[0], r => r, StringComparer.OrdinalIgnoreCase);
            Sql("DELETE FROM " + Sys(db, "columns") + " WHERE object_id = @p0", id);
            foreach (var r in Rows("PRAGMA " + Token.Quote(db) + ".table_xinfo(" + Token.Quote(table) + ")"))
            {
                string name = (string)r[1];
                kept.TryGetValue(name, out var old);
                bool ident = identity.Contains(name, StringComparer.OrdinalIgnoreCase) || old != null && Convert.ToBoolean(old[1]);
                // column_id is the SQLite column position plus one, rebuilt on every sync. After a
                // column is dropped, the later columns are renumbered here. SQL Server keeps each
                // column's column_id and leaves a gap.
                AddColumn(db, id, Convert.ToInt32(r[0]) + 1, name, (string)r[2], Convert.ToInt32(r[3]) == 0 && !ident, ident, Convert.ToInt32(r[6]) >= 2, old?[2]);
            }
        }

        void AddColumn(string db, int id, int columnId, string name, string declared, bool nullable, bool identity, bool computed, object defaultId)
        {
            var ty = Catalog.Describe(string.IsNullOrEmpty(declared) ? "sql_variant" : declared);
            // collation_name always takes the session's Collation, even when the column has its
            // own COLLATE clause. SQL Server records the column's declared collation instead.
            Sql("INSERT INTO " + Sys(db, "columns") + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, 1, 0, @p10, @p11, @p12)",
                id, name, columnId, ty.SystemId, ty.UserId, ty.MaxLength, ty.Precision, ty.Scale, Catalog.IsText(ty.Name) && ty.Name != "uniqueidentifier" ? Collation : null,
                nullable, identity, computed, defaultId ?? 0);
        }

        void AddIndex(string db, int id, string name, bool unique, bool clustered, bool pk, bool uq, List<(string Name, bool Desc)> keys, List<string> included, string filter)
        {
            int index = clustered ? 1 : NewId(db, "indexes", "index_id", 2, "object_id = " + id);
            if (clustered) Sql("DELETE FROM " + Sys(db, "indexes") + " WHERE object_id = @p0 AND index_id = 0", id);
            Sql("INSERT INTO " + Sys(db, "indexes") + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 1, 0, @p6, @p7, 0, 0, 0, 0, 1, 1, @p8, @p9)",
                id, name, index, clustered ? 1 : 2, clustered ? "CLUSTERED" : "NONCLUSTERED", unique, pk, uq, filter != null, filter);
            var columns = keys.Select(k => (k.Name, k.Desc, Included: false)).Concat(included.Select(c => (Name: c, Desc: false, Included: true))).ToList();
            for (int i = 0; i < columns.Count; i++)
            {
                var cid = Scalar("SELECT column_id FROM " + Sys(db, "columns") + " WHERE object_id = @p0 AND name = @p1", id, columns[i].Name)
                    ?? throw new SqlException("Column name '" + columns[i].Name + "' does not exist in the target table or view.", 1911);
                Sql("INSERT INTO " + Sys(db, "index_columns") + " VALUES (@p0, @p1, @p2, @p3, @p4, 0, @p5, @p6)",
                    id, index, i + 1, cid, columns[i].Included ? 0 : i + 1, columns[i].Desc, columns[i].Included);
            }
        }

        ObjectInfo UserTable(List<string> parts, Frame f)
        {
            var obj = Find(parts, f.Db);
            if (obj == null || obj.Type != "U") throw new SqlException("Cannot find the object \"" + string.Join(".", parts) + "\" because it does not exist or you do not have permissions.", 1088);
            return obj;
        }

        void AlterTable(List<Token> t, int i, Frame f)
        {
            var obj = UserTable(Parts(t, ref i), f);
            string table = Table(obj.Db, obj.Schema, obj.Name);
            i++;
            if (t[i].Is("WITH")) i++;
            if (t[i].Is("CHECK", "NOCHECK") && t[i + 1].Is("ADD")) i++;
            if (t[i].Is("CHECK", "NOCHECK", "ENABLE", "DISABLE")) return;   // constraints and triggers are not enforced here
            var sid = SchemaId(obj.Db, obj.Schema);
            if (t[i].Is("ADD"))
            {
                foreach (var item in Lexer.SplitCommas(t, i + 1, t.Count))
                {
                    var cons = new List<Constraint>();
                    var identity = new List<string>();
                    int k = item[0].Is("CONSTRAINT") ? 2 : 0;
                    if (item[k].Is("DEFAULT"))
                        cons.Add(new Constraint { Name = k == 2 ? item[1].Text : null, Type = "D", Column = item.Last().Text });
                    else if (item[k].Is("PRIMARY", "UNIQUE", "FOREIGN", "CHECK"))
                        TableDefs(item, obj.Db, cons, identity);
                    else
                    {
                        var def = item[0].Is("COLUMN") ? item.GetRange(1, item.Count - 1) : item;
                        Sql("ALTER TABLE " + table + " ADD COLUMN " + TableDefs(def, obj.Db, cons, identity));
                        SyncColumns(obj.Db, SqliteName(obj.Schema, obj.Name), obj.Id, identity);
                    }
                    RecordConstraints(obj.Db, obj.Name, obj.Id, sid, cons);
                }
            }
            else if (t[i].Is("DROP"))
            {
                bool column = t[i + 1].Is("COLUMN");
                int from = i + (column || t[i + 1].Is("CONSTRAINT") ? 2 : 1);
                if (t[from].Is("IF")) from += 2;
                foreach (var item in Lexer.SplitCommas(t, from, t.Count))
                {
                    if (column)
                    {
                        Sql("ALTER TABLE " + table + " DROP COLUMN " + Token.Quote(item[0].Text));
                        SyncColumns(obj.Db, SqliteName(obj.Schema, obj.Name), obj.Id, new List<string>());
                        continue;
                    }
                    var con = Scalar("SELECT object_id FROM " + Sys(obj.Db, "objects") + " WHERE name = @p0 AND parent_object_id = @p1", item[0].Text, obj.Id)
                        ?? throw new SqlException("'" + item[0].Text + "' is not a constraint.", 3728);
                    // Dropping a constraint removes only its catalog rows. Any PRIMARY KEY,
                    // UNIQUE, CHECK, FOREIGN KEY or DEFAULT written into the SQLite table keeps
                    // applying, unlike SQL Server, where the dropped constraint stops being
                    // enforced.
                    Sql("DELETE FROM " + Sys(obj.Db, "objects") + " WHERE object_id = @p0", con);
                    Sql("DELETE FROM " + Sys(obj.Db, "index_columns") + " WHERE object_id = @p0 AND index_id = (SELECT index_id FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1)", obj.Id, item[0].Text);
                    Sql("DELETE FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1", obj.Id, item[0].Text);
                    Sql("UPDATE " + Sys(obj.Db, "columns") + " SET default_object_id = 0 WHERE default_object_id = @p0", con);
                }
            }
            else throw new SqlException("The SQL Server stand-in does not carry out ALTER TABLE ... " + t[i].Upper + ".", 50000);
        }

        void CreateIndex(List<Token> t, int i, Frame f, bool unique, bool clustered)
        {
            string name = t[i].Text;
            i += 2;   // ON
            var obj = UserTable(Parts(t, ref i), f);
            int open = i + 1, close = Lexer.Close(t, open);
            var keys = Lexer.SplitCommas(t, open + 1, close).Select(k => (k[0].Text, k.Last().Is("DESC"))).ToList();
            var included = close + 1 < t.Count && t[close + 1].Is("INCLUDE") ? Names(t, close + 2) : new List<string>();
            int where = t.FindIndex(close, x => x.Is("WHERE"));
            List<Token> filter = null;
            if (where > 0)
            {
                int end = t.FindIndex(where, x => x.Is("WITH", "ON"));
                filter = t.GetRange(where + 1, (end < 0 ? t.Count : end) - where - 1);
            }
            if (Scalar("SELECT 1 FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1", obj.Id, name) != null)
                throw new SqlException("The operation failed because an index or statistics with name '" + name + "' already exists on table '" + obj.Schema + "." + obj.Name + "'.", 1913);
            string table = SqliteName(obj.Schema, obj.Name);
            Sql("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Token.Quote(obj.Db) + "." + Token.Quote(table + "." + name) + " ON " + Token.Quote(table)
                + " (" + string.Join(", ", keys.Select(k => Token.Quote(k.Item1) + (k.Item2 ? " DESC" : ""))) + ")"
                + (filter == null ? "" : " WHERE " + new Rewriter(this, f, obj.Db).Rewrite(filter)));
            // Only a duplicate name is checked. A second CLUSTERED index on a table that already
            // has index_id 1 is accepted and recorded again as index 1, whereas SQL Server rejects
            // it with error 1902.
            AddIndex(obj.Db, obj.Id, name, unique, clustered, false, false, keys, included, filter == null ? null : "(" + Lexer.Join(filter) + ")");
        }

        void AlterIndex(List<Token> t, int i, Frame f)
        {
            string name = t[i].Text;
            bool all = t[i].Is("ALL");
            i += 2;
            var obj = UserTable(Parts(t, ref i), f);
            string action = t[i + 1].Upper, where = all ? "" : " AND name = @p1";
            if (!all && Scalar("SELECT 1 FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1", obj.Id, name) == null)
                throw new SqlException("Cannot find index '" + name + "'.", 2727);
            // DISABLE only sets is_disabled, and the SQLite index stays in place and keeps being
            // maintained. SQL Server stops maintaining a disabled index, and a disabled clustered
            // index makes the table unreadable until it is rebuilt.
            if (action == "REBUILD")
            {
                Sql("REINDEX " + Table(obj.Db, obj.Schema, obj.Name));
                Sql("UPDATE " + Sys(obj.Db, "indexes") + " SET is_disabled = 0 WHERE object_id = @p0" + where, obj.Id, name);
            }
            else if (action == "DISABLE")
                Sql("UPDATE " + Sys(obj.Db, "indexes") + " SET is_disabled = 1 WHERE object_id = @p0" + where, obj.Id, name);
            // A rebuild or reorganize leaves the index unfragmented: the figures a seed set are cleared.
            if (action == "REBUILD" || action == "REORGANIZE")
                Sql("UPDATE " + Sys("master", "dm_db_index_physical_stats") + " SET avg_fragmentation_in_percent = 0 WHERE database_id = (SELECT database_id FROM "
                    + Sys("master", "databases") + " WHERE name = @p2) AND object_id = @p0" + (all ? "" : " AND index_id = (SELECT index_id FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1)"),
                    obj.Id, name, obj.Db);
        }

        void DropIndex(List<Token> t, int i, Frame f, bool ifExists)
        {
            foreach (var item in Lexer.SplitCommas(t, i, t.Count))
            {
                int k = 0;
                var parts = Parts(item, ref k);
                List<string> table;
                string name;
                if (k + 1 < item.Count && item[k + 1].Is("ON")) { name = parts[0]; k += 2; table = Parts(item, ref k); }
                else { name = parts.Last(); table = parts.Take(parts.Count - 1).ToList(); }
                var obj = UserTable(table, f);
                var index = Scalar("SELECT index_id FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND name = @p1", obj.Id, name);
                if (index == null)
                {
                    if (ifExists) continue;
                    throw new SqlException("Cannot drop the index '" + obj.Name + "." + name + "', because it does not exist or you do not have permission.", 3701);
                }
                // Any catalog index can be dropped, including one that backs a PRIMARY KEY or
                // UNIQUE constraint. SQL Server refuses DROP INDEX on such an index with error
                // 3723.
                Sql("DROP INDEX IF EXISTS " + Token.Quote(obj.Db) + "." + Token.Quote(SqliteName(obj.Schema, obj.Name) + "." + name));
                Sql("DELETE FROM " + Sys(obj.Db, "indexes") + " WHERE object_id = @p0 AND index_id = @p1", obj.Id, index);
                Sql("DELETE FROM " + Sys(obj.Db, "index_columns") + " WHERE object_id = @p0 AND index_id = @p1", obj.Id, index);
                if (Convert.ToInt32(index) == 1)
                    Sql("INSERT INTO " + Sys(obj.Db, "indexes") + " VALUES (@p0, NULL, 0, 0, 'HEAP', 0, 1, 0, 0, 0, 0, 0, 0, 0, 1, 1, 0, NULL)", obj.Id);
            }
        }

        void DropObjects(List<Token> t, int i, Frame f, string what, bool ifExists)
        {
            foreach (var item in Lexer.SplitCommas(t, i, t.Count))
            {
                int k = 0;
                var parts = Parts(item, ref k);
                if (what == "TABLE" && parts.Count == 1 && parts[0].StartsWith("#"))
                {
                    Sql("DROP TABLE " + (ifExists ? "IF EXISTS " : "") + "temp." + Token.Quote(parts[0]));
                    continue;
                }
                var obj = Find(parts, f.Db);
                if (obj == null || !DropKinds[what].Contains(obj.Type))
                {
                    if (ifExists) continue;
                    throw new SqlException("Cannot drop the " + what.ToLowerInvariant() + " '" + string.Join(".", parts) + "', because it does not exist or you do not have permission.", 3701);
                }
                if (obj.Type == "U") Sql("DROP TABLE " + Table(obj.Db, obj.Schema, obj.Name));
                DeleteObject(obj.Db, obj.Id);
            }
        }

        #endregion

        #region Modules

        void ModuleDdl(List<Token> t, Frame f, string verb)
        {
            var m = Module.Parse(t);
            var parts = m.Name.Where(x => x.IsName).Select(x => x.Text).ToList();
            var n = Resolve(parts, f.Db);
            Attach(n.Db);
            var sid = SchemaId(n.Db, n.Schema) ?? throw new SqlException("The specified schema name \"" + n.Schema + "\" either does not exist or you do not have permission to use it.", 2760);
            var existing = Find(parts, f.Db);
            bool alter = verb == "ALTER" || verb == "CREATE OR ALTER" && existing != null;
            if (alter && existing == null) throw new SqlException("Invalid object name '" + string.Join(".", parts) + "'.", 208);
            if (alter && existing.Type != m.Kind) throw new SqlException("Cannot perform alter on '" + n.Name + "' because it is an incompatible object type.", 2010);
            if (!alter && existing != null) throw new SqlException("There is already an object named '" + n.Name + "' in the database.", 2714);
            int verbEnd = verb == "CREATE OR ALTER" ? 2 : 0;
            string definition = "CREATE" + f.Source.Substring(t[verbEnd].End, t.Last().End - t[verbEnd].End);
            int parent = 0;
            if (m.On != null) parent = UserTable(m.On.Where(x => x.IsName).Select(x => x.Text).ToList(), new Frame { Db = n.Db }).Id;
            int id;
            if (alter)
            {
                id = existing.Id;
                Sql("UPDATE " + Sys(n.Db, "sql_modules") + " SET definition = @p0 WHERE object_id = @p1", definition, id);
                Sql("UPDATE " + Sys(n.Db, "objects") + " SET modify_date = @p0, type = @p1, type_desc = @p2 WHERE object_id = @p3", Now(), m.Kind, TypeDescs[m.Kind], id);
                foreach (var view in new[] { "parameters", "columns", "triggers" })
                    Sql("DELETE FROM " + Sys(n.Db, view) + " WHERE object_id = @p0", id);
            }
            else
            {
                id = NewId(n.Db, "objects", "object_id", 1000);
                AddObject(n.Db, n.Name, id, sid, parent, m.Kind);
                Sql("INSERT INTO " + Sys(n.Db, "sql_modules") + " VALUES (@p0, @p1, 1, 1, 0, 1, 0, 0, NULL)", id, definition);
            }
            var ps = m.Kind == "FN" ? new[] { new Param { Name = "", Type = m.ReturnType, Output = true } }.Concat(m.Params).ToList() : m.Params;
            for (int i = 0; i < ps.Count; i++)
            {
                var ty = Catalog.Describe(ps[i].Type);
                // has_default_value is set for any parameter with a default. SQL Server keeps this
                // column 0 for Transact-SQL modules and sets it only for CLR objects.
                Sql("INSERT INTO " + Sys(n.Db, "parameters") + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, 0, @p9, 0, NULL)",
                    id, ps[i].Name, m.Kind == "FN" ? i : i + 1, ty.SystemId, ty.UserId, ty.MaxLength, ty.Precision, ty.Scale, ps[i].Output, ps[i].Default != null);
            }
            if (m.Kind == "TR")
                Sql("INSERT INTO " + Sys(n.Db, "triggers") + " VALUES (@p0, @p1, @p2, @p3, @p4, 'TR', 'SQL_TRIGGER', @p5, @p5, 0, 0, 0, @p6)",
                    n.Name, id, parent == 0 ? 0 : 1, parent == 0 ? "DATABASE" : "OBJECT_OR_COLUMN", parent, Now(), m.InsteadOf);
            if (m.Kind == "V")
            {
                var columns = Execute(new List<Token> { W("SELECT"), new Token(TokenKind.Symbol, "*"), W("FROM") }.Concat(m.Name).Concat(new[] { W("WHERE"), W("0") }).ToList(), new Frame { Db = n.Db }, out _);
                for (int i = 0; i < columns.Names.Length; i++)
                    AddColumn(n.Db, id, i + 1, columns.Names[i], columns.Types[i], true, false, false, 0);
            }
        }

        #endregion

        #region Schemas, principals and event sessions

        void CreateSchema(List<Token> t, int i, Frame f)
        {
            // Only the schema name and AUTHORIZATION owner are read. Any CREATE TABLE, CREATE VIEW
            // or GRANT elements that follow inside CREATE SCHEMA are not carried out, whereas SQL
            // Server creates them together with the schema.
            string name = t[i].Text, owner = i + 2 < t.Count && t[i + 1].Is("AUTHORIZATION") ? t[i + 2].Text : "dbo";
            if (SchemaId(f.Db, name) != null) throw new SqlException("There is already an object named '" + name + "' in the database.", 2714);
            var principal = Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0", owner)
                ?? throw new SqlException("Cannot find the user '" + owner + "', because it does not exist or you do not have permission.", 15151);
            Sql("INSERT INTO " + Sys(f.Db, "schemas") + " VALUES (@p0, @p1, @p2)", name, NewId(f.Db, "schemas", "schema_id", 5, "schema_id < 16384"), principal);
        }

        void DropSchema(string name, Frame f, bool ifExists)
        {
            var sid = SchemaId(f.Db, name);
            if (sid == null)
            {
                if (ifExists) return;
                throw new SqlException("Cannot drop the schema '" + name + "', because it does not exist or you do not have permission.", 3701);
            }
            var used = Scalar("SELECT name FROM " + Sys(f.Db, "objects") + " WHERE schema_id = @p0", sid);
            if (used != null) throw new SqlException("Cannot drop schema '" + name + "' because it is being referenced by object '" + used + "'.", 3729);
            Sql("DELETE FROM " + Sys(f.Db, "schemas") + " WHERE schema_id = @p0", sid);
        }

        /// <summary>ALTER SCHEMA s TRANSFER [OBJECT::]name</summary>
        void TransferToSchema(List<Token> t, int i, Frame f)
        {
            string schema = t[i].Text;
            var sid = SchemaId(f.Db, schema) ?? throw new SqlException("Cannot find the schema '" + schema + "'.", 15151);
            i += 2;
            if (t[i + 1].IsSym("::")) i += 2;
            var parts = Parts(t, ref i);
            var obj = Find(parts, f.Db) ?? throw new SqlException("Cannot find the object '" + string.Join(".", parts) + "'.", 15151);
            if (obj.Type == "U") Sql("ALTER TABLE " + Table(obj.Db, obj.Schema, obj.Name) + " RENAME TO " + Token.Quote(SqliteName(schema, obj.Name)));
            Sql("UPDATE " + Sys(obj.Db, "objects") + " SET schema_id = @p0 WHERE object_id = @p1 OR parent_object_id = @p1", sid, obj.Id);
        }

        void CreatePrincipal(List<Token> t, int i, Frame f, string what)
        {
            string name = t[i].Text;
            if (Scalar("SELECT 1 FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0", name) != null)
                throw new SqlException("User, group, or role '" + name + "' already exists in the current database.", 15023);
            string login = i + 3 < t.Count && t[i + 1].Is("FOR", "FROM") && t[i + 2].Is("LOGIN") ? t[i + 3].Text : null;
            bool windows = (login ?? name).Contains("\\"), without = t.Exists(x => x.Is("WITHOUT"));
            bool password = Option(t, "PASSWORD") != null;
            // The login the principal maps to: the one it names, else (for a user with no password, not WITHOUT LOGIN nor Windows) the login of its own name.
            string mapped = login ?? (what == "USER" && !without && !password && !windows ? name : null);
            object sid = mapped == null ? null : Scalar("SELECT sid FROM " + Sys("master", "server_principals") + " WHERE name = @p0", mapped)
                ?? throw new SqlException("'" + mapped + "' is not a valid login or you do not have permission.", 15007);
            string type = what == "ROLE" ? "R" : what == "USER" ? (windows ? "U" : "S") : "A";
            string desc = what == "ROLE" ? "DATABASE_ROLE" : what == "USER" ? (windows ? "WINDOWS_USER" : "SQL_USER") : "APPLICATION_ROLE";
            object owner = what == "ROLE" ? Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0", i + 2 < t.Count && t[i + 1].Is("AUTHORIZATION") ? t[i + 2].Text : "dbo") : null;
            Sql("INSERT INTO " + Sys(f.Db, "database_principals") + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p5, @p6, @p7, 0, @p8, @p9)",
                name, NewId(f.Db, "database_principals", "principal_id", 5, "principal_id < 16384"), type, desc, what == "ROLE" ? null : Option(t, "DEFAULT_SCHEMA") ?? "dbo", Now(), owner,
                sid, Option(t, "DEFAULT_LANGUAGE"), what != "USER" ? (object)null : sid != null ? 1 : password ? 2 : windows ? 3 : 0);
        }

        void DropPrincipal(string name, Frame f, bool ifExists)
        {
            var id = Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0", name);
            if (id == null)
            {
                if (ifExists) return;
                throw new SqlException("Cannot drop the user '" + name + "', because it does not exist or you do not have permission.", 15151);
            }
            // The principal is removed without checking for owned schemas or remaining role
            // members, and any memberships are deleted with it. SQL Server refuses to drop a user
            // that owns a schema (error 15138) and a role that still has members (error 15144).
            Sql("DELETE FROM " + Sys(f.Db, "database_role_members") + " WHERE role_principal_id = @p0 OR member_principal_id = @p0", id);
            Sql("DELETE FROM " + Sys(f.Db, "database_permissions") + " WHERE grantee_principal_id = @p0", id);
            Sql("DELETE FROM " + Sys(f.Db, "database_principals") + " WHERE principal_id = @p0", id);
        }

        /// <summary>ALTER ROLE r ADD|DROP MEMBER m</summary>
        void RoleMember(List<Token> t, int i, Frame f)
        {
            Func<string, object> id = name => Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0", name)
                ?? throw new SqlException("Cannot find the user or role '" + name + "', because it does not exist or you do not have permission.", 15151);
            object role = id(t[i].Text), member = id(t[i + 3].Text);
            Sql("DELETE FROM " + Sys(f.Db, "database_role_members") + " WHERE role_principal_id = @p0 AND member_principal_id = @p1", role, member);
            if (t[i + 1].Is("ADD")) Sql("INSERT INTO " + Sys(f.Db, "database_role_members") + " VALUES (@p0, @p1)", role, member);
        }

        void EventSession(List<Token> t, int i, string verb)
        {
            string name = t[i].Text;
            i += 3;   // ON SERVER
            var id = Scalar("SELECT event_session_id FROM " + Sys("master", "server_event_sessions") + " WHERE name = @p0", name);
            if (verb == "CREATE")
            {
                if (id != null) throw new SqlException("The event session, \"" + name + "\", already exists.  Choose a unique name for the event session.", 25631);
                id = NewId("master", "server_event_sessions", "event_session_id", 65536);
                Sql("INSERT INTO " + Sys("master", "server_event_sessions") + " VALUES (@p0, @p1, 'ALLOW_SINGLE_EVENT_LOSS', 30000, 4096, 0)", id, name);
            }
            else if (id == null) throw new SqlException("The event session '" + name + "' does not exist, or you do not have permission.", 15151);
            if (verb == "DROP")
            {
                if (Scalar("SELECT 1 FROM " + Sys("master", "dm_xe_sessions") + " WHERE name = @p0", name) != null) SessionState(name, id, false);
                foreach (var view in new[] { "server_event_session_events", "server_event_session_actions", "server_event_session_targets", "server_event_session_fields", "server_event_sessions" })
                    Sql("DELETE FROM " + Sys("master", view) + " WHERE event_session_id = @p0", id);
                return;
            }
            for (; i < t.Count; i++)
            {
                if (t[i].Is("STATE")) { SessionState(name, id, t[i + 2].Is("START")); i += 2; }
                else if (t[i].Is("WITH") && t[i + 1].IsSym("("))
                {
                    int close = Lexer.Close(t, i + 1);
                    string startup = Option(t.GetRange(i, close - i), "STARTUP_STATE");
                    if (startup != null) Sql("UPDATE " + Sys("master", "server_event_sessions") + " SET startup_state = @p0 WHERE event_session_id = @p1", startup.Equals("ON", StringComparison.OrdinalIgnoreCase), id);
                    i = close;
                }
                else if (t[i].Is("ADD", "DROP") && t[i + 1].Is("EVENT", "TARGET"))
                {
                    bool add = t[i].Is("ADD"), target = t[i + 1].Is("TARGET");
                    i += 2;
                    var parts = Parts(t, ref i);
                    string package = parts.Count > 1 ? parts[0] : null, obj = parts.Last();
                    string kind = target ? "target" : "event", table = target ? "server_event_session_targets" : "server_event_session_events", key = target ? "target_id" : "event_id";
                    if (!add)
                    {
                        var oid = Scalar("SELECT " + key + " FROM " + Sys("master", table) + " WHERE event_session_id = @p0 AND name = @p1", id, obj)
                            ?? throw new SqlException("The " + kind + " '" + obj + "' does not exist in the event session.", 25710);
                        Sql("DELETE FROM " + Sys("master", table) + " WHERE event_session_id = @p0 AND " + key + " = @p1", id, oid);
                        Sql("DELETE FROM " + Sys("master", "server_event_session_actions") + " WHERE event_session_id = @p0 AND event_id = @p1", id, oid);
                        Sql("DELETE FROM " + Sys("master", "server_event_session_fields") + " WHERE event_session_id = @p0 AND object_id = @p1", id, oid);
                        continue;
                    }
                    package = XeObject(package, obj, kind);
                    int oidNew = Math.Max(NewId("master", "server_event_session_events", "event_id", 1, "event_session_id = " + id),
                        NewId("master", "server_event_session_targets", "target_id", 1, "event_session_id = " + id));
                    if (target) Sql("INSERT INTO " + Sys("master", table) + " VALUES (@p0, @p1, @p2, @p3, NULL)", id, oidNew, obj, package);
                    if (i + 1 >= t.Count || !t[i + 1].IsSym("("))
                    {
                        if (!target) Sql("INSERT INTO " + Sys("master", table) + " VALUES (@p0, @p1, @p2, @p3, NULL, NULL)", id, oidNew, obj, package);
                        continue;
                    }
                    int open = i + 1, end = Lexer.Close(t, open);
                    string predicate = null;
                    for (int k = open + 1; k < end; k++)
                    {
                        if (t[k].Is("ACTION"))
                        {
                            int c = Lexer.Close(t, k + 1);
                            foreach (var a in Lexer.SplitCommas(t, k + 2, c))
                            {
                                int z = 0;
                                var ap = Parts(a, ref z);
                                Sql("INSERT INTO " + Sys("master", "server_event_session_actions") + " VALUES (@p0, @p1, @p2, @p3, NULL)", id, oidNew, ap.Last(), XeObject(ap.Count > 1 ? ap[0] : null, ap.Last(), "action"));
                            }
                            k = c;
                        }
                        else if (t[k].Is("SET"))
                        {
                            int e = k + 1;
                            while (e < end && !t[e].Is("ACTION", "WHERE")) e++;
                            foreach (var s in Lexer.SplitCommas(t, k + 1, e))
                                Sql("INSERT INTO " + Sys("master", "server_event_session_fields") + " VALUES (@p0, @p1, @p2, @p3)", id, oidNew, s[0].Text, s[2].Text);
                            k = e - 1;
                        }
                        else if (t[k].Is("WHERE"))
                        {
                            int e = k + 1;
                            for (int depth = 0; e < end && !(depth == 0 && t[e].Is("ACTION", "SET")); e++) depth += t[e].IsSym("(") ? 1 : t[e].IsSym(")") ? -1 : 0;
                            predicate = Lexer.Join(t.GetRange(k + 1, e - k - 1));
                            k = e - 1;
                        }
                    }
                    if (!target) Sql("INSERT INTO " + Sys("master", table) + " VALUES (@p0, @p1, @p2, @p3, NULL, @p4)", id, oidNew, obj, package, predicate);
                    i = end;
                }
            }
        }

        /// <summary>The package of an event, action or target that sys.dm_xe_objects lists.</summary>
        string XeObject(string package, string name, string kind)
        {
            var p = Scalar("SELECT p.name FROM " + Sys("master", "dm_xe_objects") + " o JOIN " + Sys("master", "dm_xe_packages") + " p ON p.guid = o.package_guid"
                + " WHERE o.name = @p0 AND o.object_type = @p1 AND (@p2 IS NULL OR p.name = @p2)", name, kind, package);
            return (string)p ?? throw new SqlException("The " + kind + " name, \"" + (package == null ? "" : package + ".") + name + "\", is invalid, or the object could not be found", 25623);
        }

        /// <summary>STATE = START lists the session in sys.dm_xe_sessions and its targets in sys.dm_xe_session_targets; STOP removes them.</summary>
        void SessionState(string name, object id, bool start)
        {
            bool running = Scalar("SELECT 1 FROM " + Sys("master", "dm_xe_sessions") + " WHERE name = @p0", name) != null;
            if (running == start) throw new SqlException(start ? "The event session has already been started." : "The event session has already been stopped.", start ? 25705 : 25704);
            // The session address is the event session id as eight big-endian bytes, so on a
            // little-endian machine id 65536 becomes 00 00 00 00 00 01 00 00. SQL Server reports a
            // memory address here instead.
            var address = BitConverter.GetBytes(Convert.ToInt64(id));
            Array.Reverse(address);
            if (!start)
            {
                Sql("DELETE FROM " + Sys("master", "dm_xe_session_targets") + " WHERE event_session_address = @p0", address);
                Sql("DELETE FROM " + Sys("master", "dm_xe_sessions") + " WHERE name = @p0", name);
                return;
            }
            Sql("INSERT INTO " + Sys("master", "dm_xe_sessions") + " VALUES (@p0, @p1, @p2, 0, 0)", address, name, Now());
            foreach (var target in Rows("SELECT target_id, name, package FROM " + Sys("master", "server_event_session_targets") + " WHERE event_session_id = @p0", id))
            {
                var fields = Rows("SELECT name, value FROM " + Sys("master", "server_event_session_fields") + " WHERE event_session_id = @p0 AND object_id = @p1", id, target[0])
                    .ToDictionary(r => (string)r[0], r => Convert.ToString(r[1]), StringComparer.OrdinalIgnoreCase);
                string data = null, targetName = (string)target[1];
                if ((targetName == "event_file" || targetName == "asynchronous_file_target") && fields.TryGetValue("filename", out var file))
                {
                    if (!Path.IsPathRooted(file)) file = Path.Combine(Path.GetDirectoryName(Convert.ToString(Property("ErrorLogFileName"))), file);
                    data = "<EventFileTarget truncated=\"0\"><Buffers logged=\"0\" dropped=\"0\" /><File name=\"" + SecurityElement.Escape(file) + "\" /></EventFileTarget>";
                }
                else if (targetName == "ring_buffer")
                    data = "<RingBufferTarget truncated=\"0\" processingTime=\"0\" totalEventsProcessed=\"0\" eventCount=\"0\" droppedCount=\"0\" memoryUsed=\"0\"></RingBufferTarget>";
                // target_data is fixed when the session starts and is never updated. A ring_buffer
                // target always shows zero events and an event_file target zero buffers. SQL
                // Server fills a running session's target_data with the events it captures.
                Sql("INSERT INTO " + Sys("master", "dm_xe_session_targets") + " VALUES (@p0, @p1, (SELECT guid FROM " + Sys("master", "dm_xe_packages") + " WHERE name = @p2), 0, 0, @p3)",
                    address, targetName, target[2], data);
            }
        }

        #endregion
    }
}

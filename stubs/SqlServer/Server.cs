// Stands in for a SQL Server instance, in process: one per data source name, holding the databases (each an
// SQLite file in the instance's temporary folder, shared by every connection to it) and seeded by the scripts
// that connection strings name.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed class Server
    {
        static readonly Dictionary<string, Server> servers = new Dictionary<string, Server>(StringComparer.OrdinalIgnoreCase);
        static readonly string Root = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Process.GetCurrentProcess().Id);

        public readonly string Name, Folder;
        readonly HashSet<string> seeded = new HashSet<string>(StringComparer.Ordinal);
        int sessions;

        static Server()
        {
            // A folder left by an earlier process of the same id (one that was killed) holds its databases: they go.
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { } };
        }

        Server(string name)
        {
            Name = name;
            Folder = Path.Combine(Root, servers.Count.ToString());
            Directory.CreateDirectory(Path.Combine(Folder, "Log"));
            using (var s = new Session(this, null, "sa"))
            {
                Catalog.Create(s, "master", true);
                s.Sql("INSERT INTO master.\"sys.databases\" VALUES ('master', 1, @p0, 150, @p1, 'MULTI_USER', 0, 0, 'ONLINE', 0)", Session.Now(), Session.Collation);
                s.Sql("INSERT INTO master.\"sys.master_files\" VALUES (1, 1, 0, 'ROWS', 'master', @p0)", MasterFile);
                s.Sql("INSERT INTO master.\"sys.server_principals\" VALUES ('sa', 1, x'01', 'S', 'SQL_LOGIN', 0, @p0, @p0, 'master', 'us_english', NULL), ('public', 2, x'02', 'R', 'SERVER_ROLE', 0, @p0, @p0, NULL, NULL, NULL), ('sysadmin', 3, x'03', 'R', 'SERVER_ROLE', 0, @p0, @p0, NULL, NULL, NULL)", Session.Now());
                Session.SeedSecurity(s);
                // These properties are fixed when the server object is built, so Version and
                // Property report this one build and edition whatever the host runs, unlike SQL
                // Server, which reports its installed build.
                var properties = new Dictionary<string, object> {
                    { "ProductVersion", "15.0.2000.5" }, { "ProductLevel", "RTM" }, { "Edition", "Developer Edition (64-bit)" }, { "EngineEdition", 3 },
                    { "ServerName", name }, { "MachineName", Environment.MachineName }, { "InstanceName", null }, { "Collation", Session.Collation },
                    { "ErrorLogFileName", Path.Combine(Folder, "Log", "ERRORLOG") }, { "IsIntegratedSecurityOnly", 0 }, { "IsSingleUser", 0 },
                    { "ProcessID", Process.GetCurrentProcess().Id }, { "IsFullTextInstalled", 0 }, { "IsHadrEnabled", 0 } };
                foreach (var p in properties)
                    s.Sql("INSERT INTO master.\"sys.server_properties\" VALUES (@p0, @p1)", p.Key, p.Value);
                foreach (var db in new[] { "tempdb", "model", "msdb" })
                    CreateDatabase(s, db);
            }
        }

        public string MasterFile => Path.Combine(Folder, "1.db");

        public static Server Get(string name)
        {
            lock (servers)
            {
                Server server;
                if (!servers.TryGetValue(name ?? "", out server))
                    servers.Add(name ?? "", server = new Server(name ?? ""));
                return server;
            }
        }

        /// <summary>Runs a seed script once per server.</summary>
        public void Seed(string path)
        {
            path = Path.GetFullPath(Path.IsPathRooted(path) || File.Exists(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            lock (seeded)
            {
                if (!seeded.Add(path)) return;
                using (var s = new Session(this, "master", "sa"))
                    s.Run(File.ReadAllText(path), new Dictionary<string, object>(), out _);
            }
        }

        public int NextSessionId() { lock (seeded) return 50 + ++sessions; }

        /// <summary>The databases and their files, as master's catalog lists them.</summary>
        public Dictionary<string, string> Databases(Session s) =>
            s.Rows("SELECT d.name, f.physical_name FROM master.\"sys.databases\" d JOIN master.\"sys.master_files\" f ON f.database_id = d.database_id")
                .ToDictionary(r => (string)r[0], r => (string)r[1], StringComparer.OrdinalIgnoreCase);

        public void CreateDatabase(Session s, string name)
        {
            if (Databases(s).ContainsKey(name))
                throw new SqlException("Database '" + name + "' already exists. Choose a different database name.", 1801);
            int id = Convert.ToInt32(s.Scalar("SELECT MAX(database_id) + 1 FROM master.\"sys.databases\""));
            string file = Path.Combine(Folder, id + ".db");
            s.Sql("INSERT INTO master.\"sys.databases\" VALUES (@p0, @p1, @p2, 150, @p3, 'MULTI_USER', 0, 0, 'ONLINE', 0)", name, id, Session.Now(), Session.Collation);
            s.Sql("INSERT INTO master.\"sys.master_files\" VALUES (@p0, 1, 0, 'ROWS', @p1, @p2)", id, name, file);
            s.Attach(name);
            Catalog.Create(s, name, false);
        }

        public void DropDatabase(Session s, string name)
        {
            string file;
            // Only master is refused here. SQL Server also refuses to drop tempdb, model and msdb,
            // and refuses a database that another connection is using. This stub checks neither
            // and only detaches the database from the calling session before it deletes the file.
            if (!Databases(s).TryGetValue(name, out file) || name.Equals("master", StringComparison.OrdinalIgnoreCase))
                throw new SqlException("Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", 3701);
            s.Detach(name);
            s.Sql("DELETE FROM master.\"sys.master_files\" WHERE database_id = (SELECT database_id FROM master.\"sys.databases\" WHERE name = @p0)", name);
            s.Sql("DELETE FROM master.\"sys.databases\" WHERE name = @p0", name);
            File.Delete(file);
        }
    }
}

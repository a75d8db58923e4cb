// Stands in for Devart.Data.SqlServer.SqlConnection (the maker's ADO.NET provider): a connection to the in-process
// SQL Server stand-in. Connection string keys: Data Source (or Server) names the server, Initial Catalog (or
// Database) the database, Seed Script the T-SQL script that seeds the server once, User ID the login.
using System;
using System.Data;
using System.Data.Common;
using SqlServerStandIn;

namespace Devart.Data.SqlServer
{
    /// <summary>
    /// Open builds a Session on the named in-process server, and the connection counts as open only
    /// once that session is stored. Close disposes the session. Every member that needs the server
    /// goes through Session, which throws while the connection is closed.
    /// </summary>
    public class SqlConnection : DbConnection
    {
        string connectionString = "";
        Session session;

        public SqlConnection()
        {
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (session != null) throw new InvalidOperationException("The ConnectionString property cannot be changed while the connection is open.");
                connectionString = value ?? "";
            }
        }

        public override string Database => session?.Database ?? Value("Initial Catalog", "Database") ?? "";

        public override string DataSource => Value("Data Source", "Server", "Address", "Addr", "Network Address") ?? "";

        public override string ServerVersion
        {
            get
            {
                var v = new Version(Convert.ToString(Session.Property("ProductVersion")));
                return v.Major.ToString("00") + "." + v.Minor.ToString("00") + "." + v.Build.ToString("0000");
            }
        }

        public override ConnectionState State => session == null ? ConnectionState.Closed : ConnectionState.Open;

        internal Session Session => session ?? throw new InvalidOperationException("The connection is closed.");

        /// <summary>
        /// Open looks up an in-process server by Data Source and may run a Seed Script key's script
        /// on it, neither of which the Devart provider does; no network connection is made.
        /// </summary>
        public override void Open()
        {
            if (session != null) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            var server = Server.Get(DataSource);
            string seed = Value("Seed Script"), database = Value("Initial Catalog", "Database");
            if (!string.IsNullOrEmpty(seed)) server.Seed(seed);
            var s = new Session(server, null, Value("User ID", "UID", "User") ?? Environment.UserName);
            try
            {
                if (!string.IsNullOrEmpty(database)) s.Use(database);
            }
            catch (SqlException)
            {
                s.Dispose();
                throw new SqlException("Cannot open database \"" + database + "\" requested by the login. The login failed.", 4060);
            }
            session = s;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (session == null) return;
            session.Dispose();
            session = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName) => Session.Use(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            Session.Run("BEGIN TRANSACTION", new System.Collections.Generic.Dictionary<string, object>(), out _);
            return new SqlTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand() => new SqlCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        string Value(params string[] keys)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            foreach (var key in keys)
                if (builder.TryGetValue(key, out var value)) return Convert.ToString(value);
            return null;
        }
    }
}

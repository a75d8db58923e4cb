// Stands in for Devart.Data.SqlServer.SqlTransaction: BEGIN / COMMIT / ROLLBACK TRANSACTION on the connection's
// session of the SQL Server stand-in.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Devart.Data.SqlServer
{
    /// <summary>
    /// Runs COMMIT or ROLLBACK TRANSACTION once on the connection's session; disposing it
    /// unfinished while the connection is open rolls back.
    /// </summary>
    public class SqlTransaction : DbTransaction
    {
        readonly SqlConnection connection;
        readonly IsolationLevel isolationLevel;
        bool done;

        internal SqlTransaction(SqlConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => isolationLevel;
        public override void Commit() => End("COMMIT TRANSACTION");
        public override void Rollback() => End("ROLLBACK TRANSACTION");

        void End(string statement)
        {
            if (done) throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            done = true;
            connection.Session.Run(statement, new Dictionary<string, object>(), out _);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !done && connection.State == ConnectionState.Open) Rollback();
            base.Dispose(disposing);
        }
    }
}

// Stands in for Devart.Data.SqlServer.SqlCommand: runs its T-SQL (or a stored procedure) on the connection's
// session of the SQL Server stand-in; parameters are the batch's variables, and OUTPUT and return values come back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using SqlServerStandIn;

namespace Devart.Data.SqlServer
{
    /// <summary>
    /// Run turns a stored-procedure call into an EXEC batch that binds each parameter to a variable
    /// of the same name, marking non-input ones OUTPUT. It then copies the session's variable
    /// values back into those parameters.
    /// </summary>
    public class SqlCommand : DbCommand
    {
        readonly SqlParameterCollection parameters = new SqlParameterCollection();

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Cancel and Prepare do nothing in this stub, whereas the Devart provider can stop a
        /// running command and prepare it on the server.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new SqlParameter();

        public override int ExecuteNonQuery()
        {
            Run(out int affected);
            return affected;
        }

        public override object ExecuteScalar()
        {
            var results = Run(out _);
            return results.Count > 0 && results[0].Rows.Count > 0 ? results[0].Rows[0][0] : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var results = Run(out int affected);
            return new SqlDataReader(results, affected, (behavior & CommandBehavior.CloseConnection) != 0 ? (SqlConnection)Connection : null);
        }

        static string Name(DbParameter p) => p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;

        List<Result> Run(out int affected)
        {
            var connection = Connection as SqlConnection ?? throw new InvalidOperationException("The Connection property has not been initialized.");
            var list = parameters.Cast<SqlParameter>().ToList();
            var args = list.ToDictionary(Name, p => p.Value is DBNull ? null : p.Value, StringComparer.OrdinalIgnoreCase);
            string text = CommandText;
            if (CommandType == CommandType.StoredProcedure)
            {
                var ret = list.FirstOrDefault(p => p.Direction == ParameterDirection.ReturnValue);
                text = "EXEC " + (ret != null ? Name(ret) + " = " : "") + CommandText + " " + string.Join(", ", list.Where(p => p != ret)
                    .Select(p => Name(p) + " = " + Name(p) + (p.Direction == ParameterDirection.Input ? "" : " OUTPUT")));
            }
            var results = connection.Session.Run(text, args, out affected);
            foreach (var p in list.Where(p => p.Direction != ParameterDirection.Input))
                p.Value = args[Name(p)] ?? DBNull.Value;
            return results;
        }
    }
}

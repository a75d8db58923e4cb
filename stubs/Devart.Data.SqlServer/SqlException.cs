// Stands in for Devart.Data.SqlServer.SqlException: an error that the SQL Server stand-in raises, with SQL Server's
// error number and message.
using System;
using System.Data.Common;

namespace Devart.Data.SqlServer
{
    public sealed class SqlException : DbException
    {
        internal readonly int Number;
        internal int Severity = 16, State = 1;

        internal SqlException(string message, int number, Exception inner = null)
            : base(message, inner)
        {
            Number = number;
        }
    }
}

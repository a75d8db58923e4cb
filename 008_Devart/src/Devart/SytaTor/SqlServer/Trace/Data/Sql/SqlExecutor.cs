using System;
using System.Data;
using Devart.Data.SqlServer;

namespace Devart.SytaTor.SqlServer.Trace.Data.Sql
{
  /// <summary>
  /// Runs a query on a connection and hands its reader to a callback.
  /// </summary>
  internal static class SqlExecutor
  {
    /// <summary>
    /// The parameters are name and value pairs, e.g. "@name", "x". The reader is closed when the
    /// callback returns; the connection is opened first if it is closed, and left open.
    /// </summary>
    public static void ExecuteReader(SqlConnection connection, string query, Action<IDataReader> read, params object[] parameters)
    {
      Guard.ArgumentNotNull(connection, "connection");
      if (connection.State != ConnectionState.Open)
        connection.Open();
      using (IDbCommand command = connection.CreateCommand())
      {
        command.CommandText = query;
        for (int i = 0; i + 1 < parameters.Length; i += 2)
        {
          IDbDataParameter parameter = command.CreateParameter();
          parameter.ParameterName = (string)parameters[i];
          parameter.Value = parameters[i + 1] ?? DBNull.Value;
          command.Parameters.Add(parameter);
        }
        using (IDataReader reader = command.ExecuteReader())
          read(reader);
      }
    }

    public static void ExecuteNonQuery(SqlConnection connection, string query, params object[] parameters)
    {
      ExecuteReader(connection, query, reader => { }, parameters);
    }
  }
}

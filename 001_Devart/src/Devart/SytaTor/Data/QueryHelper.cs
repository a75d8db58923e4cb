using System;
using System.Data;

namespace Devart.SytaTor
{
	/// <summary>
	/// Runs SQL text on a connection support or a command.
	/// </summary>
	public static class QueryHelper
	{
		/// <summary>Runs a query on the locked connection of the support and hands its reader to the action.</summary>
		public static void ExecuteReader(IDataConnectionSupport connectionSupport, string sql, Action<IDataReader> action)
		{
			IDbConnection connection = connectionSupport.LockIDbConnection();
			try
			{
				using (IDbCommand command = connection.CreateCommand())
				{
					command.CommandText = sql;
					using (IDataReader reader = command.ExecuteReader())
						action(reader);
				}
			}
			finally
			{
				connectionSupport.UnlockIDbConnection(connection, false);
			}
		}

		/// <summary>Runs a query with the command's connection and parameters; the caller closes the reader.</summary>
		public static IDataReader ExecuteReader(IDbCommandExtension command, string sql, IServerInformation serverInformation)
		{
			command.CommandText = sql;
			return command.ExecuteReader();
		}

		public static int ExecuteNonQuery(IDbCommandExtension command, string sql)
		{
			command.CommandText = sql;
			return command.ExecuteNonQuery();
		}
	}
}

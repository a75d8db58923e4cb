using System;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// How SytaTorUtils.CreateConnection makes a connection.
	/// </summary>
	[Flags]
	public enum ConnectionCreationOptions
	{
		None = 0,
		/// <summary>The connection is not saved among the user's connections.</summary>
		NoFavorite = 1,
		/// <summary>The connection is one of its own, not saved.</summary>
		ForceIsolate = 2
	}

	public static partial class SytaTorUtils
	{
		/// <summary>
		/// Makes a connection from a connection string; database and password, when given, replace the string's own.
		/// Unless the options say otherwise, the connection is saved among the user's connections.
		/// </summary>
		public static IDataConnection CreateConnection(Guid provider, Guid categoryId, string name, string database, string connectionString,
			string password, ConnectionCreationOptions options, bool open)
		{
			if (database != null || password != null)
			{
				var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
				if (database != null)
					builder["Initial Catalog"] = database;
				if (password != null)
					builder["Password"] = password;
				connectionString = builder.ConnectionString;
			}
			var connection = new DataConnection(provider, name, connectionString, categoryId);
			var service = ServiceManager.GetService<IDataConnectionService>() as DataConnectionService;
			if (options == ConnectionCreationOptions.None && service != null)
				service.Add(connection);
			if (open)
				connection.ConnectionSupport.Open();
			return connection;
		}

		/// <summary>The explorer's current connection, opened when open is true; null when there is none.</summary>
		public static IDataConnection GetCurrentConnection(bool open)
		{
			IExplorerService explorer = ServiceManager.GetService<IExplorerService>();
			IDataConnection connection = explorer == null ? null : explorer.CurrentConnection;
			if (open && connection != null)
				connection.ConnectionSupport.Open();
			return connection;
		}

		/// <summary>Lists the user's connections in the box; the one chosen stays chosen, else the explorer's current one (else the first) is chosen.</summary>
		public static void FillConnections(ComboBox box)
		{
			object selected = box.SelectedItem;
			box.Items.Clear();
			var connections = ServiceManager.GetService<IDataConnectionService>();
			if (connections != null)
				box.Items.AddRange(connections.Cast<object>().ToArray());
			if (selected == null)
				selected = GetCurrentConnection(false) ?? (connections != null && connections.Count > 0 ? connections[0] : null);
			box.SelectedItem = selected;
		}
	}
}

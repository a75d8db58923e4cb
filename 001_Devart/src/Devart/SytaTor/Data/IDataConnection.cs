using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A saved connection as the user names it.
	/// </summary>
	public interface IDataConnection
	{
		string Name { get; }
		Guid Provider { get; }
		Guid CategoryId { get; }
		/// <summary>The connection string without its password.</summary>
		string DisplayConnectionString { get; }
		IDataConnectionSupport ConnectionSupport { get; }
		event EventHandler CategoryChanged;
	}

	/// <summary>
	/// The user's saved connections.
	/// </summary>
	public interface IDataConnectionService : IEnumerable<IDataConnection>
	{
		int Count { get; }
		IDataConnection this[int index] { get; }
		event EventHandler<IDataConnection> ConnectionAdded;
		event EventHandler<ConnectionsCancelEventArgs> ConnectionRemoving;
		event EventHandler<IDataConnection> ConnectionRemoved;
		event EventHandler<ConnectionRenamedEventArgs> ConnectionRenamed;
		event EventHandler<ConnectionCancelEventArgs> ConnectionModifying;
		event EventHandler<IDataConnection> ConnectionModified;
	}

	/// <summary>
	/// The database explorer: the connection the user works with.
	/// </summary>
	public interface IExplorerService
	{
		IDataConnection CurrentConnection { get; set; }
		IToolWindow Window { get; }
		event EventHandler<IDataConnection> CurrentConnectionChanged;
	}

	public class ConnectionRenamedEventArgs : EventArgs
	{
		public ConnectionRenamedEventArgs(IDataConnection connection, string oldName)
		{
			Connection = connection;
			OldName = oldName;
		}

		public IDataConnection Connection { get; private set; }
		public string OldName { get; private set; }
	}

	/// <summary>
	/// Lets a handler cancel the change of a connection.
	/// </summary>
	public class ConnectionCancelEventArgs : CancelEventArgs
	{
		public ConnectionCancelEventArgs(IDataConnection connection)
		{
			Connection = connection;
		}

		public IDataConnection Connection { get; private set; }
	}

	/// <summary>
	/// Lets a handler cancel the removal of connections.
	/// </summary>
	public class ConnectionsCancelEventArgs : CancelEventArgs
	{
		public ConnectionsCancelEventArgs(IList<IDataConnection> connections)
		{
			Connections = connections;
		}

		public IList<IDataConnection> Connections { get; private set; }
	}
}

/*
 * Keeps the user's SQL Server connections in memory and mirrors every change into an XML file,
 * raising events around each change. DataConnectionService loads the list once, then rewrites the
 * whole file after each add, remove, rename, modify or change of the active connection. Cancelable
 * Removing and Modifying events run before a change, and the others run after the save.
 * ExplorerService shows the service's active connection as the current one and drops it when that
 * connection is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A connection of the user's, with its own connection support.
	/// </summary>
	internal sealed class DataConnection : IDataConnection
	{
		private Guid categoryId;

		public DataConnection(Guid provider, string name, string connectionString, Guid categoryId)
		{
			Provider = provider;
			Name = name;
			this.categoryId = categoryId;
			// The connection string lives only in the support object, so Modify and Save go
			// through ConnectionSupport to change or read it.
			ConnectionSupport = new DataConnectionSupport(this, provider) { ConnectionString = connectionString };
		}

		public string Name { get; internal set; }
		public Guid Provider { get; private set; }
		public IDataConnectionSupport ConnectionSupport { get; private set; }

		public event EventHandler CategoryChanged;

		public Guid CategoryId
		{
			get { return categoryId; }
			internal set
			{
				// Setting the same category again raises no CategoryChanged event.
				if (categoryId == value)
					return;
				categoryId = value;
				CategoryChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public string DisplayConnectionString
		{
			get
			{
				// Keys are matched without regard to case, so both spellings are dropped whatever
				// their casing, and removing an absent key does nothing; the other settings are
				// kept.
				var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionSupport.ConnectionString };
				builder.Remove("Password");
				builder.Remove("PWD");
				return builder.ConnectionString;
			}
		}
	}

	/// <summary>
	/// The user's connections, kept in Connections.xml in the settings folder as
	/// &lt;Connection Name=".." ConnectionString=".." CategoryId=".." /&gt; elements; the root's
	/// ActiveConnection attribute names the explorer's current connection.
	/// </summary>
	internal sealed class DataConnectionService : IDataConnectionService
	{
		private const string ConnectionElement = "Connection";
		private readonly List<IDataConnection> connections = new List<IDataConnection>();
		private readonly string path = Path.Combine(ServiceManager.Shell.ConfigFolder, Devart.Shell.Constants.Connections + Devart.Shell.Constants.XmlFileExtension);

		public DataConnectionService()
		{
			// With no file the list stays empty and ActiveConnection stays null.
			if (!File.Exists(path))
				return;
			XElement root = XDocument.Load(path).Root;
			// Every element becomes a SQL connection; a missing Name or ConnectionString reads as
			// null, and a missing CategoryId reads as Guid.Empty.
			foreach (XElement element in root.Elements(ConnectionElement))
				connections.Add(new DataConnection(Devart.Shell.Constants.SqlProviderId, (string)element.Attribute("Name"),
					(string)element.Attribute("ConnectionString"), (Guid?)element.Attribute("CategoryId") ?? Guid.Empty));
			string active = (string)root.Attribute(Devart.Shell.Constants.LastActiveConnection);
			// The active connection is found by name, so with duplicate names the first one wins,
			// and an unknown name leaves it null.
			ActiveConnection = connections.FirstOrDefault(c => c.Name == active);
		}

		public int Count => connections.Count;
		public IDataConnection this[int index] => connections[index];

		/// <summary>The explorer's current connection, saved with the connections.</summary>
		internal IDataConnection ActiveConnection { get; set; }

		public event EventHandler<IDataConnection> ConnectionAdded;
		public event EventHandler<ConnectionsCancelEventArgs> ConnectionRemoving;
		public event EventHandler<IDataConnection> ConnectionRemoved;
		public event EventHandler<ConnectionRenamedEventArgs> ConnectionRenamed;
		public event EventHandler<ConnectionCancelEventArgs> ConnectionModifying;
		public event EventHandler<IDataConnection> ConnectionModified;

		public IEnumerator<IDataConnection> GetEnumerator() => connections.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public void Add(IDataConnection connection)
		{
			// No duplicate check is made; the file is saved before ConnectionAdded fires.
			connections.Add(connection);
			Save();
			ConnectionAdded?.Invoke(this, connection);
		}

		/// <summary>Removes the connections unless a ConnectionRemoving handler cancels.</summary>
		public bool Remove(params IDataConnection[] removed)
		{
			var e = new ConnectionsCancelEventArgs(removed);
			ConnectionRemoving?.Invoke(this, e);
			if (e.Cancel)
				return false;
			// Each connection is closed before it leaves the list; a connection that is not in the
			// list is still closed.
			foreach (IDataConnection connection in removed)
			{
				connection.ConnectionSupport.Close();
				connections.Remove(connection);
			}
			// The file is written once for the whole batch, and ConnectionRemoved fires for each
			// connection only after that.
			Save();
			foreach (IDataConnection connection in removed)
				ConnectionRemoved?.Invoke(this, connection);
			return true;
		}

		public void Rename(IDataConnection connection, string name)
		{
			string oldName = connection.Name;
			((DataConnection)connection).Name = name;
			Save();
			ConnectionRenamed?.Invoke(this, new ConnectionRenamedEventArgs(connection, oldName));
		}

		/// <summary>Gives the connection a new connection string and category unless a ConnectionModifying handler cancels.</summary>
		public bool Modify(IDataConnection connection, string connectionString, Guid categoryId)
		{
			var e = new ConnectionCancelEventArgs(connection);
			ConnectionModifying?.Invoke(this, e);
			if (e.Cancel)
				return false;
			// The connection is closed first because its string can't change while it is open.
			connection.ConnectionSupport.Close();
			connection.ConnectionSupport.ConnectionString = connectionString;
			((DataConnection)connection).CategoryId = categoryId;
			Save();
			ConnectionModified?.Invoke(this, connection);
			return true;
		}

		internal void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// The whole file is rewritten from the list; XElement skips null content, so an absent
			// active connection or an empty category leaves its attribute out.
			new XElement(Devart.Shell.Constants.Connections,
				ActiveConnection == null ? null : new XAttribute(Devart.Shell.Constants.LastActiveConnection, ActiveConnection.Name),
				connections.Select(c => new XElement(ConnectionElement,
					new XAttribute("Name", c.Name),
					new XAttribute("ConnectionString", c.ConnectionSupport.ConnectionString),
					c.CategoryId == Guid.Empty ? null : new XAttribute("CategoryId", c.CategoryId)))).Save(path);
		}
	}

	/// <summary>
	/// The explorer's current connection, one of the user's connections. The program has no
	/// explorer window.
	/// </summary>
	internal sealed class ExplorerService : IExplorerService
	{
		private readonly DataConnectionService connections;

		public ExplorerService(IDataConnectionService connections)
		{
			this.connections = (DataConnectionService)connections;
			this.connections.ConnectionRemoved += (sender, connection) =>
			{
				if (connection == CurrentConnection)
					CurrentConnection = null;
			};
		}

		public IToolWindow Window => null;

		public event EventHandler<IDataConnection> CurrentConnectionChanged;

		public IDataConnection CurrentConnection
		{
			get { return connections.ActiveConnection; }
			set
			{
				// Setting the same connection again neither saves nor raises
				// CurrentConnectionChanged.
				if (value == connections.ActiveConnection)
					return;
				connections.ActiveConnection = value;
				connections.Save();
				CurrentConnectionChanged?.Invoke(this, value);
			}
		}
	}
}

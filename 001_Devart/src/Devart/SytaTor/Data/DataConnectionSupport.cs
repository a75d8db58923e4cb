/*
 * Wraps one SqlConnection that every job of a user connection shares, along with its server
 * information, its scripts and its login checks. All use of the connection is serialized on a
 * monitor taken on the connection object. Open, Close and Ping hold that monitor briefly, while
 * LockIDbConnection and UnlockIDbConnection hold it across a caller's job and remember which
 * database to go back to. DbScript runs its text batch by batch on a locked or supplied
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Devart.Data.SqlServer;

namespace Devart.SytaTor
{
	/// <summary>
	/// Connection support over one provider connection to SQL Server.
	/// </summary>
	internal sealed partial class DataConnectionSupport : IDataConnectionSupport
	{
		private readonly DbConnectionExtension connection = new DbConnectionExtension();
		private readonly ServerInformation serverInformation = new ServerInformation();
		/// <summary>
		/// Holds one entry for each LockIDbConnection not yet unlocked, namely the database that
		/// was current at that lock; nested locks pop in reverse order.
		/// </summary>
		private readonly Stack<string> lockedDatabases = new Stack<string>();
		/// <summary>
		/// Written on the caller's thread and read on the worker thread of OpenAsync.
		/// </summary>
		private volatile bool busy, cancelled;

		public DataConnectionSupport()
			: this(null, Devart.Shell.Constants.SqlProviderId)
		{
		}

		internal DataConnectionSupport(IDataConnection dataConnection, Guid provider)
		{
			DataConnection = dataConnection;
			Provider = provider;
			// An opened connection is announced once its server information is read (in Open).
			connection.StateChange += (sender, e) =>
			{
				if (e.CurrentState != ConnectionState.Open)
					StateChange?.Invoke(this, e);
			};
		}

		public IDataConnection DataConnection { get; private set; }
		public Guid Provider { get; private set; }

		/// <summary>Can't change while the connection is open.</summary>
		public string ConnectionString
		{
			get { return connection.ConnectionString; }
			set { connection.ConnectionString = value; }
		}

		public string Database => connection.Database;
		public bool IsOpen => connection.State == ConnectionState.Open;
		public bool IsBusy => busy;
		public IServerInformation ServerInformation => serverInformation;
		public string ServerVersion => serverInformation.ServerVersion;

		public event AsyncCompletedEventHandler OpenAsyncCompleted;
		public event StateChangeEventHandler StateChange;

		public void Open()
		{
			lock (connection)
			{
				// Opening a connection that is already open returns without touching it or raising
				// StateChange.
				if (IsOpen)
					return;
				connection.Open();
				serverInformation.Read(connection);
				StateChange?.Invoke(this, new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
			}
		}

		/// <summary>Opens on a worker thread and raises OpenAsyncCompleted there.</summary>
		public void OpenAsync()
		{
			// busy goes true before the task is queued, so IsBusy reads true at once, and goes
			// false before OpenAsyncCompleted, so handlers see it idle; an exception from Open is
			// handed over in the event args instead of being thrown.
			busy = true;
			cancelled = false;
			Task.Run(() =>
			{
				Exception error = null;
				try
				{
					Open();
				}
				catch (Exception e)
				{
					error = e;
				}
				busy = false;
				OpenAsyncCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, cancelled, null));
			});
		}

		/// <summary>The open goes on, but its completion is reported as cancelled.</summary>
		public void OpenAsyncCancel()
		{
			cancelled = true;
		}

		public void Close()
		{
			lock (connection)
				connection.Close();
		}

		public void Ping()
		{
			lock (connection)
				using (IDbCommand command = connection.CreateCommand())
				{
					command.CommandText = "SELECT 1";
					command.ExecuteScalar();
				}
		}

		public void ChangeDatabase(IDbConnection dbConnection, string database)
		{
			dbConnection.ChangeDatabase(database);
		}

		public IDbCommandExtension CreateCommand(string sql)
		{
			// The command is bound to the shared connection, and no lock is taken here.
			return new DbCommandExtension { CommandText = sql, Connection = connection };
		}

		public IDbScript CreateScript(string text)
		{
			return new DbScript(this, text);
		}

		public IDbConnectionExtension CreateIDbConnection()
		{
			// Returns a separate connection, not opened here, that the caller owns.
			return new DbConnectionExtension { ConnectionString = ConnectionString };
		}

		/// <summary>Waits until no other job holds the connection; the same thread may lock again.</summary>
		public IDbConnectionExtension LockIDbConnection(string database = null)
		{
			// Monitor is reentrant, so a thread that already holds the lock may nest, and each
			// lock needs one unlock. Example: on master, Lock("A") pushes master and switches to
			// A, and Lock("B") pushes A; the first Unlock returns to A and the second to master.
			Monitor.Enter(connection);
			lockedDatabases.Push(connection.Database);
			if (database != null)
				connection.ChangeDatabase(database);
			return connection;
		}

		/// <summary>Frees the connection, back on the database it had when locked unless restoreDatabase is false.</summary>
		public void UnlockIDbConnection(IDbConnection dbConnection, bool restoreDatabase = true)
		{
			try
			{
				string database = lockedDatabases.Pop();
				// No switch is made when the connection has closed in the meantime; the pop and
				// the Exit happen anyway.
				if (restoreDatabase && IsOpen && connection.Database != database)
					connection.ChangeDatabase(database);
			}
			finally
			{
				Monitor.Exit(connection);
			}
		}

		/// <summary>Reads the names from sys.databases each time.</summary>
		public string[] GetDatabaseNames(bool refresh)
		{
			var names = new List<string>();
			// The names come back sorted by name.
			QueryHelper.ExecuteReader(this, "SELECT name FROM sys.databases ORDER BY name", reader =>
			{
				while (reader.Read())
					names.Add(reader.GetString(0));
			});
			return names.ToArray();
		}

		/// <summary>The name of the server.</summary>
		public override string ToString()
		{
			return connection.DataSource;
		}

		public bool IsFatalError(Exception exception)
		{
			// Decides by the connection's state alone: an error counts as fatal only when it has
			// left the connection closed.
			return !IsOpen;
		}

		public bool LoginEquivalentTo(string connectionString)
		{
			// Server and login are compared ignoring case, and a key missing from both strings
			// compares as equal, so two strings without User ID match on login when their Data
			// Source agrees.
			return Same(connectionString, "Data Source") && Same(connectionString, "User ID");
		}

		private bool Same(string connectionString, string key)
		{
			return string.Equals(Value(connectionString, key), Value(ConnectionString, key), StringComparison.OrdinalIgnoreCase);
		}

		private static string Value(string connectionString, string key)
		{
			object value;
			return new DbConnectionStringBuilder { ConnectionString = connectionString }.TryGetValue(key, out value) ? Convert.ToString(value) : null;
		}
	}

	/// <summary>
	/// The version of the server and what the server supports, read when the connection opens.
	/// </summary>
	internal sealed class ServerInformation : IServerInformation
	{
		/// <summary>Properties and object types by the first major version that has them: 8 (2000) to 11 (2012).</summary>
		private static readonly string[][] Supported =
		{
			new[] { "Table", "View", "Procedure", "Function", "Trigger", "Constraint", "Column", "Index", "Rule", "Default", "UserDataType",
				"User", "DatabaseRole", "ApplicationRole", "FullTextCatalog" },
			new[] { "SupportsSystemView", "SupportsServerPrivileges", "DefaultSchema", "SupportsIndexManager", "SupportsSourceControlLink",
				"Synonym", "Assembly", "ClrType", "XmlSchemaCollection", "MessageType", "Contract", "Queue", "Service", "Route",
				"RemoteServiceBinding", "EventNotification", "PartitionScheme", "PartitionFunction", "Schema", "AsymmetricKey",
				"Certificate", "SymmetricKey" },
			new[] { "SupportExtendedEvents", "UserTableType", "BrokerPriority", "FullTextStoplist" },
			new[] { "SupportsDefaultLanguage", "Sequence", "SearchPropertyList" }
		};

		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public string ServerVersion { get; private set; }
		public int ServerVersionNumber { get; private set; }

		public bool IsPropertySupported(string name)
		{
			// Dividing the packed number by 1000000 gives the major version, and rows are checked
			// from version 8 up to the server's. With major 10, only the rows for 8, 9 and 10
			// count, so Sequence, listed for 11, is unsupported. Before Read the number is 0 and
			// nothing is supported.
			int major = ServerVersionNumber / 1000000;
			for (int i = 0; i < Supported.Length && 8 + i <= major; i++)
				if (Array.IndexOf(Supported[i], name) >= 0)
					return true;
			return false;
		}

		/// <summary>"IsSqlAzure" (bool) and "DefaultSchema" (string); null for others.</summary>
		public object GetProperty(string name)
		{
			object value;
			return properties.TryGetValue(name, out value) ? value : null;
		}

		public void SetProperty(string name, object value)
		{
			properties[name] = value;
		}

		internal void Read(SqlConnection connection)
		{
			ServerVersion = connection.ServerVersion;
			var version = new Version(ServerVersion);
			// Example: "10.50.1600" gives 10*1000000 + 50*10000 + 1600 = 10501600; the packing
			// holds while minor stays under 100 and build under 10000.
			ServerVersionNumber = version.Major * 1000000 + version.Minor * 10000 + version.Build;
			using (IDbCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT CONVERT(int, SERVERPROPERTY('EngineEdition')), SCHEMA_NAME()";
				using (IDataReader reader = command.ExecuteReader())
				{
					reader.Read();
					// An EngineEdition of 5 is stored as IsSqlAzure true; SCHEMA_NAME() with no
					// argument gives the caller's default schema.
					properties["IsSqlAzure"] = reader.GetInt32(0) == 5;
					properties["DefaultSchema"] = reader.GetString(1);
				}
			}
		}
	}

	internal sealed class DbConnectionExtension : SqlConnection, IDbConnectionExtension
	{
	}

	internal sealed class DbCommandExtension : SqlCommand, IDbCommandExtension
	{
	}

	/// <summary>
	/// A script split at its GO lines, each batch run as one command.
	/// </summary>
	internal sealed class DbScript : IDbScript
	{
		/// <summary>
		/// Matches a line holding only GO in any case, with spaces around it; Multiline makes ^ and
		/// $ match at line boundaries.
		/// </summary>
		private static readonly Regex Go = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
		private readonly IDataConnectionSupport connectionSupport;
		private string text;

		public DbScript(IDataConnectionSupport connectionSupport, string text)
		{
			this.connectionSupport = connectionSupport;
			this.text = text ?? string.Empty;
		}

		public IDbConnection Connection { get; set; }

		public event ScriptErrorEventHandler Error;
		public event EventHandler<ScriptProgressEventArgs> Progress;

		public void Open(TextReader reader)
		{
			text = reader.ReadToEnd();
		}

		public void Execute()
		{
			// A supplied Connection is used as it is and never locked; otherwise the shared
			// connection is locked for the whole script.
			IDbConnection connection = Connection ?? connectionSupport.LockIDbConnection();
			try
			{
				int start = 0;
				foreach (Match go in Go.Matches(text))
				{
					// Example: for "A\nGO\nB" the match is GO at index 2, so batch "A\n" runs,
					// start becomes 4 and progress reports 4; then "\nB" runs and progress reports
					// 6.
					Run(connection, text.Substring(start, go.Index - start));
					start = go.Index + go.Length;
					Progress?.Invoke(this, new ScriptProgressEventArgs(start));
				}
				Run(connection, text.Substring(start));
				Progress?.Invoke(this, new ScriptProgressEventArgs(text.Length));
			}
			finally
			{
				if (Connection == null)
					connectionSupport.UnlockIDbConnection(connection, false);
			}
		}

		private void Run(IDbConnection connection, string batch)
		{
			if (batch.Trim().Length == 0)
				return;
			try
			{
				using (IDbCommand command = connection.CreateCommand())
				{
					command.CommandText = batch;
					command.ExecuteNonQuery();
				}
			}
			catch (DbException e)
			{
				// Only database errors raise Error, with the failing batch; the rethrow stops
				// Execute, so later batches never run, and Execute's finally still unlocks.
				Error?.Invoke(this, new ScriptErrorEventArgs(e, batch));
				throw;
			}
		}
	}
}

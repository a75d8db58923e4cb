using System;
using System.ComponentModel;
using System.Data;
using System.IO;

namespace Devart.SytaTor
{
	/// <summary>
	/// The working side of a connection: one server connection that is opened, locked for a job's
	/// commands and scripts, and closed.
	/// </summary>
	public partial interface IDataConnectionSupport
	{
		/// <summary>The saved connection this belongs to; null for one made on its own.</summary>
		IDataConnection DataConnection { get; }
		Guid Provider { get; }
		string ConnectionString { get; set; }
		/// <summary>The current database of the connection.</summary>
		string Database { get; }
		bool IsOpen { get; }
		/// <summary>True while OpenAsync runs.</summary>
		bool IsBusy { get; }
		IServerInformation ServerInformation { get; }
		string ServerVersion { get; }
		/// <summary>Opens the connection unless it is open.</summary>
		void Open();
		void OpenAsync();
		void OpenAsyncCancel();
		void Close();
		void Ping();
		void ChangeDatabase(IDbConnection connection, string database);
		IDbCommandExtension CreateCommand(string sql);
		IDbScript CreateScript(string text);
		/// <summary>A new connection of its own to the same server, not opened.</summary>
		IDbConnectionExtension CreateIDbConnection();
		/// <summary>Gives the connection to one job at a time until UnlockIDbConnection.</summary>
		IDbConnectionExtension LockIDbConnection(string database = null);
		void UnlockIDbConnection(IDbConnection connection, bool restoreDatabase = true);
		string[] GetDatabaseNames(bool refresh);
		/// <summary>True when the error has cost the connection.</summary>
		bool IsFatalError(Exception exception);
		/// <summary>True when the connection string names the same server and login.</summary>
		bool LoginEquivalentTo(string connectionString);
		event AsyncCompletedEventHandler OpenAsyncCompleted;
		event StateChangeEventHandler StateChange;
	}

	/// <summary>
	/// What the server is and supports.
	/// </summary>
	public interface IServerInformation : Devart.Shell.IPropertyProvider
	{
		string ServerVersion { get; }
		/// <summary>The version as one number: 9.00.3027 is 9003027.</summary>
		int ServerVersionNumber { get; }
	}

	public interface IDbConnectionExtension : IDbConnection
	{
	}

	public interface IDbCommandExtension : IDbCommand
	{
	}

	/// <summary>
	/// A T-SQL script run batch by batch (batches end at GO lines).
	/// </summary>
	public interface IDbScript
	{
		/// <summary>The connection to run on; when null, the script locks its connection support's.</summary>
		IDbConnection Connection { get; set; }
		void Open(TextReader reader);
		/// <summary>Runs the batches; a batch that fails raises Error and ends the run with its exception.</summary>
		void Execute();
		event ScriptErrorEventHandler Error;
		event EventHandler<ScriptProgressEventArgs> Progress;
	}

	public delegate void ScriptErrorEventHandler(object sender, ScriptErrorEventArgs e);

	public class ScriptErrorEventArgs : EventArgs
	{
		public ScriptErrorEventArgs(Exception exception, string text)
		{
			Exception = exception;
			Text = text;
		}

		public Exception Exception { get; private set; }
		/// <summary>The batch that failed.</summary>
		public string Text { get; private set; }
	}

	public class ScriptProgressEventArgs : EventArgs
	{
		public ScriptProgressEventArgs(long offset)
		{
			Offset = offset;
		}

		/// <summary>How many characters of the script have run.</summary>
		public long Offset { get; private set; }
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Data.SqlServer;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SqlServer.Trace;
using Devart.SytaTor.SqlServer.Trace.Data.Sql;
using Enums;
using ExtendedEventsCatalog;
using RollingFileLogging;
using XEventTargets;

namespace Devart.SytaTor
{
	/// <summary>
	/// An event session of the server: the events (with their predicates) and the actions a trace
	/// collects. Connect creates it on the server with a file target and starts it; ReadEvents
	/// returns what the server has written since the last read; Dispose drops it.
	/// </summary>
	internal class TraceSession : IDisposable
	{
		private readonly List<EventKey> events;
		private readonly List<ActionDefinition> actions;
		private SqlConnection connection;
		private EventTarget target;
		private XEventTargetReader targetReader;
		private long loggedCount;
		private string lastFile;
		private long? lastOffset;

		public TraceSession(IEnumerable<EventKey> events, IEnumerable<ActionDefinition> actions)
		{
			Guard.ArgumentNotNull(events, "events");
			Guard.ArgumentNotNull(actions, "actions");
			this.events = events.ToList();
			this.actions = actions.ToList();
		}

		public IEnumerable<EventKey> Events
		{
			get { return events; }
		}

		public IEnumerable<ActionDefinition> Actions
		{
			get { return actions; }
		}

		/// <summary>
		/// The name of the session on the server; null until Connect.
		/// </summary>
		public string Name { get; private set; }

		public bool IsRunning { get; private set; }

		/// <summary>
		/// The connection of the session's server; for a session read from a document, the one the
		/// document names.
		/// </summary>
		public SqlConnection GetConnection()
		{
			return connection;
		}

		public void SetConnection(SqlConnection value)
		{
			connection = value;
		}

		/// <summary>
		/// Creates the session on the server, writing to a file in the server's log folder that
		/// rolls over as the options say, and starts it.
		/// </summary>
		public void Connect(string connectionString, RollingFileOptions options)
		{
			Guard.ArgumentNotNull(options, "options");
			if (!events.Any())
				throw new InvalidOperationException("The session has no events.");
			connection = new SqlConnection(connectionString);
			connection.Open();
			target = ExtendedEventsRepository.GetTargets(connection).FirstOrDefault();
			if (target == null)
				throw new XEventException("The server has no file target for extended events.");
			Name = "SytaTor_ProfileServerEvents_" + Guid.NewGuid().ToString("N");
			string file = Path.Combine(ExtendedEventsRepository.GetErrorLogPath(connection), Name + ".xel");
			SqlExecutor.ExecuteNonQuery(connection, GetCreateScript(file, options));
			Start();
		}

		/// <summary>
		/// CREATE EVENT SESSION with an ADD EVENT clause per event, each collecting every action and
		/// filtered by the event's predicate, and the file target.
		/// </summary>
		internal string GetCreateScript(string file, RollingFileOptions options)
		{
			var sql = new StringBuilder();
			sql.Append("CREATE EVENT SESSION ").Append(ComparisonService.Quote(Name)).Append(" ON SERVER");
			for (int i = 0; i < events.Count; i++)
			{
				EventKey e = events[i];
				sql.Append(i == 0 ? "" : ",").AppendLine().Append("ADD EVENT ").Append(ComparisonService.Quote(e.GetPackage().Name)).Append('.').Append(ComparisonService.Quote(e.Name));
				var clauses = new List<string>();
				if (actions.Count > 0)
					clauses.Add("ACTION (" + string.Join(", ", actions.Select(a => ComparisonService.Quote(a.GetPackageName()) + "." + ComparisonService.Quote(a.Name))) + ")");
				if (e.GetPredicates() != null && e.GetPredicates().Count > 0)
					clauses.Add("WHERE (" + e.GetPredicates() + ")");
				if (clauses.Count > 0)
					sql.Append(" (").Append(string.Join(" ", clauses)).Append(')');
			}
			sql.Append(',').AppendLine().Append("ADD TARGET ").Append(ComparisonService.Quote(target.PackageName)).Append('.').Append(ComparisonService.Quote(target.Name))
				.Append(" (SET filename = N'").Append(file.Replace("'", "''")).Append("', max_file_size = (").Append(options.MaxFileSize).Append(')');
			if (options.RolloverFileEnabled)
				sql.Append(", max_rollover_files = (").Append(options.MaxRolloverFiles).Append(')');
			sql.Append(')').AppendLine().Append("WITH (MAX_DISPATCH_LATENCY = 1 SECONDS, STARTUP_STATE = OFF)");
			return sql.ToString();
		}

		public void Start()
		{
			SqlExecutor.ExecuteNonQuery(connection, "ALTER EVENT SESSION " + ComparisonService.Quote(Name) + " ON SERVER STATE = START");
			string address = null;
			SqlExecutor.ExecuteReader(connection, "SELECT address FROM sys.dm_xe_sessions WHERE name = @name", reader =>
			{
				if (reader.Read())
					address = "0x" + BitConverter.ToString((byte[])reader.GetValue(0)).Replace("-", "");
			}, "@name", Name);
			targetReader = new XEventTargetReader(connection, target, address);
			loggedCount = 0;
			IsRunning = true;
		}

		public void Stop()
		{
			if (!IsRunning)
				return;
			IsRunning = false;
			SqlExecutor.ExecuteNonQuery(connection, "ALTER EVENT SESSION " + ComparisonService.Quote(Name) + " ON SERVER STATE = STOP");
		}

		/// <summary>
		/// The XML of each event the server has written to the target since the last read, in order;
		/// the file is read only when the target reports new writes.
		/// </summary>
		public IList<string> ReadEvents()
		{
			var result = new List<string>();
			string fileName;
			if (!IsRunning || !targetReader.Read() || targetReader.GetLoggedWriteCount() == loggedCount || !targetReader.TryGetFileName(out fileName))
				return result;
			loggedCount = targetReader.GetLoggedWriteCount();
			string pattern = Path.Combine(Path.GetDirectoryName(fileName), Name + "*.xel");
			SqlExecutor.ExecuteReader(connection, "SELECT event_data, file_name, file_offset FROM sys.fn_xe_file_target_read_file(@path, NULL, @file, @offset)", reader =>
			{
				while (reader.Read())
				{
					result.Add(reader.GetString(0));
					lastFile = reader.GetString(1);
					lastOffset = reader.GetInt64(2);
				}
			}, "@path", pattern, "@file", lastFile, "@offset", lastOffset);
			return result;
		}

		/// <summary>
		/// Stops and drops the session on the server and closes its connection.
		/// </summary>
		public void Dispose()
		{
			if (connection == null)
				return;
			try
			{
				if (Name != null)
				{
					Stop();
					SqlExecutor.ExecuteNonQuery(connection, "DROP EVENT SESSION " + ComparisonService.Quote(Name) + " ON SERVER");
				}
			}
			finally
			{
				connection.Close();
				connection = null;
			}
		}

	}
}

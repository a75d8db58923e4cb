using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Devart.SytaTor.IndexManager.Target;

namespace Devart.SytaTor.IndexManager
{
	enum TaskType
	{
		Refresh,
		UpdateDatabase,
		GetScript,
		ExportToCsv
	}

	enum TaskState
	{
		Started,
		Completed,
		Failed
	}

	/// <summary>
	/// A report of a task, or of one index of it (IndexItem), to the progress listener.
	/// </summary>
	class TaskInfo
	{
		public TaskType TaskType { get; set; }
		public TaskState TaskState { get; set; }
		public IndexItem IndexItem { get; set; }
		public Exception Error { get; set; }
	}

	interface IProgressListener
	{
		void OnTaskProgress(TaskInfo taskInfo);
	}

	/// <summary>
	/// One operation of the index manager on its model.
	/// </summary>
	abstract class IndexManagerBaseTask
	{
		protected IndexManagerBaseTask(IndexManagerProperties properties)
		{
			this.Properties = properties;
		}

		protected IndexManagerProperties Properties { get; private set; }

		public void Execute(CancellationToken cancellationToken)
		{
			this.ExecuteInternal(cancellationToken);
		}

		protected abstract void ExecuteInternal(CancellationToken cancellationToken);

		protected void OnProgress(TaskInfo taskInfo)
		{
			if (this.Properties.ProgressListener != null)
			{
				this.Properties.ProgressListener.OnTaskProgress(taskInfo);
			}
		}
	}

	/// <summary>
	/// Reads every index partition of the database (or of the parent object): its fragmentation
	/// from sys.dm_db_index_physical_stats, its pages and rows from sys.dm_db_partition_stats, and
	/// whether it can be rebuilt online; then the model sorts them by the options.
	/// </summary>
	class IndexManagerRefreshTask : IndexManagerBaseTask
	{
		/// <summary>
		/// Online rebuilds are an Enterprise (engine edition 3) feature and can't hold text, ntext
		/// or image columns (any column of the table, for a clustered index).
		/// </summary>
		internal const string IndexesSql = @"SELECT s.name, o.name, i.name, i.type_desc, o.type_desc,
  ps.avg_fragmentation_in_percent, st.used_page_count, ps.partition_number, st.row_count,
  (SELECT COUNT(*) FROM sys.dm_db_partition_stats p WHERE p.object_id = i.object_id AND p.index_id = i.index_id) AS partition_count,
  CASE WHEN CONVERT(int, SERVERPROPERTY('EngineEdition')) = 3 AND NOT EXISTS (
    SELECT 1 FROM sys.columns c JOIN sys.types t ON t.user_type_id = c.user_type_id
    WHERE c.object_id = i.object_id AND t.name IN (N'text', N'ntext', N'image')
      AND (i.index_id = 1 OR c.column_id IN (SELECT ic.column_id FROM sys.index_columns ic WHERE ic.object_id = i.object_id AND ic.index_id = i.index_id)))
  THEN 1 ELSE 0 END AS allow_online
FROM sys.dm_db_index_physical_stats(DB_ID(), OBJECT_ID(@parent), NULL, NULL, 'LIMITED') ps
  JOIN sys.indexes i ON i.object_id = ps.object_id AND i.index_id = ps.index_id
  JOIN sys.objects o ON o.object_id = i.object_id
  JOIN sys.schemas s ON s.schema_id = o.schema_id
  JOIN sys.dm_db_partition_stats st ON st.object_id = ps.object_id AND st.index_id = ps.index_id AND st.partition_number = ps.partition_number
WHERE ps.alloc_unit_type_desc = N'IN_ROW_DATA' AND i.index_id > 0 AND i.is_disabled = 0 AND i.is_hypothetical = 0 AND o.is_ms_shipped = 0
ORDER BY s.name, o.name, i.name, ps.partition_number";

		public IndexManagerRefreshTask(IndexManagerProperties properties)
			: base(properties)
		{
		}

		public string DatabaseName { get; set; }
		public string ParentObjectName { get; set; }

		protected override void ExecuteInternal(CancellationToken cancellationToken)
		{
			IDataConnectionSupport connection = this.Properties.Model.Link.Connection;
			connection.Open();
			var items = new List<IndexItem>();
			IDbCommandExtension dbCommand = connection.CreateCommand(string.Empty);
			dbCommand.Connection = connection.LockIDbConnection(this.DatabaseName);
			try
			{
				IDbDataParameter parent = dbCommand.CreateParameter();
				parent.ParameterName = "@parent";
				parent.Value = string.IsNullOrEmpty(this.ParentObjectName) ? (object)DBNull.Value : this.ParentObjectName;
				dbCommand.Parameters.Add(parent);
				using (IDataReader reader = QueryHelper.ExecuteReader(dbCommand, IndexesSql, connection.ServerInformation))
				{
					while (reader.Read())
					{
						cancellationToken.ThrowIfCancellationRequested();
						items.Add(new IndexItem
						{
							SchemaName = reader.GetString(0),
							ParentName = reader.GetString(1),
							Name = reader.GetString(2),
							Description = reader.GetString(3),
							ParentType = reader.GetString(4),
							Fragmentation = Convert.ToDouble(reader.GetValue(5), CultureInfo.InvariantCulture),
							PageCount = Convert.ToInt64(reader.GetValue(6), CultureInfo.InvariantCulture),
							PartitionNumber = Convert.ToInt32(reader.GetValue(7), CultureInfo.InvariantCulture),
							RowCount = Convert.ToInt64(reader.GetValue(8), CultureInfo.InvariantCulture),
							IsPartitioned = Convert.ToInt32(reader.GetValue(9), CultureInfo.InvariantCulture) > 1,
							AllowOnlineRebuild = Convert.ToInt32(reader.GetValue(10), CultureInfo.InvariantCulture) == 1
						});
					}
				}
			}
			finally
			{
				connection.UnlockIDbConnection(dbCommand.Connection);
			}
			this.Properties.Model.SetItems(items);
		}
	}

	/// <summary>
	/// The fix script of the indexes, one batch each.
	/// </summary>
	class IndexManagerGetScriptTask : IndexManagerBaseTask
	{
		private readonly IList<IndexItem> indexItems;

		public IndexManagerGetScriptTask(IndexManagerProperties properties, IList<IndexItem> indexItems)
			: base(properties)
		{
			this.indexItems = indexItems;
		}

		public string Script { get; private set; }

		protected override void ExecuteInternal(CancellationToken cancellationToken)
		{
			var script = new StringBuilder();
			var nameConverter = this.Properties.Container.Resolve<ISchemaObjectNameConverter>();
			foreach (IndexItem item in this.indexItems)
			{
				cancellationToken.ThrowIfCancellationRequested();
				script.AppendLine(SqlIndexScriptGenerator.Generate(item, this.Properties.Model.Link.Connection.ServerInformation,
					nameConverter, this.Properties.Model.Options, true, true));
			}
			this.Script = script.ToString();
		}
	}

	/// <summary>
	/// Writes the table to a CSV file: a header of the column names, then a line a row, values in
	/// the current culture separated by its list separator, quoted where they hold it.
	/// </summary>
	class IndexManagerExportToCsvTask : IndexManagerBaseTask
	{
		private readonly string fileName;
		private readonly DataTable table;

		public IndexManagerExportToCsvTask(IndexManagerProperties properties, string fileName, DataTable table)
			: base(properties)
		{
			this.fileName = fileName;
			this.table = table;
		}

		protected override void ExecuteInternal(CancellationToken cancellationToken)
		{
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			using (var writer = new StreamWriter(this.fileName, false, Encoding.UTF8))
			{
				writer.WriteLine(string.Join(separator, this.table.Columns.Cast<DataColumn>().Select(column => Quote(column.ColumnName, separator))));
				foreach (DataRow row in this.table.Rows)
				{
					cancellationToken.ThrowIfCancellationRequested();
					writer.WriteLine(string.Join(separator, row.ItemArray.Select(value => Quote(Convert.ToString(value, CultureInfo.CurrentCulture), separator))));
				}
			}
		}

		static string Quote(string value, string separator)
		{
			return value.Contains(separator) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.SytaTor.IndexManager.Target
{
	/// <summary>
	/// The statement that fixes an index: ALTER INDEX … REORGANIZE, or … REBUILD with the options'
	/// SORT_IN_TEMPDB and (where the index allows it) ONLINE.
	/// </summary>
	static class SqlIndexScriptGenerator
	{
		/// <summary>SQL Server 2014 (12.x) rebuilds a single partition online; earlier ones only whole indexes.</summary>
		const int OnlinePartitionRebuildVersion = 12000000;

		/// <param name="addBatchSeparator">Ends the statement with a GO line, for a script.</param>
		/// <param name="byPartition">Fixes only the item's partition of a partitioned index.</param>
		public static string Generate(IndexItem item, IServerInformation serverInfo, ISchemaObjectNameConverter nameConverter,
			IndexManagerOptions options, bool addBatchSeparator, bool byPartition)
		{
			bool partition = byPartition && item.IsPartitioned;
			var sql = new StringBuilder("ALTER INDEX ")
				.Append(nameConverter.Validate(item.Name, ValidateOptions.ObjectName))
				.Append(" ON ")
				.Append(nameConverter.Build(nameConverter.Validate(item.SchemaName, ValidateOptions.ObjectName), nameConverter.Validate(item.ParentName, ValidateOptions.ObjectName)));
			switch (item.ActionType)
			{
				case IndexActionType.Reorganize:
					sql.Append(" REORGANIZE");
					if (partition)
					{
						sql.Append(" PARTITION = ").Append(item.PartitionNumber);
					}
					break;
				case IndexActionType.Rebuild:
					sql.Append(" REBUILD");
					if (partition)
					{
						sql.Append(" PARTITION = ").Append(item.PartitionNumber);
					}
					var with = new List<string>();
					if (options.SortInTempdb)
					{
						with.Add("SORT_IN_TEMPDB = ON");
					}
					if (options.Online && item.AllowOnlineRebuild && (!partition || serverInfo.ServerVersionNumber >= OnlinePartitionRebuildVersion))
					{
						with.Add("ONLINE = ON");
					}
					if (with.Count > 0)
					{
						sql.Append(" WITH (").Append(string.Join(", ", with)).Append(")");
					}
					break;
				default:
					throw new ArgumentException(string.Format("An index that needs no action ({0}) has no fix.", item.Name), "item");
			}
			sql.Append(";");
			if (addBatchSeparator)
			{
				sql.AppendLine().Append("GO");
			}
			return sql.ToString();
		}
	}
}

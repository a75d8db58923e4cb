/*
 * Plain data record for one index, or one index partition. It holds the names, size and
 * fragmentation figures and the action chosen for it.
 */
namespace Devart.SytaTor.IndexManager
{
	class IndexItem
	{
		public string SchemaName { get; set; }
		public string ParentName { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ParentType { get; set; }
		public double Fragmentation { get; set; }
		public long PageCount { get; set; }
		/// <summary>
		/// Converts pages to megabytes by multiplying by 8 and dividing by 1024. For example, 1280
		/// pages gives 1280 * 8 / 1024 = 10.
		/// </summary>
		public double SizeMb { get { return ((double)PageCount) * 8 / 1024; } }
		public int PartitionNumber { get; set; }
		public long RowCount { get; set; }
		public bool IsPartitioned { get; set; }
		public bool AllowOnlineRebuild { get; set; }
		public IndexActionType ActionType { get; set; }
	}
}

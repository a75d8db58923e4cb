/*
 * Provides the index manager's texts as static properties, each fetching on every read the
 * resource entry named like the property, in the current UI culture; a missing entry gives null.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the index manager, read from the SqlIndexManagerSR resources.
	/// </summary>
	internal static class SqlIndexManagerSR
	{
		/// <summary>
		/// The base name must match the embedded resource's name; if no resource set can be found
		/// at all, GetString throws MissingManifestResourceException instead of returning null.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlIndexManagerSR", typeof(SqlIndexManagerSR).Assembly);

		/// <summary>
		/// Each read calls GetString again, and caching of loaded resource sets is left to
		/// ResourceManager.
		/// </summary>
		internal static string ManageIndexFragmentationCommandText { get { return ResourceManager.GetString("ManageIndexFragmentationCommandText"); } }
		internal static string ManageIndexFragmentationCommandDescription { get { return ResourceManager.GetString("ManageIndexFragmentationCommandDescription"); } }
		internal static string ColumnFixType { get { return ResourceManager.GetString("ColumnFixType"); } }
		internal static string ColumnIndexName { get { return ResourceManager.GetString("ColumnIndexName"); } }
		internal static string ColumnOwnerObjectName { get { return ResourceManager.GetString("ColumnOwnerObjectName"); } }
		internal static string ColumnIndexType { get { return ResourceManager.GetString("ColumnIndexType"); } }
		internal static string ColumnIndexSizePages { get { return ResourceManager.GetString("ColumnIndexSizePages"); } }
		internal static string ColumnIndexSizeMb { get { return ResourceManager.GetString("ColumnIndexSizeMb"); } }
		internal static string ColumnPartitionNumber { get { return ResourceManager.GetString("ColumnPartitionNumber"); } }
		internal static string ColumnRowsInPartition { get { return ResourceManager.GetString("ColumnRowsInPartition"); } }
		internal static string ColumnFragmentation { get { return ResourceManager.GetString("ColumnFragmentation"); } }
		internal static string ColumnReasonToFix { get { return ResourceManager.GetString("ColumnReasonToFix"); } }
		internal static string ColumnResult { get { return ResourceManager.GetString("ColumnResult"); } }
		/// <summary>
		/// The key string repeats the property name exactly, as every key here does; changing one
		/// without the other breaks the lookup.
		/// </summary>
		internal static string ReasonFragmantation { get { return ResourceManager.GetString("ReasonFragmantation"); } }
		internal static string ReasonPagesCount { get { return ResourceManager.GetString("ReasonPagesCount"); } }
		internal static string IncludeIndexesToFix { get { return ResourceManager.GetString("IncludeIndexesToFix"); } }
		/// <summary>
		/// Keys may carry a control path joined by underscores; the lookup treats them as plain
		/// strings.
		/// </summary>
		internal static string IndexManagerView_cbDatabase_Properties_NullValuePrompt { get { return ResourceManager.GetString("IndexManagerView_cbDatabase_Properties_NullValuePrompt"); } }
		internal static string IndexManagerView_btStop_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btStop_ToolTip"); } }
		internal static string UnsupportedServer { get { return ResourceManager.GetString("UnsupportedServer"); } }
	}
}

/*
 * Maps each caption, tooltip and label of the index manager's view and of its options control and
 * form to a static property that fetches the string stored under that name in the
 * SqlIndexManagerRes resources. Every read is a fresh lookup on the shared ResourceManager under
 * the current UI culture, so nothing is cached in this class, and a missing key yields null.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the index manager's view and options, read from the SqlIndexManagerRes resources.
	/// </summary>
	internal static class SqlIndexManagerRes
	{
		/// <summary>
		/// Built on the class's first use; the base name has to equal the embedded resource's full
		/// name, namespace included, or every property below throws
		/// MissingManifestResourceException when read.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlIndexManagerRes", typeof(SqlIndexManagerRes).Assembly);

		/// <summary>
		/// Keys follow the pattern owner, control, property, as in IndexManagerView,
		/// chkIncludeAllAction and Properties_Caption. The whole string is one flat key, so
		/// renaming the control named in it changes nothing unless the literal is changed along
		/// with the resource entry.
		/// </summary>
		internal static string IndexManagerView_chkIncludeAllAction_Properties_Caption { get { return ResourceManager.GetString("IndexManagerView_chkIncludeAllAction_Properties_Caption"); } }
		internal static string IndexManagerView_btFix_Text { get { return ResourceManager.GetString("IndexManagerView_btFix_Text"); } }
		internal static string IndexManagerView_btFix_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btFix_ToolTip"); } }
		internal static string IndexManagerView_btExportToCsv_Text { get { return ResourceManager.GetString("IndexManagerView_btExportToCsv_Text"); } }
		internal static string IndexManagerView_btExportToCsv_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btExportToCsv_ToolTip"); } }
		/// <summary>
		/// btScriptChanges has only a tooltip key in this class, unlike btFix and btExportToCsv,
		/// which have both a text and a tooltip.
		/// </summary>
		internal static string IndexManagerView_btScriptChanges_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btScriptChanges_ToolTip"); } }
		internal static string IndexManagerView_lbNoActionRequired_Text { get { return ResourceManager.GetString("IndexManagerView_lbNoActionRequired_Text"); } }
		internal static string IndexManagerView_btOptions_Text { get { return ResourceManager.GetString("IndexManagerView_btOptions_Text"); } }
		internal static string IndexManagerView_btOptions_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btOptions_ToolTip"); } }
		internal static string IndexManagerView_btRefresh_Text { get { return ResourceManager.GetString("IndexManagerView_btRefresh_Text"); } }
		internal static string IndexManagerView_btRefresh_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btRefresh_ToolTip"); } }
		internal static string IndexManagerView_btCancelRefresh_ToolTip { get { return ResourceManager.GetString("IndexManagerView_btCancelRefresh_ToolTip"); } }
		internal static string IndexManagerView_lbNoFragmentedIndexesFound_Text { get { return ResourceManager.GetString("IndexManagerView_lbNoFragmentedIndexesFound_Text"); } }
		internal static string IndexManagerView_lbSelectConnectionAndDatabase_Text { get { return ResourceManager.GetString("IndexManagerView_lbSelectConnectionAndDatabase_Text"); } }
		/// <summary>
		/// From here on the keys start with SqlIndexManagerOptionsControl rather than
		/// IndexManagerView; the prefix is part of each key.
		/// </summary>
		internal static string SqlIndexManagerOptionsControl_gbFragmentation_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_gbFragmentation_Text"); } }
		internal static string SqlIndexManagerOptionsControl_gbRebuild_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_gbRebuild_Text"); } }
		/// <summary>
		/// Each threshold has two keys, one for its label and one ending in Fragmentation, as the
		/// minimum size has one ending in Pages. These are separate entries, and neither is built
		/// from the other.
		/// </summary>
		internal static string SqlIndexManagerOptionsControl_lbReorganizeThreshold_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbReorganizeThreshold_Text"); } }
		internal static string SqlIndexManagerOptionsControl_lbReorganizeThresholdFragmentation_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbReorganizeThresholdFragmentation_Text"); } }
		internal static string SqlIndexManagerOptionsControl_lbRebuildThreshold_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbRebuildThreshold_Text"); } }
		internal static string SqlIndexManagerOptionsControl_lbRebuildThresholdFragmentation_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbRebuildThresholdFragmentation_Text"); } }
		internal static string SqlIndexManagerOptionsControl_lbMinimumIndexSize_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbMinimumIndexSize_Text"); } }
		internal static string SqlIndexManagerOptionsControl_lbMinimumIndexSizePages_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_lbMinimumIndexSizePages_Text"); } }
		internal static string SqlIndexManagerOptionsControl_chkSortInTempdb_Properties_Caption { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_chkSortInTempdb_Properties_Caption"); } }
		internal static string SqlIndexManagerOptionsControl_chkOnline_Properties_Caption { get { return ResourceManager.GetString("SqlIndexManagerOptionsControl_chkOnline_Properties_Caption"); } }
		internal static string SqlIndexManagerOptionsForm_btRestoreDefaults_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsForm_btRestoreDefaults_Text"); } }
		internal static string SqlIndexManagerOptionsForm_btOk_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsForm_btOk_Text"); } }
		internal static string SqlIndexManagerOptionsForm_btCancel_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsForm_btCancel_Text"); } }
		/// <summary>
		/// this_Text is the key for the options form's own caption and the last text this class
		/// exposes.
		/// </summary>
		internal static string SqlIndexManagerOptionsForm_this_Text { get { return ResourceManager.GetString("SqlIndexManagerOptionsForm_this_Text"); } }
	}
}

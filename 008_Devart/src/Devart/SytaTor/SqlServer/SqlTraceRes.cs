/*
 * Supplies the localized captions and hints of the profiler wizard pages. Each property looks up
 * its key on every read through one shared ResourceManager, so the text follows the current UI
 * culture at the moment it is read.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the pages of the profiler wizard, read from the SqlTraceRes resources.
	/// </summary>
	internal static class SqlTraceRes
	{
		/// <summary>
		/// The base name must equal the name of the embedded resource in this assembly. The manager
		/// is created once, when the class is first used, and every property shares it.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlTraceRes", typeof(SqlTraceRes).Assembly);

		/// <summary>
		/// Each key is the property's own name. GetString returns null for a key absent from the
		/// resources, so a renamed key gives a null caption rather than an error; a missing
		/// resource file throws MissingManifestResourceException on the first read.
		/// </summary>
		internal static string EventsView_groupControl_Text { get { return ResourceManager.GetString("EventsView_groupControl_Text"); } }
		internal static string EventsView_barCheckItemShowAll_Caption { get { return ResourceManager.GetString("EventsView_barCheckItemShowAll_Caption"); } }
		internal static string EventsView_barButtonItemExpandAll_Hint { get { return ResourceManager.GetString("EventsView_barButtonItemExpandAll_Hint"); } }
		internal static string EventsView_barButtonItemCollapseAll_Hint { get { return ResourceManager.GetString("EventsView_barButtonItemCollapseAll_Hint"); } }
		internal static string EventsView_bar_Text { get { return ResourceManager.GetString("EventsView_bar_Text"); } }
		internal static string EventsView_btnResetToDefault_Text { get { return ResourceManager.GetString("EventsView_btnResetToDefault_Text"); } }
		internal static string FiltersView_btnResetToDefault_Text { get { return ResourceManager.GetString("FiltersView_btnResetToDefault_Text"); } }
		internal static string ColumnsView_groupControl_Text { get { return ResourceManager.GetString("ColumnsView_groupControl_Text"); } }
		internal static string ColumnsView_btnResetToDefault_Text { get { return ResourceManager.GetString("ColumnsView_btnResetToDefault_Text"); } }
		internal static string ActionsView_groupControl_Text { get { return ResourceManager.GetString("ActionsView_groupControl_Text"); } }
		internal static string ActionsView_btnResetToDefault_Text { get { return ResourceManager.GetString("ActionsView_btnResetToDefault_Text"); } }
		internal static string GeneralView_lblConnection_Text { get { return ResourceManager.GetString("GeneralView_lblConnection_Text"); } }
		internal static string GeneralView_chkUseTemplate_Text { get { return ResourceManager.GetString("GeneralView_chkUseTemplate_Text"); } }
		internal static string GeneralView_chkUseTraceFile_Text { get { return ResourceManager.GetString("GeneralView_chkUseTraceFile_Text"); } }
		internal static string GeneralView_btnBrowse_Text { get { return ResourceManager.GetString("GeneralView_btnBrowse_Text"); } }
		internal static string GeneralView_chkStopTrace_Text { get { return ResourceManager.GetString("GeneralView_chkStopTrace_Text"); } }
		internal static string GeneralView_grpTemplate_Text { get { return ResourceManager.GetString("GeneralView_grpTemplate_Text"); } }
	}
}

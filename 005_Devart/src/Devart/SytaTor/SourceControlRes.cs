/*
 * Exposes the captions, texts and tooltips of the source control forms as static string
 * properties, each one a lookup in a single embedded resource set under a fixed key. The shared
 * ResourceManager is built once, when the class is first touched. Every getter calls GetString
 * again, so a text follows the CurrentUICulture at the moment it is read, not the culture in force
 * when a form was built. Nothing is cached here beyond what ResourceManager itself keeps per
 * culture.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the source control forms, read from the SourceControlRes resources.
	/// </summary>
	internal static class SourceControlRes
	{
		/// <summary>
		/// The base name must equal the namespace-qualified name of the embedded resources in this
		/// assembly; if no resource set matches, the first GetString call throws
		/// MissingManifestResourceException instead of returning text. Culture-specific satellite
		/// sets are searched first, then the neutral one.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SourceControlRes", typeof(SourceControlRes).Assembly);

		/// <summary>
		/// Each key repeats its property name in the form Owner_control_Property, so renaming a
		/// property means renaming its resource entry too; a key absent from every resource set
		/// makes GetString return null rather than throw.
		/// </summary>
		public static string ActivityView_barButtonItemCollapseAll_Caption { get { return ResourceManager.GetString("ActivityView_barButtonItemCollapseAll_Caption"); } }
		public static string ActivityView_barButtonItemExpandAll_Caption { get { return ResourceManager.GetString("ActivityView_barButtonItemExpandAll_Caption"); } }
		public static string ActivityView_barButtonItemHistory_Caption { get { return ResourceManager.GetString("ActivityView_barButtonItemHistory_Caption"); } }
		public static string ActivityView_barButtonItemRefresh_Caption { get { return ResourceManager.GetString("ActivityView_barButtonItemRefresh_Caption"); } }
		public static string ActivityView_barButtonItemSettings_Caption { get { return ResourceManager.GetString("ActivityView_barButtonItemSettings_Caption"); } }
		public static string ActivityView_btnCommit_Text { get { return ResourceManager.GetString("ActivityView_btnCommit_Text"); } }
		public static string ActivityView_btnGetLatest_Text { get { return ResourceManager.GetString("ActivityView_btnGetLatest_Text"); } }
		public static string ActivityView_btnMerge_Text { get { return ResourceManager.GetString("ActivityView_btnMerge_Text"); } }
		public static string ActivityView_btnTakeMine_Text { get { return ResourceManager.GetString("ActivityView_btnTakeMine_Text"); } }
		public static string ActivityView_btnTakeTheirs_Text { get { return ResourceManager.GetString("ActivityView_btnTakeTheirs_Text"); } }
		public static string ActivityView_colCommitName_Caption { get { return ResourceManager.GetString("ActivityView_colCommitName_Caption"); } }
		public static string ActivityView_colCommitOwner_Caption { get { return ResourceManager.GetString("ActivityView_colCommitOwner_Caption"); } }
		public static string ActivityView_colConflictChangeType_Caption { get { return ResourceManager.GetString("ActivityView_colConflictChangeType_Caption"); } }
		public static string ActivityView_colConflictName_Caption { get { return ResourceManager.GetString("ActivityView_colConflictName_Caption"); } }
		public static string ActivityView_colConflictOwner_Caption { get { return ResourceManager.GetString("ActivityView_colConflictOwner_Caption"); } }
		public static string ActivityView_colConflictType_Caption { get { return ResourceManager.GetString("ActivityView_colConflictType_Caption"); } }
		public static string ActivityView_colGetLatestName_Caption { get { return ResourceManager.GetString("ActivityView_colGetLatestName_Caption"); } }
		public static string ActivityView_colGetLatestOwner_Caption { get { return ResourceManager.GetString("ActivityView_colGetLatestOwner_Caption"); } }
		public static string ActivityView_lbNoObjects_Text { get { return ResourceManager.GetString("ActivityView_lbNoObjects_Text"); } }
		public static string ActivityView_repositoryCommitCheckEdit_Caption { get { return ResourceManager.GetString("ActivityView_repositoryCommitCheckEdit_Caption"); } }
		public static string ActivityView_repositoryConflictCheck_Caption { get { return ResourceManager.GetString("ActivityView_repositoryConflictCheck_Caption"); } }
		public static string ActivityView_repositoryGetLatestCheck_Caption { get { return ResourceManager.GetString("ActivityView_repositoryGetLatestCheck_Caption"); } }
		/// <summary>
		/// These two keys end in ToolTip rather than Caption or Text; the suffix is part of the
		/// key, and lookups are by exact, case-sensitive name.
		/// </summary>
		public static string DocumentTopPanel_btnRefresh_ToolTip { get { return ResourceManager.GetString("DocumentTopPanel_btnRefresh_ToolTip"); } }
		public static string DocumentTopPanel_btnSettings_ToolTip { get { return ResourceManager.GetString("DocumentTopPanel_btnSettings_ToolTip"); } }
		public static string LinkPage_gbModel_Text { get { return ResourceManager.GetString("LinkPage_gbModel_Text"); } }
		public static string LinkPage_lbConnection_Text { get { return ResourceManager.GetString("LinkPage_lbConnection_Text"); } }
		public static string LinkPage_lbDatabase_Text { get { return ResourceManager.GetString("LinkPage_lbDatabase_Text"); } }
		public static string LinkPage_lbDedicatedDescription_Text { get { return ResourceManager.GetString("LinkPage_lbDedicatedDescription_Text"); } }
		public static string LinkPage_lbSharedDescription_Text { get { return ResourceManager.GetString("LinkPage_lbSharedDescription_Text"); } }
		public static string LinkPage_lbSourceControlRepository_Text { get { return ResourceManager.GetString("LinkPage_lbSourceControlRepository_Text"); } }
		/// <summary>
		/// The rbDedicated and rbShared keys carry an extra Properties segment before Caption,
		/// unlike the other LinkPage keys, and GetString must be given that full name.
		/// </summary>
		public static string LinkPage_rbDedicated_Properties_Caption { get { return ResourceManager.GetString("LinkPage_rbDedicated_Properties_Caption"); } }
		public static string LinkPage_rbShared_Properties_Caption { get { return ResourceManager.GetString("LinkPage_rbShared_Properties_Caption"); } }
		/// <summary>
		/// Keys ending in this_Text name the form itself rather than one of its controls.
		/// </summary>
		public static string SourceControlDocumentOptionsForm_lbCaption_Text { get { return ResourceManager.GetString("SourceControlDocumentOptionsForm_lbCaption_Text"); } }
		public static string SourceControlDocumentOptionsForm_this_Text { get { return ResourceManager.GetString("SourceControlDocumentOptionsForm_this_Text"); } }
		public static string SourceControlOptionsPage_lbCaption_Text { get { return ResourceManager.GetString("SourceControlOptionsPage_lbCaption_Text"); } }
		/// <summary>
		/// The UnlinkDialogForm texts cover the question, the form title and both answer buttons;
		/// each is read on its own, so a missing translation falls back to the neutral text one key
		/// at a time.
		/// </summary>
		public static string UnlinkDialogForm_btNo_Text { get { return ResourceManager.GetString("UnlinkDialogForm_btNo_Text"); } }
		public static string UnlinkDialogForm_btYes_Text { get { return ResourceManager.GetString("UnlinkDialogForm_btYes_Text"); } }
		public static string UnlinkDialogForm_lbQuestion_Text { get { return ResourceManager.GetString("UnlinkDialogForm_lbQuestion_Text"); } }
		public static string UnlinkDialogForm_this_Text { get { return ResourceManager.GetString("UnlinkDialogForm_this_Text"); } }
	}
}

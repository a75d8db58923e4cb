/*
 * Exposes localized texts as static properties. Each property asks ResourceManager, on every read,
 * for the entry whose key equals the property's own name, passing resourceCulture, and gets null
 * when no such entry exists. With a null culture the manager uses the thread's current UI culture,
 * and a culture that lacks the entry falls back to the neutral resources. The class is partial, so
 * these properties join the rest of MsSqlSR's members.
 */
namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// The texts of the start page's links and of the Security Manager's schemas.
	/// </summary>
	internal partial class MsSqlSR
	{
		/// <summary>
		/// The property name and the key string must stay identical: renaming one without the other
		/// makes the property return null instead of failing at build time.
		/// </summary>
		internal static string CreateNewSchema { get { return ResourceManager.GetString("CreateNewSchema", resourceCulture); } }
		internal static string SchemaDetails { get { return ResourceManager.GetString("SchemaDetails", resourceCulture); } }
		internal static string SelectedSchemas { get { return ResourceManager.GetString("SelectedSchemas", resourceCulture); } }
		internal static string SummaryForSchemas { get { return ResourceManager.GetString("SummaryForSchemas", resourceCulture); } }
		/// <summary>
		/// Lookups are case-sensitive unless the manager's IgnoreCase is set, so each key's casing,
		/// such as ToolTip here and Tooltip for backup, must match its entry exactly.
		/// </summary>
		internal static string AttachDatabaseCmdText { get { return ResourceManager.GetString("AttachDatabaseCmdText", resourceCulture); } }
		internal static string AttachDatabaseCmdToolTip { get { return ResourceManager.GetString("AttachDatabaseCmdToolTip", resourceCulture); } }
		internal static string BackupDatabaseCmdText { get { return ResourceManager.GetString("BackupDatabaseCmdText", resourceCulture); } }
		internal static string BackupDatabaseCmdTooltip { get { return ResourceManager.GetString("BackupDatabaseCmdTooltip", resourceCulture); } }
		internal static string GenerateScriptMenuText { get { return ResourceManager.GetString("GenerateScriptMenuText", resourceCulture); } }
		internal static string GenerateScriptMenuTooltip { get { return ResourceManager.GetString("GenerateScriptMenuTooltip", resourceCulture); } }
		internal static string RestoreBackupCmdText { get { return ResourceManager.GetString("RestoreBackupCmdText", resourceCulture); } }
		internal static string RestoreBackupCmdToolTip { get { return ResourceManager.GetString("RestoreBackupCmdToolTip", resourceCulture); } }
		/// <summary>
		/// The start-page entries share the StartPage_ prefix and come in Name and Description
		/// pairs, one pair per link.
		/// </summary>
		internal static string StartPage_AzureDevopsDescription { get { return ResourceManager.GetString("StartPage_AzureDevopsDescription", resourceCulture); } }
		internal static string StartPage_AzureDevopsName { get { return ResourceManager.GetString("StartPage_AzureDevopsName", resourceCulture); } }
		internal static string StartPage_BambooDescription { get { return ResourceManager.GetString("StartPage_BambooDescription", resourceCulture); } }
		internal static string StartPage_BambooName { get { return ResourceManager.GetString("StartPage_BambooName", resourceCulture); } }
		internal static string StartPage_DevopsDocumentationDescription { get { return ResourceManager.GetString("StartPage_DevopsDocumentationDescription", resourceCulture); } }
		internal static string StartPage_DevopsDocumentationName { get { return ResourceManager.GetString("StartPage_DevopsDocumentationName", resourceCulture); } }
		internal static string StartPage_JenkinsDescription { get { return ResourceManager.GetString("StartPage_JenkinsDescription", resourceCulture); } }
		internal static string StartPage_JenkinsName { get { return ResourceManager.GetString("StartPage_JenkinsName", resourceCulture); } }
		internal static string StartPage_PowerShellDescription { get { return ResourceManager.GetString("StartPage_PowerShellDescription", resourceCulture); } }
		internal static string StartPage_PowerShellName { get { return ResourceManager.GetString("StartPage_PowerShellName", resourceCulture); } }
		internal static string StartPage_TeamCityDescription { get { return ResourceManager.GetString("StartPage_TeamCityDescription", resourceCulture); } }
		internal static string StartPage_TeamCityName { get { return ResourceManager.GetString("StartPage_TeamCityName", resourceCulture); } }
	}
}

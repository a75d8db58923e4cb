/*
 * Looks up the object search window's texts by name in the Devart.SytaTor.SqlSearchRes resources.
 * Each property reads the ResourceManager on every access, so the text follows the current UI
 * culture. A name missing from the resources gives null instead of throwing.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the object search window, read from the SqlSearchRes resources.
	/// </summary>
	internal static class SqlSearchRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlSearchRes", typeof(SqlSearchRes).Assembly);

		/// <summary>
		/// Each property name is its resource name exactly, so a resource entry renamed on its own
		/// makes its getter return null.
		/// </summary>
		internal static string SearchResultDetailsView_btnDelete_Hint { get { return ResourceManager.GetString("SearchResultDetailsView_btnDelete_Hint"); } }
		internal static string SearchResultDetailsView_toolBar_Text { get { return ResourceManager.GetString("SearchResultDetailsView_toolBar_Text"); } }
		internal static string SqlSearchToolWindow_Caption { get { return ResourceManager.GetString("SqlSearchToolWindow_Caption"); } }
		internal static string SqlSearchToolWindow_Search { get { return ResourceManager.GetString("SqlSearchToolWindow_Search"); } }
		internal static string SqlSearchToolWindow_ByName { get { return ResourceManager.GetString("SqlSearchToolWindow_ByName"); } }
		internal static string SqlSearchToolWindow_BySource { get { return ResourceManager.GetString("SqlSearchToolWindow_BySource"); } }
		internal static string SqlSearchToolWindow_ByData { get { return ResourceManager.GetString("SqlSearchToolWindow_ByData"); } }
		internal static string SqlSearchToolWindow_AllDatabases { get { return ResourceManager.GetString("SqlSearchToolWindow_AllDatabases"); } }
		internal static string SqlSearchToolWindow_MatchCase { get { return ResourceManager.GetString("SqlSearchToolWindow_MatchCase"); } }
		internal static string SqlSearchToolWindow_WholeWord { get { return ResourceManager.GetString("SqlSearchToolWindow_WholeWord"); } }
		internal static string SqlSearchToolWindow_Wildcards { get { return ResourceManager.GetString("SqlSearchToolWindow_Wildcards"); } }
		internal static string SqlSearchToolWindow_GroupByType { get { return ResourceManager.GetString("SqlSearchToolWindow_GroupByType"); } }
		internal static string SqlSearchToolWindow_NoConnection { get { return ResourceManager.GetString("SqlSearchToolWindow_NoConnection"); } }
	}
}

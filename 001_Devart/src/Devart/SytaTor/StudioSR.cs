/*
 * Exposes the studio's start-page and new-query texts as static properties, each fetching the
 * string stored under its own name from the StudioSR resources in the current UI culture at the
 * time of the read.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio, read from the StudioSR resources.
	/// </summary>
	internal static class StudioSR
	{
		/// <summary>
		/// Created on the class's first use and shared by all properties; the base name must equal
		/// the embedded resource's full name.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.StudioSR", typeof(StudioSR).Assembly);

		/// <summary>
		/// Each getter's string literal is the key, and a key absent from the resources returns
		/// null rather than throwing.
		/// </summary>
		internal static string NewSqlQueryCmdText { get { return ResourceManager.GetString("NewSqlQueryCmdText"); } }
		internal static string StartPageCaption { get { return ResourceManager.GetString("StartPageCaption"); } }
		internal static string GroupStartPageRecentFiles { get { return ResourceManager.GetString("GroupStartPageRecentFiles"); } }
		internal static string ParamMaxItemCount { get { return ResourceManager.GetString("ParamMaxItemCount"); } }
		internal static string StartPageConnection { get { return ResourceManager.GetString("StartPageConnection"); } }
		internal static string StartPageCreateConnection { get { return ResourceManager.GetString("StartPageCreateConnection"); } }
		internal static string StartPageRecentFilesCaption { get { return ResourceManager.GetString("StartPageRecentFilesCaption"); } }
		internal static string StartPageTasksCaption { get { return ResourceManager.GetString("StartPageTasksCaption"); } }
		internal static string StartPageDevOpsCaption { get { return ResourceManager.GetString("StartPageDevOpsCaption"); } }
		internal static string StartPageEditionRequired { get { return ResourceManager.GetString("StartPageEditionRequired"); } }
		internal static string StartPageViewError { get { return ResourceManager.GetString("StartPageViewError"); } }
	}
}

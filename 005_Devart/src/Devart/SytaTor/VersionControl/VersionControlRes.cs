/*
 * Gives the repository editor form its title and three label texts, each read from the
 * VersionControlRes resource set by a key equal to the property name, at the current UI culture on
 * every read; a missing key returns null.
 */
using System.Resources;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Texts of the repository forms, read from the VersionControlRes resources.
	/// </summary>
	internal static class VersionControlRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.VersionControl.VersionControlRes", typeof(VersionControlRes).Assembly);

		public static string RepositoryEditorForm_lbName_Text { get { return ResourceManager.GetString("RepositoryEditorForm_lbName_Text"); } }
		public static string RepositoryEditorForm_lbRepositoryFolder_Text { get { return ResourceManager.GetString("RepositoryEditorForm_lbRepositoryFolder_Text"); } }
		public static string RepositoryEditorForm_lbSourceControlSystem_Text { get { return ResourceManager.GetString("RepositoryEditorForm_lbSourceControlSystem_Text"); } }
		public static string RepositoryEditorForm_this_Text { get { return ResourceManager.GetString("RepositoryEditorForm_this_Text"); } }
	}
}

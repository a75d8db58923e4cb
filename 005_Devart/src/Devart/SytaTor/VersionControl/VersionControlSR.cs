/*
 * Serves version control messages, type names, the new-repository item text and the revision grid
 * headers from one resource set, each getter doing a fresh lookup by a key equal to its name.
 */
using System.Resources;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Texts of version control, read from the VersionControlSR resources.
	/// </summary>
	internal static class VersionControlSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.VersionControl.VersionControlSR", typeof(VersionControlSR).Assembly);

		public static string RepositoryFolderNotFound { get { return ResourceManager.GetString("RepositoryFolderNotFound"); } }
		public static string RepositoryFolderRequired { get { return ResourceManager.GetString("RepositoryFolderRequired"); } }
		public static string RepositoryNameRequired { get { return ResourceManager.GetString("RepositoryNameRequired"); } }
		public static string RepositoryNameUsed { get { return ResourceManager.GetString("RepositoryNameUsed"); } }
		public static string SelectDatabaseToLink { get { return ResourceManager.GetString("SelectDatabaseToLink"); } }
		public static string VersionControlNotSupported { get { return ResourceManager.GetString("VersionControlNotSupported"); } }
		/// <summary>
		/// One display name per version control type key: Tfs, Vss and WorkingFolder.
		/// </summary>
		public static string VersionControlTypeTfs { get { return ResourceManager.GetString("VersionControlTypeTfs"); } }
		public static string VersionControlTypeVss { get { return ResourceManager.GetString("VersionControlTypeVss"); } }
		public static string VersionControlTypeWorkingFolder { get { return ResourceManager.GetString("VersionControlTypeWorkingFolder"); } }
		/// <summary>
		/// The text of the active item that the repository selector adds after the repository
		/// entries.
		/// </summary>
		public static string NewRepositoryItem { get { return ResourceManager.GetString("NewRepositoryItem"); } }
		/// <summary>
		/// These four keys give the history grid its column headers; a key renamed here must be
		/// renamed in the resources too.
		/// </summary>
		public static string RevisionColumnId { get { return ResourceManager.GetString("RevisionColumnId"); } }
		public static string RevisionColumnDate { get { return ResourceManager.GetString("RevisionColumnDate"); } }
		public static string RevisionColumnUser { get { return ResourceManager.GetString("RevisionColumnUser"); } }
		public static string RevisionColumnComment { get { return ResourceManager.GetString("RevisionColumnComment"); } }
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>The kinds of version control. Only the working folder has a client here.</summary>
	public enum VersionControlType
	{
		WorkingFolder,
		Tfs,
		VSS
	}

	public enum ChangeType
	{
		None,
		Added,
		Deleted,
		Modified
	}

	public enum RevisionItemType
	{
		ServerFile,
		LocalFile
	}

	/// <summary>What TranslatePath gives.</summary>
	public enum RepositoryPathType
	{
		/// <summary>The file in the local folder of a path in the repository; the local folder for null.</summary>
		LocalPath,
		/// <summary>The repository's own folder (for display) of a path in the repository.</summary>
		Path,
		/// <summary>The path in the repository of a file of the local folder.</summary>
		Repository,
		/// <summary>The file in the local folder of a path in the repository (as version control names it).</summary>
		VersionControl
	}

	/// <summary>A repository: its kind, its name and the local folder of its working copy.</summary>
	public interface IRepositoryInfo
	{
		string Name { get; set; }
		VersionControlType VersionControl { get; }
		string LocalFolder { get; set; }
	}

	/// <summary>
	/// A repository in a folder (the "server"): check-ins copy the scripts there and keep each
	/// revision; the local folder is the working copy.
	/// </summary>
	public class WorkingFolderRepositoryInfo : IRepositoryInfo, IAboutInfo
	{
		public string Name { get; set; }

		public virtual VersionControlType VersionControl
		{
			get { return VersionControlType.WorkingFolder; }
		}

		public string LocalFolder { get; set; }
		/// <summary>The folder that holds the repository's files and revisions.</summary>
		public string RepositoryFolder { get; set; }

		public string GetAboutInfo()
		{
			return string.Format(CultureInfo.InvariantCulture, "Name: '{0}', Type: '{1}', Folder: '{2}', Local folder: '{3}'", Name, VersionControl, RepositoryFolder, LocalFolder);
		}

		public override string ToString()
		{
			return GetAboutInfo();
		}
	}

	/// <summary>A Team Foundation Server repository: a remote folder of a server. No client serves it here.</summary>
	public class TfsRepositoryInfo : WorkingFolderRepositoryInfo
	{
		public override VersionControlType VersionControl
		{
			get { return VersionControlType.Tfs; }
		}

		public Uri ServerUri { get; set; }
		public string RemoteFolder { get; set; }
	}

	/// <summary>A file changed in a revision or to be checked in.</summary>
	public interface IRevisionItem
	{
		RevisionItemType ItemType { get; }
		ChangeType ChangeType { get; }
		/// <summary>The path in the repository ("Table/dbo.Orders.sql").</summary>
		string Path { get; }
		/// <summary>The path the item had before, for a renamed one; empty otherwise.</summary>
		string SourcePath { get; }
		string Revision { get; }
	}

	public class RevisionItem : IRevisionItem
	{
		public RevisionItem(RevisionItemType itemType, ChangeType changeType, string sourcePath, string path, string revision)
		{
			ItemType = itemType;
			ChangeType = changeType;
			SourcePath = sourcePath;
			Path = path;
			Revision = revision;
		}

		public RevisionItemType ItemType { get; private set; }
		public ChangeType ChangeType { get; private set; }
		public string Path { get; private set; }
		public string SourcePath { get; private set; }
		public string Revision { get; private set; }
	}

	/// <summary>A revision of a repository: who checked it in, when, with what comment and files.</summary>
	public interface IRevision
	{
		string RevisionId { get; }
		DateTime Date { get; }
		string User { get; }
		string Comment { get; }
		IList<IRevisionItem> Items { get; }
	}

	public class Revision : IRevision
	{
		public string RevisionId { get; set; }
		public DateTime Date { get; set; }
		public string User { get; set; }
		public string Comment { get; set; }
		[XmlIgnore]
		public IList<IRevisionItem> Items { get; set; }
	}

	/// <summary>Something the version control could not do.</summary>
	[Serializable]
	public class VersionControlException : Exception
	{
		public VersionControlException(string message)
			: base(message)
		{
		}
	}

	/// <summary>Translates paths between a repository and its local folder.</summary>
	public interface IVersionControlPath
	{
		string TranslatePath(string path, RepositoryPathType type);
	}

	public static class VersionControlFactory
	{
		public static IVersionControlPath CreatePath(IRepositoryInfo repositoryInfo, string localFolder)
		{
			return new WorkingFolderPath(repositoryInfo as WorkingFolderRepositoryInfo, localFolder);
		}

		private sealed class WorkingFolderPath : IVersionControlPath
		{
			private readonly WorkingFolderRepositoryInfo repository;
			private readonly string localFolder;

			public WorkingFolderPath(WorkingFolderRepositoryInfo repository, string localFolder)
			{
				this.repository = repository;
				this.localFolder = localFolder;
			}

			public string TranslatePath(string path, RepositoryPathType type)
			{
				switch (type)
				{
					case RepositoryPathType.LocalPath:
					case RepositoryPathType.VersionControl:
						return path == null ? localFolder : System.IO.Path.Combine(localFolder, path.Replace('/', System.IO.Path.DirectorySeparatorChar));
					case RepositoryPathType.Path:
						string folder = repository != null ? repository.RepositoryFolder : string.Empty;
						return path == null ? folder : System.IO.Path.Combine(folder, path.Replace('/', System.IO.Path.DirectorySeparatorChar));
					default:
						string root = System.IO.Path.GetFullPath(localFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
						string full = System.IO.Path.GetFullPath(path);
						return full.StartsWith(root, StringComparison.Ordinal) ? full.Substring(root.Length).Replace(System.IO.Path.DirectorySeparatorChar, '/') : path;
				}
			}
		}
	}

	public static class VersionControlUtils
	{
		public static string GetVersionControlTypeDisplayName(VersionControlType type)
		{
			switch (type)
			{
				case VersionControlType.Tfs:
					return VersionControlSR.VersionControlTypeTfs;
				case VersionControlType.VSS:
					return VersionControlSR.VersionControlTypeVss;
				default:
					return VersionControlSR.VersionControlTypeWorkingFolder;
			}
		}

		/// <summary>True when check-ins of the repository take a comment.</summary>
		public static bool IsCommentSupported(IRepositoryInfo repositoryInfo)
		{
			return repositoryInfo.VersionControl != VersionControlType.VSS;
		}
	}
}

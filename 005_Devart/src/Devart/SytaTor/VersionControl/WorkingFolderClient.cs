/*
 * Keeps a file-based repository. The repository folder holds the latest checked-in files, and its
 * .revisions subfolder holds log.xml plus one numbered folder per revision with the text that
 * check-in wrote. VersionControlClientManager hands out a WorkingFolderClient only for
 * working-folder repositories. CheckIn copies local files into both the repository folder and the
 * revision's folder, then appends to the log; CheckOut and Revert copy the other way. GetFileText
 * walks the log back from a revision to find the last change of a path. The log is read from disk
 * on every call, so the cancel flag is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>The version control of a repository.</summary>
	public interface IVersionControlClient
	{
		IRepositoryInfo RepositoryInfo { get; }
		/// <summary>Makes the repository when it is new, and the local folder with its latest files.</summary>
		void InitializeLocalRepository();
		/// <summary>Gets the files of the path (all when null) of the revision (the latest when null) into the local folder.</summary>
		void CheckOut(string path, string revision);
		/// <summary>Checks in the local files of the items as a new revision with the comment.</summary>
		void CheckIn(IList<IRevisionItem> items, string comment);
		/// <summary>Gives the local files of the items (all when null) their checked-in text again.</summary>
		void Revert(IList<IRevisionItem> items);
		/// <summary>Stops the running job at its next file.</summary>
		void Cancel();
		/// <summary>The revisions that changed the path (all for null), the latest first.</summary>
		IList<IRevision> GetHistory(string path);
		/// <summary>The text of the path as the revision left it; null when it had no such file.</summary>
		string GetFileText(string path, string revision);
	}

	public interface IVersionControlClientManager
	{
		IVersionControlClient GetClient(IRepositoryInfo repositoryInfo);
		void ReleaseClient(IVersionControlClient client);
	}

	internal sealed class VersionControlClientManager : IVersionControlClientManager
	{
		public IVersionControlClient GetClient(IRepositoryInfo repositoryInfo)
		{
			var info = repositoryInfo as WorkingFolderRepositoryInfo;
			// Any other kind of repository info, or a working-folder info with another
			// VersionControl type, is refused before a client is made. The message reads
			// repositoryInfo.VersionControl, so repositoryInfo must not be null here.
			if (info == null || info.VersionControl != VersionControlType.WorkingFolder)
				throw new VersionControlException(string.Format(CultureInfo.CurrentCulture, VersionControlSR.VersionControlNotSupported,
					VersionControlUtils.GetVersionControlTypeDisplayName(repositoryInfo.VersionControl)));
			return new WorkingFolderClient(info);
		}

		/// <summary>
		/// Clients hold no open files or handles between calls, so there is nothing to release.
		/// </summary>
		public void ReleaseClient(IVersionControlClient client)
		{
		}
	}

	/// <summary>
	/// The working-folder repository: the repository folder holds the latest files and, under
	/// ".revisions", the log of the revisions and the files each one checked in.
	/// </summary>
	internal sealed class WorkingFolderClient : IVersionControlClient
	{
		private const string RevisionsFolder = ".revisions";
		private readonly WorkingFolderRepositoryInfo repository;
		/// <summary>
		/// Set by Cancel and cleared at the start of CheckOut and CheckIn. It is volatile so that
		/// their loops see a cancel made from another thread at their next file.
		/// </summary>
		private volatile bool cancelled;

		public WorkingFolderClient(WorkingFolderRepositoryInfo repository)
		{
			this.repository = repository;
		}

		public IRepositoryInfo RepositoryInfo
		{
			get { return repository; }
		}

		private string Revisions
		{
			get { return Path.Combine(repository.RepositoryFolder, RevisionsFolder); }
		}

		private string LogFile
		{
			get { return Path.Combine(Revisions, "log.xml"); }
		}

		public void InitializeLocalRepository()
		{
			if (string.IsNullOrEmpty(repository.RepositoryFolder))
				throw new VersionControlException(VersionControlSR.RepositoryFolderRequired);
			// CreateDirectory also makes the repository folder itself. It does nothing when the
			// folders already exist, so a repository already in use keeps its log.
			Directory.CreateDirectory(Revisions);
			CheckOut(null, null);
		}

		public void CheckOut(string path, string revision)
		{
			cancelled = false;
			if (!Directory.Exists(repository.RepositoryFolder))
				throw new VersionControlException(string.Format(CultureInfo.CurrentCulture, VersionControlSR.RepositoryFolderNotFound, repository.RepositoryFolder));
			Directory.CreateDirectory(repository.LocalFolder);
			// Repository paths use '/' and leave out .revisions. A non-null path keeps just that
			// one file, compared ordinally and case-sensitively, unlike GetHistory and
			// GetFileText.
			List<string> files = Files(repository.RepositoryFolder).Where(f => path == null || f == path).ToList();
			foreach (string file in files)
			{
				ThrowIfCancelled();
				// With no revision, the latest text is the repository's own copy. Otherwise it is
				// rebuilt from the log: revision "3" reads the file as revision 3, or the last
				// earlier revision that changed it, left it.
				string text = revision == null ? File.ReadAllText(Path.Combine(repository.RepositoryFolder, file)) : GetFileText(file, revision);
				string local = LocalFile(file);
				Directory.CreateDirectory(Path.GetDirectoryName(local));
				File.WriteAllText(local, text);
			}
			// Only a full check-out prunes: local files the repository does not have are deleted,
			// so the local folder mirrors it. A single-path check-out leaves other files alone.
			if (path == null)
				foreach (string file in Files(repository.LocalFolder).Except(files))
					File.Delete(LocalFile(file));
		}

		public void CheckIn(IList<IRevisionItem> items, string comment)
		{
			cancelled = false;
			if (!Directory.Exists(Revisions))
				throw new VersionControlException(string.Format(CultureInfo.CurrentCulture, VersionControlSR.RepositoryFolderNotFound, repository.RepositoryFolder));
			List<Revision> log = ReadLog();
			var revision = new Revision
			{
				RevisionId = (log.Count + 1).ToString(CultureInfo.InvariantCulture),
				Date = DateTime.Now,
				User = Environment.UserName,
				Comment = comment ?? string.Empty,
				Items = new List<IRevisionItem>()
			};
			// Revision ids count from 1 in log order. With three revisions logged, the next is "4"
			// and its copies go under .revisions/4.
			string kept = Path.Combine(Revisions, revision.RevisionId);
			foreach (IRevisionItem item in items)
			{
				ThrowIfCancelled();
				string target = Path.Combine(repository.RepositoryFolder, item.Path);
				// A deletion removes the latest file but writes no copy. The logged item with
				// ChangeType.Deleted is what makes GetFileText return null for that path.
				if (item.ChangeType == ChangeType.Deleted)
				{
					if (File.Exists(target))
						File.Delete(target);
				}
				else
				{
					// For any other change type the local file must exist, or ReadAllText throws.
					// On that throw, or on a cancel, files already copied stay in the repository,
					// but the revision never reaches the log, because WriteLog runs only after the
					// loop.
					string text = File.ReadAllText(LocalFile(item.Path));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.WriteAllText(target, text);
					string copy = Path.Combine(kept, item.Path);
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.WriteAllText(copy, text);
				}
				// Every item is logged, deleted or not, with the revision id, so GetHistory and
				// GetFileText can find it.
				revision.Items.Add(new RevisionItem(RevisionItemType.ServerFile, item.ChangeType, string.Empty, item.Path, revision.RevisionId));
			}
			log.Add(revision);
			WriteLog(log);
		}

		public void Revert(IList<IRevisionItem> items)
		{
			if (items == null)
			{
				// Null means every file: a full check-out of the latest texts, which also deletes
				// local files the repository lacks.
				CheckOut(null, null);
				return;
			}
			foreach (IRevisionItem item in items)
			{
				string checkedIn = Path.Combine(repository.RepositoryFolder, item.Path);
				// A path with a checked-in file gets that text back. A path the repository lacks,
				// such as a newly added file, is deleted locally.
				if (File.Exists(checkedIn))
					File.WriteAllText(LocalFile(item.Path), File.ReadAllText(checkedIn));
				else if (File.Exists(LocalFile(item.Path)))
					File.Delete(LocalFile(item.Path));
			}
		}

		public void Cancel()
		{
			cancelled = true;
		}

		public IList<IRevision> GetHistory(string path)
		{
			// Matches case-insensitively on any item of the revision. Reverse turns the log's
			// oldest-first order into latest first.
			return ReadLog().Where(r => path == null || r.Items.Any(i => string.Equals(i.Path, path, StringComparison.OrdinalIgnoreCase)))
				.Reverse().Cast<IRevision>().ToList();
		}

		public string GetFileText(string path, string revision)
		{
			// Revision ids must be decimal integers; int.Parse throws on anything else, including
			// null.
			int number = int.Parse(revision, CultureInfo.InvariantCulture);
			// Walks from the given revision back to the first. With changes to a.sql in revisions
			// 1 and 3, asking for 2 finds revision 1's copy and asking for 5 finds revision 3's.
			foreach (Revision item in ReadLog().Where(r => int.Parse(r.RevisionId, CultureInfo.InvariantCulture) <= number).Reverse())
			{
				IRevisionItem change = item.Items.FirstOrDefault(i => string.Equals(i.Path, path, StringComparison.OrdinalIgnoreCase));
				if (change != null)
					return change.ChangeType == ChangeType.Deleted ? null : File.ReadAllText(Path.Combine(Revisions, item.RevisionId, path));
			}
			// No revision up to the given one touched the path.
			return null;
		}

		private void ThrowIfCancelled()
		{
			if (cancelled)
				throw new OperationCanceledException();
		}

		private string LocalFile(string path)
		{
			// Repository paths use '/', which is turned into the platform separator for the local
			// folder.
			return Path.Combine(repository.LocalFolder, path.Replace('/', Path.DirectorySeparatorChar));
		}

		/// <summary>The files of a folder as repository paths, without the revisions.</summary>
		private static IEnumerable<string> Files(string folder)
		{
			if (!Directory.Exists(folder))
				return Enumerable.Empty<string>();
			// The root gets exactly one trailing separator, so Substring drops it as well. For
			// example, root\sub\a.sql becomes sub/a.sql.
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.Select(f => Path.GetFullPath(f).Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'))
				.Where(f => !f.StartsWith(RevisionsFolder + "/", StringComparison.Ordinal)).ToList();
		}

		private List<Revision> ReadLog()
		{
			// A repository with no log yet has no revisions, so its first check-in becomes "1".
			if (!File.Exists(LogFile))
				return new List<Revision>();
			using (Stream stream = File.OpenRead(LogFile))
				return ((RevisionLog)new XmlSerializer(typeof(RevisionLog)).Deserialize(stream)).ToRevisions();
		}

		private void WriteLog(List<Revision> log)
		{
			// File.Create replaces the whole log with the list just read plus the new revision.
			using (Stream stream = File.Create(LogFile))
				new XmlSerializer(typeof(RevisionLog)).Serialize(stream, new RevisionLog(log));
		}
	}

	/// <summary>The format of the log file.</summary>
	public class RevisionLog
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor; it starts with an empty list.
		/// </summary>
		public RevisionLog()
		{
			Revisions = new List<RevisionLogEntry>();
		}

		/// <summary>
		/// Maps revisions to plain serializable entries. Only the path and change type of each item
		/// are kept.
		/// </summary>
		public RevisionLog(IEnumerable<Revision> revisions)
		{
			Revisions = revisions.Select(r => new RevisionLogEntry
			{
				Id = r.RevisionId, Date = r.Date, User = r.User, Comment = r.Comment,
				Items = r.Items.Select(i => new RevisionLogItem { Path = i.Path, ChangeType = i.ChangeType }).ToList()
			}).ToList();
		}

		public List<RevisionLogEntry> Revisions { get; set; }

		public List<Revision> ToRevisions()
		{
			// Rebuilds each item as a server file carrying its revision's id, the same shape
			// CheckIn gives them, so logged items round-trip.
			return Revisions.Select(r => new Revision
			{
				RevisionId = r.Id, Date = r.Date, User = r.User, Comment = r.Comment,
				Items = r.Items.Select(i => (IRevisionItem)new RevisionItem(RevisionItemType.ServerFile, i.ChangeType, string.Empty, i.Path, r.Id)).ToList()
			}).ToList();
		}
	}

	public class RevisionLogEntry
	{
		public string Id { get; set; }
		public DateTime Date { get; set; }
		public string User { get; set; }
		public string Comment { get; set; }
		public List<RevisionLogItem> Items { get; set; }
	}

	public class RevisionLogItem
	{
		public string Path { get; set; }
		public ChangeType ChangeType { get; set; }
	}
}

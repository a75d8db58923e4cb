using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Utils;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace App.Revert
{
	/// <summary>
	/// Represent a worker task for rollback operation.
	/// </summary>
	internal class RevertTask : ExecutableTask
	{
		#region Fields
		private IList<IRevisionItem> revisionItems;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RevertTask"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="session">The session.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RevertTask(LinkModel context, VersionControlSession session)
			: base(context, session)
		{
		}
		#endregion Constructors
		#region Properties
		/// <summary>
		/// Gets the revision items.
		/// </summary>
		/// <value>The revision items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<IRevisionItem> RevisionItems()
		{
			return revisionItems;
		}

		/// <summary>
		/// Sets the revision items.
		/// </summary>
		/// <value>The revision items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RevisionItems(IList<IRevisionItem> value)
		{
			revisionItems = value;
		}
		#endregion Properties
		#region Methods
		/// <summary>
		/// Executes this tasks.
		/// </summary>
		/// <param name="token">The cancellation token.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteCore(CancellationToken token)
		{
			IVersionControlClientManager clientManager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
			IVersionControlClient client = clientManager.GetClient(Context.GetLinkInfo().RepositoryInfo);
			try
			{
				// Only items of type Added are handled here. They have no earlier version to go
				// back to, so their local files are deleted by hand before the client revert runs.
				foreach (IRevisionItem revisionItem in RevisionItems())
				{
					if (revisionItem.ChangeType == ChangeType.Added)
					{
						try
						{
							// Translates the repository path of the item into a local file path
							// under the linked source folder.
							IVersionControlPath path = VersionControlFactory.CreatePath(Context.GetLinkInfo().RepositoryInfo, Context.GetLinkInfo().SourceFolderPath);
							string translatedPath = path.TranslatePath(revisionItem.Path, RepositoryPathType.VersionControl);
							if (File.Exists(translatedPath))
							{
								File.Delete(translatedPath);
							}
							string directory = Path.GetDirectoryName(translatedPath);
							// Removes the containing directory only when it now holds no files and
							// is not the repository's local root folder. Files in subfolders are
							// counted as well, and the delete is recursive.
							if (!Equals(client.RepositoryInfo.LocalFolder, directory) && !Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories).Any())
							{
								Directory.Delete(directory, true);
							}
						}
						catch (Exception ex)
						{
							// A failure for one added item is traced and skipped, so the remaining
							// items and the revert still run.
							Tracer.WriteException(ex);
						}
					}
				}
				// The client reverts the selected items only.
				client.Revert(RevisionItems());
			}
			finally
			{
				// The client is released even when the revert throws.
				clientManager.ReleaseClient(client);
			}
		}
		#endregion Methods
	}
}

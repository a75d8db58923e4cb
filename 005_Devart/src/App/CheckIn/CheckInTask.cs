using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace App.CheckIn
{
	/// <summary>
	/// Represent a worker task for check-in operation.
	/// </summary>
	internal class CheckInTask : ExecutableTask
	{
		#region Fields
		private IList<IRevisionItem> revisions;
		private string comment;
		#endregion Fields
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CheckInTask"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="session">The session.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CheckInTask(LinkModel context, VersionControlSession session)
			: base(context, session)
		{
		}
		#endregion Constructors
		#region Properties (Revision Items)
		/// <summary>
		/// Gets the revision items.
		/// </summary>
		/// <value>The revision items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<IRevisionItem> Revisions()
		{
			return revisions;
		}

		/// <summary>
		/// Sets the revision items.
		/// </summary>
		/// <value>The revision items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Revisions(IList<IRevisionItem> value)
		{
			revisions = value;
		}
		#endregion Properties (Revision Items)
		#region Properties (Comment)
		/// <summary>
		/// Gets the comment.
		/// </summary>
		/// <value>The comment.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Comment()
		{
			return comment;
		}

		/// <summary>
		/// Sets the comment.
		/// </summary>
		/// <value>The comment.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Comment(string value)
		{
			comment = value;
		}
		#endregion Properties (Comment)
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
				// Checks for cancellation before a client operation starts, so a task cancelled
				// while waiting does no check-in work.
				token.ThrowIfCancellationRequested();
				// While the check-in runs, a cancellation request is forwarded to the client
				// through Cancel. Disposing the registration when the call returns means a later
				// cancel cannot reach a client that has already been released.
				using (CancellationTokenRegistration registration = token.Register(() => client.Cancel()))
				{
					client.CheckIn(Revisions(), Comment());
				}
			}
			finally
			{
				// The client is always handed back to the manager, whether the check-in succeeds,
				// fails or is cancelled.
				clientManager.ReleaseClient(client);
			}
			// Reports a cancellation that arrived during check-in even when the client call itself
			// returned normally.
			token.ThrowIfCancellationRequested();
		}
		#endregion Methods
	}
}

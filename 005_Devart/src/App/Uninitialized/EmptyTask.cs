using System.Runtime.CompilerServices;
using System.Threading;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace App.Uninitialized
{
	/// <summary>
	/// Represent a worker task for un-initialized version-control pane.
	/// </summary>
	internal class EmptyTask : ExecutableTask
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="EmptyTask"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="session">The session.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmptyTask(LinkModel context, VersionControlSession session)
			: base(context, session)
		{			
		}
		#endregion Constructors
		#region Methods
		/// <summary>
		/// Executes this tasks.
		/// </summary>
		/// <param name="token">The cancellation token.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteCore(CancellationToken token)
		{
			// This task does no work. It still observes the token, so a cancelled run ends as
			// cancelled rather than as completed.
			token.ThrowIfCancellationRequested();
		}
		#endregion Methods
	}
}

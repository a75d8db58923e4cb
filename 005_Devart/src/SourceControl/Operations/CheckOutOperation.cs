/*
 * Checks out the linked repository as a cancellable task, borrowing a client from the client
 * manager and always returning it in the finally block.
 */
using System.Threading;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace SourceControl.Operations
{
    internal class CheckOutOperation : ExecutableTask
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CheckOutOperation(LinkModel linkModel, VersionControlSession session)
            : base(linkModel, session)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteCore(CancellationToken token)
        {
			var vsr = ServiceManager.Container.Resolve<IVersionControlClientManager>();
            IVersionControlClient client = vsr.GetClient(Context.GetLinkInfo().RepositoryInfo);
            try {
                token.ThrowIfCancellationRequested();
                // While CheckOut runs, a cancellation of the token calls client.Cancel; disposing
                // the registration stops that forwarding once the call ends.
                using (CancellationTokenRegistration tokenRegister = token.Register(client.Cancel)) {
                    client.CheckOut(null, null);
                }
            }
            finally {
                vsr.ReleaseClient(client);
            }
            // A cancellation that arrived during CheckOut is raised here, after the client is
            // released, so the task ends as cancelled rather than completed.
            token.ThrowIfCancellationRequested();
        }
    }
}

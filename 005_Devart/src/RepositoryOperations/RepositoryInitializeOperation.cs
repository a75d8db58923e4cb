/*
 * Initializes a local repository in the background. It takes a client for the repository info from
 * the manager, checks for cancellation, runs the initialization and then returns the client. Any
 * VersionControlException from getting the client or from initializing is rethrown wrapped in
 * VersionControlFailure.
 */
using System;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Utils;
using VersionControlErrors;

namespace RepositoryOperations {
  internal class RepositoryInitializeOperation : AsyncOperation {
    private readonly IVersionControlClientManager clientManager;
    private readonly IRepositoryInfo repositoryInfo;
    /// <summary>
    /// Kept in a field so DoCancel can cancel work the client already has running.
    /// </summary>
    private IVersionControlClient client;

    public RepositoryInitializeOperation(IIocContainer container, IRepositoryInfo repositoryInfo) :
      base(null) {
      this.clientManager = container.Resolve<IVersionControlClientManager>();
      this.repositoryInfo = repositoryInfo;
    }

    protected override void DoCancel() {
      base.DoCancel();

      if (client != null) {
        client.Cancel();
      }
    }

    protected override void DoWork() {
      try {
        client = clientManager.GetClient(repositoryInfo);
      }
      catch (VersionControlException ex) {
        throw new VersionControlFailure(ex);
      }

      try {
        if (CancelRequested)
          throw new OperationCanceledException();
        client.InitializeLocalRepository();
      }
      catch (VersionControlException ex) {
        throw new VersionControlFailure(ex);
      }
      finally {
        // The client is released even when initialization fails or is cancelled. This block is not
        // reached if GetClient itself threw.
        clientManager.ReleaseClient(client);
      }

      // A cancel that arrives during initialization still ends the operation with
      // OperationCanceledException.
      if (CancelRequested)
        throw new OperationCanceledException();
    }
  }
}

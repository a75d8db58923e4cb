/*
 * Refreshes the database and the source folder in parallel and, when needed, creates and refreshes
 * the database folder. It then runs a three-way compare and, for a folder that already existed, a
 * cleanup. BuildTasks picks its tasks from whether DatabaseFolderPath exists and whether
 * Model.TargetRepository is null. Execute repeats both checks and uses the ComparisonInfo fields
 * that BuildTasks created for the same branch. When the folder is missing, Execute runs the
 * injected SchemaCompareOperation to fill it.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AlgorithmKinds;
using CancellableOperations;
using CleanupTasks;
using CompareSync;
using ComparisonInfos;
using DatabaseCompare.Commands;
using DataSourceTypes;
using OperationKinds;
using SourceControl.LinkModels;
using SourceControlTasks;
using Tasks.Execution;
using VersionControl.Operations;
using VersionControl.Session;

namespace SourceControlSync {
  internal class DatabaseRefreshOperation: TaskRunner {
    private ComparisonInfo refreshDatabaseState;
    private ComparisonInfo refreshSourceFolderState;
    private ComparisonInfo refreshDatabaseFolderState;
    private ComparisonInfo refreshDatabaseFolderDoNoneState;
    private ComparisonInfo databaseState;
    private ComparisonInfo repositoryFolderState;
    private ComparisonInfo cleanDfState;
    private readonly SchemaCompareOperation schemaCompareOperation;
    private readonly CleanDatabaseTask cleanDatabaseTask;

    public DatabaseRefreshOperation(LinkModel model, VersionControlSession session, SchemaCompareOperation schemaCompareOperation):
      base(model, session) {
      this.schemaCompareOperation = schemaCompareOperation;
      cleanDatabaseTask = new CleanDatabaseTask(model, session);
    }

    protected override SourceControlAction Kind {
      get { return SourceControlAction.Refresh; }
    }
    
    protected override void BuildTasks(List<ISourceControlTask> tasks) {
      refreshDatabaseState = new ComparisonInfo(
        SourceControlOperation.RefreshRepository,
        SourceObjectKind.Database,
        SourceObjectKind.None,
        CurrentItem
      );
      refreshSourceFolderState = new ComparisonInfo(
        SourceControlOperation.Checkout,
        SourceObjectKind.SourceFolder,
        SourceObjectKind.None,
        CurrentItem
      );
      refreshDatabaseFolderState = new ComparisonInfo(
        SourceControlOperation.RefreshRepository, SourceObjectKind.SourceFolder,
        SourceObjectKind.None,
        CurrentItem
      );
      // This field and databaseState and cleanDfState are reset on every build, so state from an
      // earlier run is not carried over. Only the branches below set them.
      refreshDatabaseFolderDoNoneState = null;
      repositoryFolderState = new ComparisonInfo(
        SourceControlOperation.ThreeWayCompare,
        SourceObjectKind.None,
        SourceObjectKind.None,
        CurrentItem
      );

      databaseState = null;

      cleanDfState = null;

      tasks.Add(refreshSourceFolderState);
      tasks.Add(refreshDatabaseFolderState);
      tasks.Add(refreshDatabaseState);

      // A missing folder gets a refresh task plus an UpdateDf task for the schema compare. An
      // existing folder gets a refresh task only when there is no target repository.
      bool isRepositoryFolderExist = Directory.Exists(Context.Options.DatabaseFolderPath);
      if (!isRepositoryFolderExist) {
        refreshDatabaseFolderDoNoneState = new ComparisonInfo(
          SourceControlOperation.RefreshRepository, SourceObjectKind.DatabaseFolder,
          SourceObjectKind.None,
          CurrentItem
        );

        tasks.Add(refreshDatabaseFolderDoNoneState);
        // Built with SourceControlAction.UpdateDf, the Kind of SchemaCompareOperation; Execute
        // hands it to that operation's Run.
        databaseState = new ComparisonInfo(SourceControlAction.UpdateDf, SourceObjectKind.DatabaseFolder, SourceObjectKind.None, CurrentItem);

        tasks.Add(databaseState);
      }
      else {
        if (Model.TargetRepository == null) {
          refreshDatabaseFolderDoNoneState = new ComparisonInfo(
            SourceControlOperation.RefreshRepository, SourceObjectKind.DatabaseFolder, 
            SourceObjectKind.None,
            CurrentItem
          );
          tasks.Add(refreshDatabaseFolderDoNoneState);
        }
      }
      // The three-way compare task is added in every branch.
      tasks.Add(repositoryFolderState);

      // Cleanup is registered only for a folder that existed before this run.
      if (isRepositoryFolderExist) {
        cleanDfState = new ComparisonInfo(
          SourceControlAction.CleanDf,
          SourceObjectKind.DatabaseFolder,
          SourceObjectKind.None,
          CurrentItem
        );
        tasks.Add(cleanDfState);
      }
    }
    
    protected override void Execute(
      CancellableOperation actionParams) {
      Task databaseTask = null;
      Task sourceTask = null;

      // These lists are cleared because SchemaCompareOperation falls back to the context's source
      // and target items when a batch supplies no objects.
      Context.GetSourceItems().Clear();
      Context.GetTargetItems().Clear();
      Context.GetResultItems().Clear();

      // The database refresh and the source folder work run at the same time. Inside sourceTask,
      // the checkout must finish before the source folder is refreshed.
      databaseTask = new Task(() => OperationRunner.RefreshRepository(SourceObjectKind.Database, Model.OperationHost, actionParams.GetCancellationToken(), refreshDatabaseState), actionParams.GetCancellationToken());
      sourceTask = new Task(() => {
        OperationRunner.CheckOut(Model.OperationHost, actionParams.GetCancellationToken(), refreshSourceFolderState);
        OperationRunner.RefreshRepository(SourceObjectKind.SourceFolder, Model.OperationHost, actionParams.GetCancellationToken(), refreshDatabaseFolderState);
      }, actionParams.GetCancellationToken());
      // Checks for cancellation before either task starts, so an early cancel surfaces as
      // OperationCanceledException.
      actionParams.GetCancellationToken().ThrowIfCancellationRequested();
      databaseTask.Start();
      sourceTask.Start();
      // WaitAll blocks until both tasks finish. If either task faults or is cancelled, it throws
      // an AggregateException.
      Task.WaitAll(databaseTask, sourceTask);
      actionParams.GetCancellationToken().ThrowIfCancellationRequested();

      // Checked again here, as in BuildTasks. If the folder is absent, it is created and
      // refreshed, and the schema compare then fills it using databaseState.
      bool isRepositoryFolderExist = Directory.Exists(Context.Options.DatabaseFolderPath);
      if (!isRepositoryFolderExist) {
        Directory.CreateDirectory(Context.Options.DatabaseFolderPath);
        OperationRunner.RefreshRepository(SourceObjectKind.DatabaseFolder, Model.OperationHost, actionParams.GetCancellationToken(), refreshDatabaseFolderDoNoneState);
        schemaCompareOperation.Run(actionParams, databaseState);
      }
      else if (Model.TargetRepository == null) {
        OperationRunner.RefreshRepository(SourceObjectKind.DatabaseFolder, Model.OperationHost, actionParams.GetCancellationToken(), refreshDatabaseFolderDoNoneState);
      }

      // Runs in every branch, after the database folder has been created or refreshed where
      // needed.
      GetThreeWayComparisonResult(actionParams.GetCancellationToken(), repositoryFolderState);
      if (isRepositoryFolderExist) {
        cleanDatabaseTask.Run(actionParams, cleanDfState);
      }

    }

    /// <summary>
    /// Borrows the three-way compare command from the operation host and casts it to
    /// ThreeWayCompareCommand. The finally block returns the command to the host even if Execute
    /// throws.
    /// </summary>
    private void GetThreeWayComparisonResult(CancellationToken cancellationToken, ISourceControlTask refreshFolderState) {
      ThreeWayCompareCommand localDatabaseComparer = (ThreeWayCompareCommand) Model.OperationHost.Acquire(SourceControlOperation.ThreeWayCompare);
      try {
        localDatabaseComparer.Execute(cancellationToken, refreshFolderState);
      }
      finally {
        Model.OperationHost.Release(localDatabaseComparer);
      }     
    }
  }
}

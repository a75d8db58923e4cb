/*
 * Compares a database with its database folder, then writes the selected differences into the
 * folder and refreshes it. BuildTasks creates four ComparisonInfo objects, keeps them in fields
 * and registers them as tasks. Execute reuses those fields, so BuildTasks must run first. Execute
 * compares the source objects with the checked objects and keeps only the sources found equal. It
 * compares those with the target objects, filters the result down to the items named by the batch
 * parameter or the context, synchronizes, and finally refreshes the folder. Tasks are registered
 * in a different order from the one Execute runs them in.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using AlgorithmKinds;
using CancellableOperations;
using ComparisonInfos;
using ComparisonItems;
using DataSourceTypes;
using NamedObjectBatches;
using ObjectBatchJobs;
using OperationKinds;
using SourceControl.Comparison;
using SourceControl.LinkModels;
using SourceControlTasks;
using Tasks.Execution;
using VersionControl.Operations;
using VersionControl.Session;

namespace CompareSync {
  internal class SchemaCompareOperation : TaskRunner {
    private ComparisonInfo refreshSource;
    private ComparisonInfo refreshDestination;
    private ComparisonInfo compareTestSourceDestination;
    private ComparisonInfo synchronizeState;

    public SchemaCompareOperation(LinkModel model, VersionControlSession session) :
      base(model, session) {
    }

    protected override SourceControlAction Kind {
      get { return SourceControlAction.UpdateDf; }
    }

    protected override void BuildTasks(List<ISourceControlTask> tasks) {
      refreshSource = new ComparisonInfo(
        SourceControlOperation.Compare,
        SourceObjectKind.Database,
        SourceObjectKind.SourceFolder,
        CurrentItem
      );
      refreshDestination = new ComparisonInfo(
        SourceControlOperation.RefreshRepository,
        SourceObjectKind.DatabaseFolder,
        SourceObjectKind.None,
        CurrentItem
      );
      compareTestSourceDestination = new ComparisonInfo(
        SourceControlOperation.Compare,
        SourceObjectKind.Database,
        SourceObjectKind.DatabaseFolder,
        CurrentItem
      );

      synchronizeState = new ComparisonInfo(
        SourceControlOperation.Synchronize,
        SourceObjectKind.Database,
        SourceObjectKind.DatabaseFolder,
        CurrentItem
      );

      tasks.Add(refreshSource);
      tasks.Add(refreshDestination);
      tasks.Add(compareTestSourceDestination);
      tasks.Add(synchronizeState);
    }

    protected override void Execute(
      CancellableOperation actionParams) {

      IComparisonResult comparisonResult = OperationRunner.Compare(Model.SourceObjects,
        Model.CheckedObjects, Model.OperationHost, actionParams.GetCancellationToken(), refreshSource);
      // The second comparison takes only the sources that the first comparison reported as Equal,
      // not all source objects.
      IComparisonResult sourceRepositoryComparisonResult = OperationRunner.Compare(HandleComparisonResult(comparisonResult), Model.TargetObjects,
        Model.OperationHost, actionParams.GetCancellationToken(), compareTestSourceDestination);
      // If actionParams is neither batch type, dbObjects stays null when it reaches the filter.
      IEnumerable<ComparisonItem> dbObjects = null;
      NamedObjectBatch synchronizeParams = actionParams as NamedObjectBatch;
      if (synchronizeParams != null) {
        // A named batch that returns no objects falls back to the context's source items.
        dbObjects = synchronizeParams.GetObjects() ?? Context.GetSourceItems();
      }
      else {
        ObjectBatchJob refreshActionParams = actionParams as ObjectBatchJob;
        if (refreshActionParams != null) {
          // An object batch job that returns no objects falls back to the context's target items
          // instead.
          dbObjects = refreshActionParams.GetObjects() ??  Context.GetTargetItems();
        }
      }

      ComparisonHelpers.FilterComparisonResult(sourceRepositoryComparisonResult, dbObjects);
      // Synchronizing runs before the folder refresh, so the refresh sees the files this step
      // wrote.
      OperationRunner.Synchronize(sourceRepositoryComparisonResult, SourceObjectKind.DatabaseFolder, Model.OperationHost, actionParams.GetCancellationToken(), synchronizeState);
      OperationRunner.RefreshRepository(SourceObjectKind.DatabaseFolder, Model.OperationHost, actionParams.GetCancellationToken(), refreshDestination);
    }

    /// <summary>
    /// Returns the Source of each object whose state is Equal. For example, five compared objects
    /// with two Equal give a list of two sources. When EqualCount is 0 the loop is skipped and an
    /// empty list is returned.
    /// </summary>
    private IList<IDbObject> HandleComparisonResult(IComparisonResult does) {
      IList<IDbObject> result = new List<IDbObject>();
      if (does.EqualCount > 0) {
        foreach (IComparisonObject item in does.ComparisonObjects) {
          if (item.State == ComparisonState.Equal)
            result.Add(item.Source);
        }
      }
      return result;
    }
  }
}

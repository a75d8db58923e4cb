/*
 * Compares an empty object list with the objects that the context's result items mark as deleted,
 * synchronizes that comparison into the database folder and then refreshes the repository.
 * BuildTasks must run before Execute, because Execute hands each ComparisonInfo field that
 * BuildTasks creates to its matching OperationRunner call. Both methods check HasDeletedItems
 * first, so when nothing is marked deleted, no steps are listed and nothing runs. Collecting the
 * deleted objects also removes their items from the context's result list.
 */
#region

using System.Collections.Generic;
using Devart.SytaTor.Compare;
using ComparisonInfos;
using OperationKinds;
using AlgorithmKinds;
using SourceControlTasks;
using DataSourceTypes;
using ComparisonItem = ComparisonItems.ComparisonItem;
using OperationRunner = VersionControl.Operations.OperationRunner;
using CancellableOperation = CancellableOperations.CancellableOperation;
using IDbObject = Devart.SytaTor.IDbObject;
using Tasks.Execution;
using VersionControlSession = VersionControl.Session.VersionControlSession;
using LinkModel = SourceControl.LinkModels.LinkModel;

#endregion

namespace CleanupTasks
{
    internal class CleanDatabaseTask : TaskRunner
    {
        /// <summary>
        /// Set together by BuildTasks and read by Execute; they stay null when no deleted item
        /// existed at build time.
        /// </summary>
        private ComparisonInfo compareTask;
        private ComparisonInfo synchronizeTask;
        private ComparisonInfo refreshTask;

        public CleanDatabaseTask(LinkModel e, VersionControlSession i)
            : base(e, i)
        {
        }

        protected override SourceControlAction Kind
        {
            get { return SourceControlAction.CleanDf; }
        }

        protected override void BuildTasks(List<ISourceControlTask> tasks)
        {
            // With no deleted items the task adds no steps, so the caller gets an empty step list.
            if (HasDeletedItems())
            {
                compareTask = new ComparisonInfo(
                    SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.DatabaseFolder,
                    (ISourceControlTask) CurrentItem);
                synchronizeTask = new ComparisonInfo(
                    SourceControlOperation.Synchronize, SourceObjectKind.Database, SourceObjectKind.DatabaseFolder,
                    (ISourceControlTask) CurrentItem);
                refreshTask = new ComparisonInfo(
                    SourceControlOperation.RefreshRepository, SourceObjectKind.DatabaseFolder, SourceObjectKind.None,
                    (ISourceControlTask) CurrentItem);
                tasks.Add(compareTask);
                tasks.Add(synchronizeTask);
                tasks.Add(refreshTask);
            }
        }

        protected override void Execute(CancellableOperation e)
        {
            if (HasDeletedItems())
            {
                // The first side is an empty list, so the comparison is between nothing and the
                // deleted objects alone. Extracting them here also shrinks the context's result
                // list.
                IComparisonResult comparisonResult = OperationRunner.Compare(
                    new List<IDbObject>(0), ExtractDeletedObjects(),
                    Model.OperationHost, e.GetCancellationToken(), compareTask);
                OperationRunner.Synchronize(
                    comparisonResult, SourceObjectKind.DatabaseFolder,
                    Model.OperationHost, e.GetCancellationToken(), synchronizeTask);
                OperationRunner.RefreshRepository(
                    SourceObjectKind.DatabaseFolder,
                    Model.OperationHost, e.GetCancellationToken(), refreshTask);
            }
        }

        /// <summary>
        /// Linear scan that stops at the first deleted item; an empty result list returns false.
        /// </summary>
        private bool HasDeletedItems()
        {
            for (int i = 0; i < Context.GetResultItems().Count; i++)
            {
                ComparisonItem obj = Context.GetResultItems()[i];
                if (obj.IsDeleted())
                    return true;
            }
            return false;
        }

        private IList<IDbObject> ExtractDeletedObjects()
        {
            IList<IDbObject> deletedObjects = new List<IDbObject>();

            for (int i = 0; i < Context.GetResultItems().Count; i++)
            {
                ComparisonItem obj = Context.GetResultItems()[i];
                if (obj.IsDeleted())
                {
                    deletedObjects.Add(obj.GetDbObject());

                    // The post-decrement makes the next pass re-read the same index, where the
                    // following item has shifted. Example: with [A deleted, B], A is removed at
                    // i=0, i becomes -1 and then 0, and B is checked at 0; without it B would be
                    // skipped. The loop bound re-reads Count, so it follows the shrinking list.
                    Context.GetResultItems().RemoveAt(i--);
                }
            }
            return deletedObjects;
        }
    }
}

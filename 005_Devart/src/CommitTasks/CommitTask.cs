/*
 * Commits model changes to source control. It compares the model's source objects with its checked
 * objects and filters the comparison by the batch's objects, falling back to the context's source
 * items. It writes the result into the source folder and checks the produced revision items in
 * under the batch name. It then runs a placeholder step and refreshes the repository. BuildTasks
 * creates the five ComparisonInfo steps in run order and must precede Execute, which passes each
 * to its OperationRunner call. A VersionControlException during check-in reverts the written items
 * and is rethrown, so the placeholder and refresh steps are skipped.
 */
#region

using System.Collections.Generic;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using ComparisonInfos;
using OperationKinds;
using DataSourceTypes;
using AlgorithmKinds;
using SourceControlTasks;
using ComparisonItem = ComparisonItems.ComparisonItem;
using CancellableOperation = CancellableOperations.CancellableOperation;
using OperationRunner = VersionControl.Operations.OperationRunner;
using IComparisonResult = Devart.SytaTor.Compare.IComparisonResult;
using NamedObjectBatch = NamedObjectBatches.NamedObjectBatch;
using Tasks.Execution;
using VersionControlSession = VersionControl.Session.VersionControlSession;
using LinkModel = SourceControl.LinkModels.LinkModel;
using SourceControl.Comparison;

#endregion

namespace CommitTasks
{
    internal class CommitTask : TaskRunner
    {
        /// <summary>
        /// Each field is created by BuildTasks and passed to one OperationRunner call in Execute;
        /// otherOperationsTask serves both the revert path and the placeholder step.
        /// </summary>
        private ComparisonInfo compareTask;
        private ComparisonInfo synchronizeTask;
        private ComparisonInfo checkinTask;
        private ComparisonInfo otherOperationsTask;
        private ComparisonInfo refreshTask;

        public CommitTask(LinkModel e, VersionControlSession i)
            : base(e, i)
        {
        }

        protected override SourceControlAction Kind
        {
            get { return SourceControlAction.Commit; }
        }

        protected override void BuildTasks(List<ISourceControlTask> tasks)
        {
            compareTask = new ComparisonInfo(
                SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.SourceFolder,
                (ISourceControlTask) CurrentItem);
            synchronizeTask = new ComparisonInfo(
                SourceControlOperation.Synchronize, SourceObjectKind.Database, SourceObjectKind.SourceFolder,
                (ISourceControlTask) CurrentItem);
            checkinTask = new ComparisonInfo(
                SourceControlOperation.Checkin, SourceObjectKind.SourceFolder, SourceObjectKind.None,
                (ISourceControlTask) CurrentItem);
            otherOperationsTask = new ComparisonInfo(
                SourceControlOperation.OtherOperations, SourceObjectKind.SourceFolder, SourceObjectKind.None,
                (ISourceControlTask) CurrentItem);
            refreshTask = new ComparisonInfo(
                SourceControlOperation.RefreshRepository, SourceObjectKind.SourceFolder, SourceObjectKind.None,
                (ISourceControlTask) CurrentItem);
            tasks.Add(compareTask);
            tasks.Add(synchronizeTask);
            tasks.Add(checkinTask);
            tasks.Add(otherOperationsTask);
            tasks.Add(refreshTask);
        }

        protected override void Execute(CancellableOperation e)
        {
            IComparisonResult comparisonResult = OperationRunner.Compare(
                Model.SourceObjects, Model.CheckedObjects,
                Model.OperationHost, e.GetCancellationToken(), compareTask);
            
            // Both variables name the same object, not a copy.
            IComparisonResult filteredComparisonResult = comparisonResult;
            // e must be a NamedObjectBatch or the cast throws InvalidCastException; when the batch
            // returns no object list (null), the context's source items are used as the filter
            // instead.
            IEnumerable<ComparisonItem> filterDbObjects = ((NamedObjectBatch)e).GetObjects() ??
                                                              Context.GetSourceItems();
            ComparisonHelpers.FilterComparisonResult(filteredComparisonResult, filterDbObjects);
            
            // The returned revision items are the ones both check-in and revert work on.
            IList<IRevisionItem> scriptResult = OperationRunner.Synchronize(
                comparisonResult, SourceObjectKind.SourceFolder, Model.OperationHost,
                e.GetCancellationToken(), synchronizeTask);

            try
            {
                // The batch name is passed with the items to the check-in.
                OperationRunner.CheckIn(
                    scriptResult, ((NamedObjectBatch)e).GetBatchName(),
                    Model.OperationHost, e.GetCancellationToken(), checkinTask);
            }
            catch (VersionControlException)
            {
                // Undoes the synchronized items so a failed check-in does not leave them behind;
                // the bare throw keeps the original exception and stack trace.
                OperationRunner.Revert(
                    scriptResult, Model.OperationHost, e.GetCancellationToken(), otherOperationsTask);
                throw;
            }

            // Reached only when check-in succeeded.
            OperationRunner.RunPlaceholder(
                Model.OperationHost, e.GetCancellationToken(), otherOperationsTask);
            OperationRunner.RefreshRepository(
                SourceObjectKind.SourceFolder, Model.OperationHost, e.GetCancellationToken(), refreshTask);
        }
    }
}

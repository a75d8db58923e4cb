/*
 * Runs the refresh, commit and get latest jobs of a shared link. Each job goes to a task built
 * once in the constructor, together with a comparison info that names the job and its direction.
 * The constructor also maps each source control operation to the task type that runs it. Including
 * or inverting objects moves comparison items out of the result items into the source or target
 * items.
 */
using System.Collections.Generic;
using AlgorithmKinds;
using App.CheckIn;
using App.Comparison;
using App.Comparison.Reading;
using App.LoadObjects;
using App.Repository;
using App.Revert;
using App.Uninitialized;
using CancellableOperations;
using CommitTasks;
using CompareSync;
using ComparisonInfos;
using ComparisonItems;
using DataSourceTypes;
using Devart.Shell;
using OperationKinds;
using OperationsBase;
using SchemaComparison;
using SchemaSynchronization;
using SourceControl.LinkModels;
using SourceControl.Operations;

namespace Devart.SytaTor.SourceControl
{
    /// <summary>
    /// The jobs of a link in the shared model, where all developers work on one database: a
    /// refresh compares the database with the repository's scripts one way, with no base between
    /// them; commit and get latest go straight between the two.
    /// </summary>
    internal class SharedSourceControl : ISourceControlOperations
    {
        private readonly RepositoryRefreshTask refreshTask;
        private readonly CommitTask commitTask;
        private readonly DatabaseCompareTask getLatestTask;

        public SharedSourceControl(IIocContainer container, LinkModel linkModel)
            : base(container, linkModel)
        {
            // Each operation is mapped to its task type with the number given alongside; the three
            // job tasks below are then built over the same links and session.
            Session().OperationHost.Register(SourceControlOperation.Compare, typeof(SchemaComparisonTask), 2);
            Session().OperationHost.Register(SourceControlOperation.Synchronize, typeof(SchemaSynchronizationTask), 1);
            Session().OperationHost.Register(SourceControlOperation.RefreshRepository, typeof(LoadObjectsTask), 2);
            Session().OperationHost.Register(SourceControlOperation.Checkin, typeof(CheckInTask), 1);
            Session().OperationHost.Register(SourceControlOperation.Revert, typeof(RevertTask), 1);
            Session().OperationHost.Register(SourceControlOperation.Dummy, typeof(EmptyTask), 1);
            Session().OperationHost.Register(SourceControlOperation.Checkout, typeof(CheckOutOperation), 1);
            Session().OperationHost.Register(SourceControlOperation.OneWayCompare, typeof(ComparisonReaderTask), 1);
            refreshTask = new RepositoryRefreshTask(Links(), Session());
            commitTask = new CommitTask(Links(), Session());
            // Get latest runs a database compare task that wraps a schema compare operation over
            // the same links and session.
            getLatestTask = new DatabaseCompareTask(Links(), Session(), new SchemaCompareOperation(Links(), Session()));
        }

        protected override void ExecuteRefresh(CancellableOperation operation)
        {
            // A refresh names no kind of source on either side.
            refreshTask.Run(operation, new ComparisonInfo(SourceControlAction.Refresh, SourceObjectKind.None, SourceObjectKind.None));
        }

        protected override void ExecuteCommit(CancellableOperation operation)
        {
            // Commit goes from the database to the source folder; get latest below goes the other
            // way, from the source folder to the database.
            commitTask.Run(operation, new ComparisonInfo(SourceControlAction.Commit, SourceObjectKind.Database, SourceObjectKind.SourceFolder));
        }

        protected override void ExecuteGetLatest(CancellableOperation operation)
        {
            getLatestTask.Run(operation, new ComparisonInfo(SourceControlAction.GetLatest, SourceObjectKind.SourceFolder, SourceObjectKind.Database));
        }

        protected override void ExecuteNoOperation(CancellableOperation operation)
        {
        }

        protected override void IncludeObjects(IEnumerable<ComparisonItem> objects)
        {
            // Each included item, in the order given, is added to the source items and then taken
            // out of the result items.
            foreach (ComparisonItem item in objects)
            {
                Links().GetSourceItems().Add(item);
                Links().GetResultItems().Remove(item);
            }
        }

        protected override void InvertObjects(IEnumerable<ComparisonItem> objects)
        {
            foreach (ComparisonItem item in objects)
            {
                // The item is inverted first, so the target items receive it already inverted, and
                // then it leaves the result items.
                ComparisonItem.Invert(item);
                Links().GetTargetItems().Add(item);
                Links().GetResultItems().Remove(item);
            }
        }
    }
}

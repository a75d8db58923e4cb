/*
 * Wires source control operations to their implementations. The constructor registers a task type
 * for each operation kind with the session's operation host. It then builds a single schema
 * compare operation and passes it to the refresh, commit and get-latest helpers. The Execute
 * overrides forward to those helpers with a ComparisonInfo that sets the action and its direction.
 * IncludeObjects and InvertObjects move items out of the result list into the source or target
 * list.
 */
using System.Collections.Generic;
using AlgorithmKinds;
using App.CheckIn;
using App.Comparison;
using App.Comparison.Tasks;
using CancellableOperations;
using CompareSync;
using ComparisonItems;
using ComparisonInfos;
using DatabaseCompare.Commands;
using DataSourceTypes;
using Devart.Shell;
using App.Uninitialized;
using App.LoadObjects;
using OperationKinds;
using OperationsBase;
using App.Revert;
using SchemaComparison;
using SchemaSynchronization;
using SourceControl.LinkModels;
using SourceControl.Operations;
using SourceControlSync;

namespace SourceControl.Integration
{
    internal class SourceControlModule : ISourceControlOperations
    {
        /// <summary>
        /// These helpers are built once in the constructor and reused for every run.
        /// </summary>
        private DatabaseRefreshOperation refreshOperation;
        private SchemaCompareOperation compareOperation;
        private UpdateDfTask commitTask;
        private DatabaseCompareTask getLatestTask;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SourceControlModule(IIocContainer container, LinkModel linkModel)
                : base(container, linkModel)
        {
            // Each operation kind maps to the task type the host uses for it. ThreeWay compare
            // maps to ThreeWayCompareCommand.
            this.Session().OperationHost.Register(SourceControlOperation.Compare, typeof (SchemaComparisonTask), 2);
            this.Session().OperationHost.Register(SourceControlOperation.Synchronize, typeof(SchemaSynchronizationTask), 1);
            this.Session().OperationHost.Register(SourceControlOperation.RefreshRepository, typeof(LoadObjectsTask), 2);
            this.Session().OperationHost.Register(SourceControlOperation.Checkin, typeof(CheckInTask), 1);
            this.Session().OperationHost.Register(SourceControlOperation.Revert, typeof(RevertTask), 1);
            this.Session().OperationHost.Register(SourceControlOperation.Dummy, typeof(EmptyTask), 1);
            this.Session().OperationHost.Register(SourceControlOperation.Checkout, typeof(CheckOutOperation), 1);
            this.Session().OperationHost.Register(SourceControlOperation.ThreeWayCompare, typeof(ThreeWayCompareCommand), 1);

            // compareOperation has to exist before the other three helpers, since each of them
            // takes it.
            this.compareOperation = new SchemaCompareOperation(this.Links(), this.Session());
            this.refreshOperation = new DatabaseRefreshOperation(this.Links(), this.Session(), this.compareOperation);
            this.commitTask = new UpdateDfTask(this.Links(), this.Session(), this.compareOperation);
            this.getLatestTask = new DatabaseCompareTask(this.Links(), this.Session(), this.compareOperation);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteRefresh(CancellableOperation operation)
        {
            // Refresh runs with no source or target kind.
            this.refreshOperation.Run(operation, new ComparisonInfo(SourceControlAction.Refresh, SourceObjectKind.None, SourceObjectKind.None));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteCommit(CancellableOperation operation)
        {
            // Commit compares the database (source) against the source folder (target).
            this.commitTask.Run(operation, new ComparisonInfo(SourceControlAction.Commit, SourceObjectKind.Database, SourceObjectKind.SourceFolder));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteGetLatest(CancellableOperation operation)
        {
            // Get latest uses the reverse direction: the source folder is the source and the
            // database is the target.
            this.getLatestTask.Run(operation, new ComparisonInfo(SourceControlAction.GetLatest, SourceObjectKind.SourceFolder, SourceObjectKind.Database));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteNoOperation(CancellableOperation operation)
        {
            
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void IncludeObjects(IEnumerable<ComparisonItem> objects)
        {
            // Each included item is added to the source list and removed from the result list, so
            // it appears in only one of them.
            foreach (ComparisonItem comparisonItem in objects)
            {
                this.Links().GetSourceItems().Add(comparisonItem);
                this.Links().GetResultItems().Remove(comparisonItem);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InvertObjects(IEnumerable<ComparisonItem> objects)
        {
            foreach (ComparisonItem comparisonItem in objects)
            {
                // Each item is inverted before it is added to the target list, then removed from
                // the result list.
                ComparisonItem.Invert(comparisonItem);
                this.Links().GetTargetItems().Add(comparisonItem);
                this.Links().GetResultItems().Remove(comparisonItem);
            }
        }
    }
}

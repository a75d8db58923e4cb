/*
 * Gathers dependency information for a Commit or GetLatest action. BuildTasks decides which steps
 * are needed. The database gets a dependency build while the context has no outgoing dependencies,
 * and the source folder gets one while it has no incoming dependencies. When the options include
 * dependencies, a comparison and an additional-dependencies lookup are added, facing the direction
 * of the operation set through SetOperation. Execute runs the builds and the comparison
 * concurrently, waits for all of them, then uses the comparison result to look up additional
 * dependencies and appends them to the batch's Result. A null ComparisonInfo field marks a step
 * Execute skips, so BuildTasks must run first.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;

using Devart.SytaTor.Compare;

using ComparisonInfos;
using OperationKinds;
using DataSourceTypes;
using SourceControlTasks;
using AlgorithmKinds;
using ISchemaComparisonObject = Devart.SytaTor.Compare.ISchemaComparisonObject;
using SchemaComparisonBatch = SchemaComparison.SchemaComparisonBatch;
using IComparisonResult = Devart.SytaTor.Compare.IComparisonResult;
using CancellableOperation = CancellableOperations.CancellableOperation;
using OperationRunner = VersionControl.Operations.OperationRunner;
using Tasks.Execution;
using VersionControlSession = VersionControl.Session.VersionControlSession;
using LinkModel = SourceControl.LinkModels.LinkModel;

#endregion

namespace DependencyTasks
{
    internal class DependenciesTask : TaskRunner
    {
        private ComparisonInfo compareTask;
        private ComparisonInfo databaseDependenciesTask;
        private ComparisonInfo folderDependenciesTask;
        private ComparisonInfo additionalDependenciesTask;
        /// <summary>
        /// Must be set through SetOperation before BuildTasks when dependencies are included; any
        /// value other than Commit or GetLatest then makes BuildTasks throw ArgumentException.
        /// </summary>
        private SourceControlAction operation;

        public DependenciesTask(LinkModel e, VersionControlSession i)
            : base(e, i)
        {
        }

        public SourceControlAction GetOperation()
        {
            return operation;
        }

        public void SetOperation(SourceControlAction e)
        {
            operation = e;
        }

        protected override SourceControlAction Kind
        {
            get { return SourceControlAction.GetDependencies; }
        }

        protected override void BuildTasks(List<ISourceControlTask> tasks)
        {
            // Clears steps from an earlier BuildTasks call so Execute cannot run a step that this
            // build did not list.
            compareTask = databaseDependenciesTask = folderDependenciesTask = additionalDependenciesTask = null;

            // A database dependency build is listed only while the context holds no outgoing
            // dependencies.
            if (Context.GetOutgoingDependencies() == null)
            {
                databaseDependenciesTask = new ComparisonInfo(
                    SourceControlOperation.BuildDependencies, SourceObjectKind.Database, SourceObjectKind.None,
                    (ISourceControlTask) CurrentItem);
                tasks.Add(databaseDependenciesTask);
            }

            // Likewise, a source-folder build is listed only while incoming dependencies are null.
            if (Context.GetIncomingDependencies() == null)
            {
                folderDependenciesTask = new ComparisonInfo(
                    SourceControlOperation.BuildDependencies, SourceObjectKind.SourceFolder, SourceObjectKind.None,
                    (ISourceControlTask) CurrentItem);
                tasks.Add(folderDependenciesTask);
            }

            if (Context.Options.IncludeDependencies)
            {
            	// Commit compares the database against the source folder, and GetLatest reverses
            	// the direction; both steps of a case share that direction.
            	switch (GetOperation())
				{
                	case SourceControlAction.Commit:
                                       compareTask = new ComparisonInfo(
                                                	SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.SourceFolder,
                                                		(ISourceControlTask) CurrentItem);
                                            additionalDependenciesTask = new ComparisonInfo(
                                            	SourceControlOperation.GetAdditionalDependencies, SourceObjectKind.Database, 
                                                SourceObjectKind.SourceFolder, (ISourceControlTask) CurrentItem);
                    		break;
                	case SourceControlAction.GetLatest:
                                        compareTask = new ComparisonInfo(
                                                SourceControlOperation.Compare, SourceObjectKind.SourceFolder, 
                                                SourceObjectKind.Database, 
                                                (ISourceControlTask) CurrentItem);
                                        additionalDependenciesTask = new ComparisonInfo(
                                            SourceControlOperation.GetAdditionalDependencies, SourceObjectKind.SourceFolder, 
                                            SourceObjectKind.Database,
                                       	(ISourceControlTask) CurrentItem);
                    		break;
                	default: 
                    		// Throws after any build steps above were already added to the list,
                    		// but before the comparison steps are added.
                    		throw new System.ArgumentException();
				}
				// Both are non-null here, because every case that does not throw assigns them.
				tasks.Add(compareTask);
                tasks.Add(additionalDependenciesTask);
            }
        }

        protected override void Execute(CancellableOperation e)
        {
            IComparisonResult comparisonResult = null;

            List<Task> buildDepTasks = new List<Task>();
            // e must be a SchemaComparisonBatch or the cast throws; this is the same object as e,
            // so both cancellation token calls read one batch.
            SchemaComparisonBatch getDependentObjectsParams = (SchemaComparisonBatch) e;

            if (databaseDependenciesTask != null)
            {
                // Each step runs on its own task, and the lambda reads the field when the task
                // runs.
                buildDepTasks.Add(System.Threading.Tasks.Task.Factory.StartNew(
                      new System.Action(
                          ()
                              =>
                          OperationRunner.BuildDependencies(
                              SourceObjectKind.Database, Model.OperationHost,
                              getDependentObjectsParams.GetCancellationToken(), databaseDependenciesTask)))
                	);
            }
            if (folderDependenciesTask != null)
            {
                buildDepTasks.Add(System.Threading.Tasks.Task.Factory.StartNew(
                    new System.Action(
                        ()
                            =>
                        OperationRunner.BuildDependencies(
                            SourceObjectKind.SourceFolder,
                            Model.OperationHost, getDependentObjectsParams.GetCancellationToken(), folderDependenciesTask))));
            }

            if (compareTask != null)
            {
                buildDepTasks.Add(
                    System.Threading.Tasks.Task.Factory.StartNew(
                        new System.Action(
                            () =>
                                {
                                    // Argument order follows the direction: GetLatest puts
                                    // CheckedObjects first, and Commit puts SourceObjects first,
                                    // as CommitTask does. The result is written to the captured
                                    // local from the worker task.
                                    if (GetOperation() == SourceControlAction.GetLatest)
                                    {
                                        comparisonResult = OperationRunner.Compare(
                                            Model.CheckedObjects,
                                            Model.SourceObjects,
                                            Model.OperationHost, e.GetCancellationToken(), compareTask);
                                    }
                                    else
                                    {
                                        comparisonResult = OperationRunner.Compare(
                                            Model.SourceObjects,
                                            Model.CheckedObjects,
                                            Model.OperationHost, e.GetCancellationToken(), compareTask);
                                    }
                                })));
            }

            // Blocks until every started task ends; an empty array returns at once. If any task
            // faults, WaitAll throws an AggregateException and the additional-dependencies step is
            // skipped.
            System.Threading.Tasks.Task.WaitAll(buildDepTasks.ToArray());


            // This field is set only together with compareTask, so when it is non-null the awaited
            // comparison has already filled comparisonResult.
            if (additionalDependenciesTask != null)
            {
                ICollection<ISchemaComparisonObject> additionalDependencies =
                    OperationRunner.GetAdditionalDependencies(
                        comparisonResult, getDependentObjectsParams.GetObjects(),
                        additionalDependenciesTask.ParentKind,
                        Model.OperationHost, getDependentObjectsParams.GetCancellationToken(), additionalDependenciesTask);
                // Found objects are appended to the batch's Result, keeping entries already there.
                foreach (ISchemaComparisonObject sco in additionalDependencies)
                {
                    getDependentObjectsParams.Result.Add(sco);
                }
            }
        }
    }
}

namespace Tasks.Execution {
    using System;
    using System.Collections.Generic;
    using Devart.Shell.Common;
    using Devart.Shell.Utils;
    using AlgorithmKinds;
    using CancellableOperations;
    using ComparisonInfos;
    using ItemStatuses;
    using SourceControl.LinkModels;
    using SourceControl.Resources;
    using SourceControlTasks;
    using TaskHandling;
    using VersionControl.Session;

    /// <summary>
    /// Base for source-control jobs: Run reports the item as running, builds and announces the task
    /// list, calls Execute, then reports completion or failure.
    /// </summary>
    internal abstract class TaskRunner {
        private VersionControlSession model;
        private LinkModel context;
        private ComparisonInfo currentItem;

        /// <summary>
        /// Creates a runner for the link model and the session
        /// </summary>
        /// <param name="context">Link model</param>
        /// <param name="model">Version control session</param>
        protected TaskRunner(LinkModel context, VersionControlSession model) {
            SetContext(context);
            Model = model;
        }

        /// <summary>
        /// Returns version control session
        /// </summary>
        protected VersionControlSession Model {
            get { return model; }
            private set { model = value; }
        }
        /// <summary>
        /// Gets kind of the runner
        /// </summary>
        protected abstract SourceControlAction Kind { get; }

        /// <summary>
        /// Returns link model
        /// </summary>
        protected LinkModel Context {
            get { return context; }
        }

        /// <summary>
        /// Sets link model
        /// </summary>
        /// <param name="value">Link model</param>
        protected void SetContext(LinkModel value) {
            context = value;
        }
        /// <summary>
        /// Returns current item
        /// </summary>
        protected ComparisonInfo CurrentItem {
            get { return currentItem; }
            private set { currentItem = value; }
        }

        /// <summary>
        /// Runs the work item
        /// </summary>
        public void Run(CancellableOperation operation, ISourceControlTask task) {
            // The task must be a ComparisonInfo, otherwise the cast throws before anything is
            // reported.
            CurrentItem = (ComparisonInfo)task;
            try {
                ReportStage(ItemStatus.Running, null);

                // Tasks are built and handed to the handler before Execute, so the handler knows
                // the full list before any work starts.
                List<ISourceControlTask> tasks = new List<ISourceControlTask>();
                BuildTasks(tasks);
                ReportTasks(tasks);
                Tracer.WriteInfoLine("{0} is started", SourceControlTextResolver.GetAlgorithmText(Kind));

                Execute(operation);
              
                Tracer.WriteInfoLine("{0} is done", SourceControlTextResolver.GetAlgorithmText(Kind));
                ReportStage(ItemStatus.Complete, null);
            } catch (Exception e) {
                // Failures are logged with the raw enum name rather than the resolved algorithm
                // text.
                Tracer.WriteInfoLine("{0} is failed with '{1}'", Kind.ToString(), e.Message);

                // A failure after cancellation is not reported as Faulted, so a cancelled job
                // never shows an error status; the exception is still rethrown.
                if (!operation.GetCancellationToken().IsCancellationRequested)
                {
                    ReportStage(ItemStatus.Faulted, e);
                }

                throw;
            }
        }

        /// <summary>
        /// Fills the given empty list with the tasks this job will run; it is called once per Run.
        /// </summary>
        protected abstract void BuildTasks(List<ISourceControlTask> tasks);

        /// <summary>
        /// Does the job's work; any exception it throws is logged, reported as Faulted unless
        /// cancelled, and rethrown.
        /// </summary>
        protected abstract void Execute(CancellableOperation operation);

        /// <summary>
        /// Passes the built tasks to the task handler
        /// </summary>
        /// <param name="tasks">Tasks to execute</param>
        protected void ReportTasks(List<ISourceControlTask> tasks) {
            // With no handler attached, the built tasks are silently not reported.
            ITaskHandler cmc = Model.UserInterface;
            if (cmc != null) {
                cmc.ExecuteTasks(Kind, tasks);
            }
        }

        /// <summary>
        /// Inform about work item change
        /// </summary>
        /// <param name="type">Change type</param>
        /// <param name="e">Occurred exception</param>
        protected void ReportStage(ItemStatus type, Exception e = null) {
            ITaskHandler cmc = Model.UserInterface;
            // Both the handler and the current item are needed; the item's Status and Exception
            // are overwritten on each report.
            if (cmc != null && CurrentItem != null) {
                CurrentItem.Status = type;
                CurrentItem.Exception = e;
                cmc.ProcessTask(CurrentItem);
            }
        }
    }
}

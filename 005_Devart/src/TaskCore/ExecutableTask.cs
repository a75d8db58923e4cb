namespace TaskCore {
    using System;
    using System.Threading;
    using Devart.Shell.Common;
    using Devart.Shell.Utils;
    using ComparisonInfos;
    using ItemStatuses;
    using SourceControl.LinkModels;
    using SourceControl.Resources;
    using SourceControlTasks;
    using TaskHandling;
    using VersionControl.Session;

    /// <summary>
    /// Represent task behaviour
    /// </summary>
    abstract class ExecutableTask : IDisposable {
        /// <summary>
        /// Base for pooled tasks. An instance is reused across Execute calls, so per-run state such
        /// as CurrentItem is reset by each call.
        /// </summary>
        private bool disposed;
        private LinkModel context;
        private VersionControlSession model;
        private ComparisonInfo currentItem;

        /// <summary>
        /// Performs the task's work
        /// </summary>
        protected abstract void ExecuteCore(CancellationToken ct);
        /// <summary>
        /// Current constructor with input parameters
        /// </summary>
        /// <param name="context">Link model</param>
        /// <param name="model">Version control session</param>
        public ExecutableTask(LinkModel context, VersionControlSession model)
        {
            Context = context;
            Model = model;
        }

        /// <summary>
        /// Release all grabbed resources
        /// </summary>
        public void Dispose() {            
            // The flag makes repeated Dispose calls run Dispose(true) only once.
            if (!disposed) {
                Dispose(true);
            }
            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release all grabbed resources
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected virtual void Dispose(bool disposing) {
        }

        /// <summary>
        /// Returns link model
        /// </summary>
        protected LinkModel Context
        {
            get { return context; }
            private set { context = value; }
        }
        /// <summary>
        /// Returns version control session
        /// </summary>
        protected VersionControlSession Model
        {
            get { return model; }
            private set { model = value; }
        }
        /// <summary>
        /// Returns current item
        /// </summary>
        protected ComparisonInfo CurrentItem
        {
            get { return currentItem; }
            private set { currentItem = value; }
        }
        /// <summary>
        /// Begin task operation
        /// </summary>
        public void Execute(CancellationToken ct, ISourceControlTask task)
        {
            // A token cancelled before the start throws here without any status report.
            ct.ThrowIfCancellationRequested();
            // The task must be a ComparisonInfo; the cast throws otherwise.
            CurrentItem = (ComparisonInfo)task;

            // Running is reported outside the try, so a failure in this report is neither logged
            // nor reported as Faulted.
            ReportStage(ItemStatus.Running);
            try
            {
                Tracer.WriteInfoLine("{0} is started", SourceControlTextResolver.GetTaskInfoText(task));

                ExecuteCore(ct);

                Tracer.WriteInfoLine("{0} is done", SourceControlTextResolver.GetTaskInfoText(task));
                ReportStage(ItemStatus.Complete);
            }
            catch (Exception e) {

                Tracer.WriteInfoLine("{0} is failed with {1}", SourceControlTextResolver.GetTaskInfoText(task), e.Message);

                // A cancelled run is not marked Faulted; the exception still propagates.
                if (!ct.IsCancellationRequested)
                {
                    ReportStage(ItemStatus.Faulted, e);
                }
                throw;
            }
        }

        /// <summary>
        /// Inform about work item change 
        /// </summary>
        /// <param name="type">Change type</param>
        /// <param name="e">Occurred exception</param>
        protected void ReportStage(ItemStatus type, Exception e = null)
        {
            ITaskHandler cmc = Model.UserInterface;
            // Unlike TaskRunner, this does not check CurrentItem for null. It is set in Execute
            // before any report.
            if (cmc != null)
            {
                CurrentItem.Status = type;
                CurrentItem.Exception = e;
                cmc.ProcessTask(CurrentItem);
            }
        }
    }
}

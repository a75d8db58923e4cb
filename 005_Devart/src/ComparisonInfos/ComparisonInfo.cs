namespace ComparisonInfos
{
    using System;
    using AlgorithmKinds;
    using DataSourceTypes;
    using ItemStatuses;
    using OperationKinds;
    using SourceControlTasks;

    /// <summary>
    /// A step of a source control job: an operation (or a whole action) on an object kind, with the
    /// kind it is compared or synchronized with, under its parent step. The runner sets its Status
    /// and Exception as the step goes.
    /// </summary>
    internal class ComparisonInfo : ISourceControlTask
    {
        private readonly SourceControlOperation operation;
        private readonly SourceControlAction action;
        private readonly SourceObjectKind objectKind;
        private readonly SourceObjectKind parentKind;
        private readonly ISourceControlTask parent;

        /// <summary>A whole action, such as a refresh or a commit.</summary>
        public ComparisonInfo(SourceControlAction action, SourceObjectKind objectKind, SourceObjectKind parentKind, ISourceControlTask parent = null)
        {
            this.operation = SourceControlOperation.None;
            this.action = action;
            this.objectKind = objectKind;
            this.parentKind = parentKind;
            this.parent = parent;
        }

        /// <summary>One operation of the parent's action.</summary>
        public ComparisonInfo(SourceControlOperation operation, SourceObjectKind objectKind, SourceObjectKind parentKind, ISourceControlTask parent)
        {
            this.operation = operation;
            this.action = parent != null ? parent.Action : SourceControlAction.None;
            this.objectKind = objectKind;
            this.parentKind = parentKind;
            this.parent = parent;
        }

        public SourceControlOperation Operation
        {
            get { return operation; }
        }

        public SourceObjectKind ObjectKind
        {
            get { return objectKind; }
        }

        public SourceObjectKind ParentKind
        {
            get { return parentKind; }
        }

        public SourceControlAction Action
        {
            get { return action; }
        }

        public ISourceControlTask Parent
        {
            get { return parent; }
        }

        public ItemStatus Status { get; set; }

        public Exception Exception { get; set; }

        public ItemStatus Result
        {
            get { return Status; }
        }

        public Exception Error
        {
            get { return Exception; }
        }
    }
}

namespace OperationsBase
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using AlgorithmKinds;
    using App.SchemaSync;
    using CancellableOperations;
    using ComparisonInfos;
    using ComparisonItems;
    using DataSourceTypes;
    using DependencyComparison;
    using DependencyTasks;
    using Devart.Shell;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using EmptyOperations;
    using NamedObjectBatches;
    using ObjectBatchJobs;
    using OperationKinds;
    using SchemaComparison;
    using SourceControl.LinkModels;
    using TaskHandling;
    using VersionControl.Session;

    /// <summary>
    /// The source control jobs of a link, run one at a time on the caller's thread: refresh (which
    /// sorts the objects into local changes, remote changes and conflicts), commit, get latest, the
    /// dependencies of chosen objects and the resolving of conflicts. A workflow model says how each
    /// job runs.
    /// </summary>
    internal abstract class ISourceControlOperations : IDisposable
    {
        private readonly VersionControlSession session;
        private readonly LinkModel links;
        private CancellationTokenSource cancellation;

        protected ISourceControlOperations(IIocContainer container, LinkModel linkModel)
        {
            links = linkModel;
            session = new VersionControlSession(container, linkModel);
            session.OperationHost.Register(SourceControlOperation.BuildDependencies, typeof(DependencyComparisonTask), 2);
            session.OperationHost.Register(SourceControlOperation.GetAdditionalDependencies, typeof(SchemaSyncTask), 1);
        }

        protected VersionControlSession Session()
        {
            return session;
        }

        protected LinkModel Links()
        {
            return links;
        }

        /// <summary>Sets who is told of the steps of the jobs.</summary>
        public void SetTaskHandler(ITaskHandler handler)
        {
            session.UserInterface = handler;
        }

        /// <summary>Sets where the errors of reading objects go.</summary>
        public void SetErrorProvider(IErrorProvider provider)
        {
            session.ErrorProvider = provider;
        }

        protected abstract void ExecuteRefresh(CancellableOperation operation);

        protected abstract void ExecuteCommit(CancellableOperation operation);

        protected abstract void ExecuteGetLatest(CancellableOperation operation);

        protected abstract void ExecuteNoOperation(CancellableOperation operation);

        /// <summary>Makes the items local changes.</summary>
        protected abstract void IncludeObjects(IEnumerable<ComparisonItem> objects);

        /// <summary>Makes the items remote changes.</summary>
        protected abstract void InvertObjects(IEnumerable<ComparisonItem> objects);

        /// <summary>Reads the database and the repository again and sorts their objects.</summary>
        public void RefreshUncommittedAndOutdatedCollections()
        {
            Run(ExecuteRefresh, new EmptyCancellableOperation());
            SortResultItems();
        }

        /// <summary>Commits the local changes of the items with the comment.</summary>
        public void CommitChanges(IEnumerable<ComparisonItem> items, string comment)
        {
            Run(ExecuteCommit, new NamedObjectBatch(items.ToList(), comment));
        }

        /// <summary>Applies the remote changes of the items to the database.</summary>
        public void GetLatestObjects(IEnumerable<ComparisonItem> items)
        {
            Run(ExecuteGetLatest, new ObjectBatchJob(items.ToList()));
        }

        /// <summary>The objects that the items depend on and that a commit or get latest of them needs; null when the link doesn't include dependencies.</summary>
        public ICollection<ISchemaComparisonObject> WaitDependentObjects(IEnumerable<ComparisonItem> items, SourceControlAction action)
        {
            if (!links.Options.IncludeDependencies)
                return null;
            var result = new List<ISchemaComparisonObject>();
            var task = new DependenciesTask(links, session);
            task.SetOperation(action);
            var batch = new SchemaComparisonBatch(items.ToList(), result);
            Run(operation => task.Run(operation, new ComparisonInfo(SourceControlAction.GetDependencies, SourceObjectKind.None, SourceObjectKind.None)), batch);
            return result;
        }

        /// <summary>Keeps the database's side of the conflicts: they become local changes.</summary>
        public void ResolveConflictMine(IEnumerable<ComparisonItem> items)
        {
            IncludeObjects(items.ToList());
        }

        /// <summary>Takes the repository's side of the conflicts: they become remote changes.</summary>
        public void ResolveConflictTheirs(IEnumerable<ComparisonItem> items)
        {
            InvertObjects(items.ToList());
        }

        /// <summary>Stops the running job (the progress view's Cancel).</summary>
        public void ShowControlManager()
        {
            CancellationTokenSource source = cancellation;
            if (source != null)
                source.Cancel();
        }

        /// <summary>Stops the running job as the document closes.</summary>
        public void Close()
        {
            ShowControlManager();
        }

        public void Dispose()
        {
            session.Dispose();
        }

        private void Run(Action<CancellableOperation> job, CancellableOperation operation)
        {
            cancellation = new CancellationTokenSource();
            operation.SetCancellationToken(cancellation.Token);
            try
            {
                job(operation);
            }
            catch (AggregateException e)
            {
                Exception inner = e.Flatten().InnerExceptions.FirstOrDefault(x => !(x is OperationCanceledException)) ?? e.Flatten().InnerExceptions.First();
                throw inner is OperationCanceledException ? new OperationCanceledException(inner.Message, inner) : (Exception)new InvalidOperationException(inner.Message, inner);
            }
            finally
            {
                cancellation = null;
            }
        }

        /// <summary>
        /// Sorts the items a three-way refresh leaves to decide: the unchanged ones are dropped; of an
        /// object changed on one side only, a database side still like the base makes a remote
        /// change and a repository side still like the base a local change; the rest stay conflicts.
        /// </summary>
        private void SortResultItems()
        {
            IList<IDbObject> baseObjects = session.TargetObjects;
            if (baseObjects == null)
                return;
            foreach (ComparisonItem item in links.GetResultItems().Where(i => i.IsUnchanged()).ToList())
                links.GetResultItems().Remove(item);
            var local = new List<ComparisonItem>();
            var remote = new List<ComparisonItem>();
            ISchemaComparisonOptions options = links.Options.SchemaComparisonOptions;
            foreach (ComparisonItem item in links.GetResultItems())
            {
                IDbObject dbObject = item.GetDbObject();
                IDbObject baseObject = baseObjects.FirstOrDefault(o => SchemaComparison.SameName(o, dbObject));
                if (baseObject == null)
                    continue;
                if (item.Source() != null && SchemaComparison.SameScript(item.Source(), baseObject, options))
                    remote.Add(item);
                else if (item.Destination() != null && SchemaComparison.SameScript(item.Destination(), baseObject, options))
                    local.Add(item);
            }
            IncludeObjects(local);
            InvertObjects(remote);
        }
    }
}

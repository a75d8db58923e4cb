/*
 * Runs schema synchronization from an existing comparison result; the source kind decides which
 * metadata provider, strategy and dependency lists are used. The constructor resolves two named
 * strategies once: a direct one for databases and a script-folder one for both folder kinds.
 * ExecuteCore passes control to HandleSourceType. InitializeSchemaSynchronization resolves a fresh
 * synchronization and wires it up, and it must run before HandleDependencyOptions, which reads the
 * field it sets. The remaining helpers turn a map of file actions into revision items and record
 * comparison errors.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using SourceControl.Comparison;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace SchemaSynchronization
{
    internal partial class SchemaSynchronizationTask : ExecutableTask
    {
        /// <summary>
        /// Null until InitializeSchemaSynchronization runs, and replaced on every call to it.
        /// </summary>
        private ISchemaSynchronization schemaSynchronization;
        /// <summary>
        /// Both strategies are resolved by name once per task and reused on later runs; the source
        /// kind picks one of them.
        /// </summary>
        private readonly ISchemaSynchronizationStrategy dbSynchronizationStrategy;
        private readonly ISchemaSynchronizationStrategy scriptFolderSynchronizationStrategy;
        private DataSourceTypes.SourceObjectKind synchronizationType;
        private IList<Devart.SytaTor.VersionControl.IRevisionItem> revisionItems;

        public SchemaSynchronizationTask(
            LinkModel scriptBuilder, VersionControlSession view)
            : base(scriptBuilder, view)
        {
            dbSynchronizationStrategy = view.Container
                                            .Resolve<IComparisonService>()
                                            .Container
                                            .Resolve
                                            <ISchemaSynchronizationStrategy>(
                                                "DirectSynchronizationStrategy");
            scriptFolderSynchronizationStrategy = view.Container
                                                      .Resolve<IComparisonService>()
                                                      .Container
                                                      .Resolve
                                                      <ISchemaSynchronizationStrategy>(
                                                          "ScriptFolderSynchronizationStrategy");
        }

        public DataSourceTypes.SourceObjectKind GetComparisonSource()
        {
            return synchronizationType;
        }

        public void SetComparisonSource(DataSourceTypes.SourceObjectKind value)
        {
            synchronizationType = value;
        }

        /// <summary>
        /// Must be assigned before InitializeSchemaSynchronization, which passes it to Initialize.
        /// </summary>
        public Devart.SytaTor.Compare.IComparisonResult ComparisonResult { get; set; }

        public IList<Devart.SytaTor.VersionControl.IRevisionItem> GetRevisionItems()
        {
            return revisionItems;
        }

        public void SetRevisionItems(IList<Devart.SytaTor.VersionControl.IRevisionItem> value)
        {
            revisionItems = value;
        }

        protected override void ExecuteCore(
            System.Threading.CancellationToken cancellationToken)
        {
            HandleSourceType(cancellationToken);
        }

        private void InitializeSchemaSynchronization()
        {
            schemaSynchronization = Model.Container
                                           .Resolve<IComparisonService>().Container
                                           .Resolve
                                           <ISchemaSynchronization>();
            // This provider describes the objects taken from the context; the second provider
            // passed to Initialize depends on the source kind.
            IDbObjectsMetadataProvider metadataProvider =
                ComparisonHelpers
                    .CreateDbObjectsMetadataProvider(Model.Container, Context);

            // The arguments are evaluated before the call, so an unknown source kind throws
            // ArgumentException inside GetMetadataProvider, before Initialize and the switch below
            // run.
            schemaSynchronization.Initialize(
                ComparisonResult, Context.Options.SchemaComparisonOptions,
                metadataProvider, GetMetadataProvider(GetComparisonSource()));

            // Only Database copies dependency lists from the context, incoming ones as source and
            // outgoing ones as target; the folder kinds leave them as they are.
            switch (GetComparisonSource())
            {
                case DataSourceTypes.SourceObjectKind.Database:
                    schemaSynchronization.SynchronizationStrategy = dbSynchronizationStrategy;
                    schemaSynchronization.SourceDependencies =
                        Context.GetIncomingDependencies();
                    schemaSynchronization.TargetDependencies =
                        Context.GetOutgoingDependencies();
                    break;
                case DataSourceTypes.SourceObjectKind.DatabaseFolder:
                case DataSourceTypes.SourceObjectKind.SourceFolder:
                    schemaSynchronization.SynchronizationStrategy =
                        scriptFolderSynchronizationStrategy;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        private void HandleDependencyOptions()
        {
            // DatabaseFolder shares the strategy of SourceFolder, but additional dependencies are
            // updated only for Database and SourceFolder.
            if (GetComparisonSource() == DataSourceTypes.SourceObjectKind.Database ||
                GetComparisonSource() == DataSourceTypes.SourceObjectKind.SourceFolder)
            {
                schemaSynchronization.UpdateAdditionalDependencies();

                foreach (
                    Devart.SytaTor.Compare.ISchemaComparisonObject item in
                        schemaSynchronization.GetAdditionalDependencies())
                {
                    // The flag can only become true: an object marked for the script, for example
                    // IncludeInScript true with IncludedAsDependency false, ends up marked as a
                    // dependency, and an object already marked stays marked.
                    item.IncludedAsDependency = item.IncludeInScript ||
                                                item.IncludedAsDependency;
                }
            }
        }

        private IMetadataProvider GetMetadataProvider(DataSourceTypes.SourceObjectKind type)
        {
            // Both folder kinds take server information from the link's connection support and the
            // database name from the link. SourceFolder reads its path from the link,
            // DatabaseFolder from the options.
            switch (type)
            {
                case DataSourceTypes.SourceObjectKind.Database:
                    return
                        ComparisonHelpers.CreateDatabaseMetadataProvider(
                            Model.Container,
                            Context.GetLinkInfo().FindConnectionSupport(),
                            Context.GetLinkInfo().Database);
                case DataSourceTypes.SourceObjectKind.SourceFolder:
                    return
                        ComparisonHelpers.CreateScriptFolderMetadataProvider(
                            Model.Container,
                            Context.GetLinkInfo().SourceFolderPath,
                            Context.GetLinkInfo().FindConnectionSupport().ServerInformation,
                            Context.GetLinkInfo().Database);
                case DataSourceTypes.SourceObjectKind.DatabaseFolder:
                    return
                        ComparisonHelpers.CreateScriptFolderMetadataProvider(
                            Model.Container, Context.Options.DatabaseFolderPath,
                            Context.GetLinkInfo().FindConnectionSupport().ServerInformation,
                            Context.GetLinkInfo().Database);
                default:
                    throw new ArgumentException();
            }
        }

        // ReSharper disable once ReturnTypeCanBeEnumerable.Local
        private List<Devart.SytaTor.VersionControl.IRevisionItem> ConvertDictionaryToVersionItemsList(IDictionary<string, int> fileActions, System.Threading.CancellationToken cancellationToken)
        {
            var result = new List<Devart.SytaTor.VersionControl.IRevisionItem>();
            // One item per dictionary entry, in the dictionary's enumeration order: the key
            // becomes the item's path and the value is mapped to a change type.
            foreach (var pair in fileActions)
            {
                result.Add(new Devart.SytaTor.VersionControl.RevisionItem(Devart.SytaTor.VersionControl.RevisionItemType.ServerFile, ConvertToActionType(pair.Value), string.Empty, pair.Key, null));
            }

            return result;
        }

        private static Devart.SytaTor.VersionControl.ChangeType ConvertToActionType(int action)
        {
            // The codes map as 1 to Added, 2 to Deleted and 3 to Modified. Any other code, zero
            // included, throws NotImplementedException, which ends the conversion and drops the
            // list built so far.
            switch (action)
            {
                case 1:
                    return Devart.SytaTor.VersionControl.ChangeType.Added;
                case 2:
                    return Devart.SytaTor.VersionControl.ChangeType.Deleted;
                case 3:
                    return Devart.SytaTor.VersionControl.ChangeType.Modified;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// OnComparisonError has the sender-and-arguments shape of an event handler for comparison
        /// errors.
        /// </summary>
        private sealed class ErrorHandler
        {
            /// <summary>
            /// Only the latest captured error is kept, since each one overwrites the one before; it
            /// stays null if none arrives.
            /// </summary>
            public Devart.Shell.IError error;

            public void OnComparisonError(object sender, Devart.SytaTor.Compare.ComparisonErrorEventArgs e)
            {
                // Schema, data and general errors are recorded and marked as ignored and handled;
                // errors of any other category leave Action and Handled as they are.
                if (e.ErrorCategory == Devart.Shell.ErrorCategory.SchemaError ||
                    e.ErrorCategory == Devart.Shell.ErrorCategory.DataError ||
                    e.ErrorCategory == Devart.Shell.ErrorCategory.Error)
                {
                    error = new Devart.Shell.Utils.Error(
                        null, e.ErrorCategory, e.ErrorMessage, null, null);
                    e.Action = Devart.SytaTor.ErrorAction.Ignore;
                    e.Handled = true;
                }
            }
        }
    }
}

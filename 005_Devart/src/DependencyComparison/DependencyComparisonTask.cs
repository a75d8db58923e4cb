/*
 * Computes object dependencies for a link through a resolved dependency builder, picking a folder
 * or a database path from Source. ExecuteCore runs the folder path on the session's checked
 * objects and stores the result as incoming dependencies, or runs the database path on the
 * session's source objects and stores it as outgoing dependencies. Both paths open the link's
 * connection, group the objects by type and hand both to the builder before asking it to build.
 */
namespace DependencyComparison {
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Devart;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using Devart.SytaTor.Data;
    using DataSourceTypes;
    using SourceControl.LinkModels;
    using TaskCore;
    using VersionControl.Session;

    #region workers

    internal class DependencyComparisonTask : ExecutableTask {
        /// <summary>
        /// Chosen through SetSource, which must be called before execution so that ExecuteCore
        /// takes the intended branch.
        /// </summary>
        private SourceObjectKind source;
        public DependencyComparisonTask(LinkModel context, VersionControlSession model) : base(context, model) {
        }
        public SourceObjectKind Source {
            get { return source; }
        }
        public void SetSource(SourceObjectKind value) {
            source = value;
        }
        protected override void ExecuteCore(CancellationToken ct) {
            // The source kind picks the named builder registration, the object list taken from the
            // session and which side of the context receives the result.
            switch (Source) {
            case SourceObjectKind.SourceFolder:
                Context.SetIncomingDependencies(BuildFolderDependencies(Model.Container.Resolve<IDependencyBuilder>("Folder"), Model.CheckedObjects));
                break;
            case SourceObjectKind.Database:
                Context.SetOutgoingDependencies(BuildDatabaseDependencies(Model.Container.Resolve<IDependencyBuilder>("Database"), Model.SourceObjects));
                break;
            default:
                // Any kind other than folder or database has no builder path and fails the task.
                throw new ArgumentException();
            }
        }

        private IDictionary<IDbObject, IList<DependencyInfo>> BuildDatabaseDependencies(IDependencyBuilder dependencyBuilder, IList<IDbObject> dbObjects)
        {
            // The connection comes from the link info and must exist, otherwise the guard throws
            // before anything is opened.
            IDataConnectionSupport connection = Context.GetLinkInfo().FindConnectionSupport();
            Guard.ArgumentNotNull(connection, "connection");
            connection.Open();
            // The builder gets a single-element database list, the objects grouped by type, the
            // open connection and its server information.
            dependencyBuilder.Initialize(new string[]
                {
                    Context.GetLinkInfo().Database
                },
                GroupByObjectType(dbObjects),
                connection, connection.ServerInformation,
                (IDbConnectionExtension)null,
                Context.Options.SchemaComparisonOptions
                );
            return dependencyBuilder.BuildDependencies();
        }

        private IDictionary<IDbObject, IList<DependencyInfo>> BuildFolderDependencies(IDependencyBuilder dependencyBuilder, IList<IDbObject> dbObjects)
        {
            // Even the folder path needs an open connection, because the builder is given its
            // server information.
            IDataConnectionSupport connection = Context.GetLinkInfo().FindConnectionSupport();
            Guard.ArgumentNotNull(connection, "connection");
            connection.Open();
            // Unlike the database path, no connection is passed here, only the server information,
            // so the builder works on the given objects alone.
            dependencyBuilder.Initialize(new string[]
                {
                    Context.GetLinkInfo().Database
                },
                GroupByObjectType(dbObjects),
                (IDataConnectionSupport)null, connection.ServerInformation,
                (IDbConnectionExtension)null,
                Context.Options.SchemaComparisonOptions
                );

            return dependencyBuilder.BuildDependencies();
        }

        /// <summary>
        /// Groups objects by their ObjectType string, keeping input order inside each group; for
        /// example [Table A, View B, Table C] gives Table: [A, C] and View: [B]. An empty list
        /// yields an empty dictionary.
        /// </summary>
        private IDictionary<string, IList<IDbObject>> GroupByObjectType(IList<IDbObject> list)
        {
            Dictionary<string, IList<IDbObject>> splitted = new Dictionary<string, IList<IDbObject>>();
            for (int i = 0; i < list.Count; i++)
            {
                IDbObject temp = list[i];
                IList<IDbObject> list2 = null;
                if (splitted.ContainsKey(temp.ObjectType))
                {
                    list2 = splitted[temp.ObjectType];
                }
                else
                {
                    // The new list is stored and assigned in one step so the add below uses it on
                    // a key's first occurrence.
                    splitted.Add(temp.ObjectType, list2 = new List<IDbObject>());
                }
                list2.Add(temp);
            }
            return splitted;
        }
    }
    #endregion
}

/*
 * Collects a database's objects from a repository into one flat list, builds the metadata
 * providers used for comparison, and matches comparison results against a set of checked items.
 * GetDbObjects visits each database root, keeping only the one whose name matches schemaName when
 * that is given. For each kept database it runs two fill passes that share one result list. The
 * database object itself is not added to the list; it only becomes the Database property of the
 * objects that are added. Each provider factory resolves its provider from the comparison
 * service's own container and sets its properties before returning it. Matching treats two objects
 * as equal when their names and schema names agree case-insensitively and their object types are
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjectModels;
using Devart.Shell.Common;
using Devart.Shell.Utils;
using ComparisonItems;
using SourceControl.LinkModels;

namespace SourceControl.Comparison {
	internal static class ComparisonHelpers {
		/// <summary>
		/// Perform exhaustive request to IDbObjectRepository to retrieve all required IDbObjects.
		/// Additionally filters out system objects.
		/// </summary>
		/// <param name="schemaName">database name to filter by. Null by default. If null - will not filter.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static IList<IDbObject> GetDbObjects(IDbObjectRepository dbObjectRepository,
													 IIocContainer iocContainer, IServerInformation serverVersion, string schemaName = null) {
			Tracer.WriteInfoLine("Source Control ComparisonUtils.GetDbObjects is started");
			List<IDbObject> dbObjects = new List<IDbObject>();

			ISchemaObjectNameConverter schemaObjectNameConverter = iocContainer.Resolve<ISchemaObjectNameConverter>();
			IDbObjectTransformer dbObjectTransformer = iocContainer.Resolve<IDbObjectTransformer>();
			ISystemObjectRemover systemObjectRemover = iocContainer.Resolve<ISystemObjectRemover>();
			// The predicate returns true for a system object that must be left out; both fill
			// passes check it before adding an object.
			Predicate<IDbObject> removerPredicate = systemObjectRemover.CreateSystemObjectRemover();

			foreach (IDbObjectModel dbObjectModel in dbObjectRepository.GetRootObjects(DbObjectType.Database)) {
				// The comparer returns 0 on a match, ignoring case and accepting a quoted
				// identifier; with schemaName null every database root is processed.
				if (schemaName == null || schemaObjectNameConverter.Compare(dbObjectModel.Name, schemaName, ValidateOptions.IgnoreCase | ValidateOptions.AllowQuotedId) == 0) {
					IDbObject dbObject = dbObjectTransformer.ToDbObjectFromModel(iocContainer, dbObjectModel, serverVersion);
					
					// Database-level objects are added first, so the schema pass's FullName check
					// already sees them and skips a schema member with the same full name.
					FillDatabaseObjectsListWithObjects(dbObjectModel, dbObject, dbObjects, iocContainer, serverVersion, dbObjectTransformer, removerPredicate);
					FillDatabaseObjectsList(dbObjectModel, dbObject, dbObjects, iocContainer, serverVersion, dbObjectTransformer, removerPredicate);
				}
			}
			Tracer.WriteInfoLine("Source Control ComparisonUtils.GetDbObjects is done");
			return dbObjects;
		}

		/// <summary>
		/// Fills databaseObjectsList with the database-level objects that don't belong to any schema:
		/// trigger, assembly, fulltext catalog, message type, queue, contract, service, route, remote service binding, event notification, fulltext stoplist,
		/// partition scheme, partition function, user, application role, database role, search property list.
		/// Sets their Database property. System objects and objects already in the list are skipped.
		/// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private static void FillDatabaseObjectsListWithObjects(IDbObjectModel databaseObjectModel, IDbObject databaseDbObject, List<IDbObject> dbObjects,
													   IIocContainer iocContainer, IServerInformation serverVersion, IDbObjectTransformer dbObjectTransformer, Predicate<IDbObject> removerPredicate) {
			// These flags are OR-ed into one mask, so a single GetMembersByMask call returns
			// members of any of the listed types.
			DbObjectType objectsType = DbObjectType.Trigger |
										DbObjectType.Assembly |
										DbObjectType.FulltextCatalog |
										DbObjectType.MessageType |
										DbObjectType.Queue |
										DbObjectType.Contract |
										DbObjectType.Service |
										DbObjectType.Route |
										DbObjectType.RemoteServiceBinding |
										DbObjectType.EventNotification |
										DbObjectType.FulltextStoplist |
										DbObjectType.PartitionScheme |
										DbObjectType.PartitionFunction |
										DbObjectType.User |
										DbObjectType.ApplicationRole |
										DbObjectType.DatabaseRole |
										DbObjectType.SearchPropertyList;
			foreach (IDbObjectModel dbObjectModel in databaseObjectModel.Members.GetMembersByMask(objectsType)) {
				IDbObject dbObject = dbObjectTransformer.ToDbObjectFromModel(iocContainer, dbObjectModel, serverVersion);

				// Duplicates are detected by FullName across everything gathered so far, including
				// objects from earlier databases.
				bool alreadyExists = dbObjects.Any(o => o.FullName == dbObject.FullName);
				if (removerPredicate != null && (removerPredicate(dbObject) || alreadyExists)) {
					continue;
				}

				((DbObject)dbObject).Database = databaseDbObject;
				dbObjects.Add(dbObject);
			}
		}

		/// <summary>
		/// Fills databaseObjectsList with the schemas of the database and the objects of each schema.
		/// Sets the Database property of the schema objects. System objects are skipped,
		/// schema objects already in the list are not added again.
		/// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private static void FillDatabaseObjectsList(IDbObjectModel databaseObjectModel, IDbObject databaseDbObject, List<IDbObject> dbObjects,
													  IIocContainer iocContainer, IServerInformation serverVersion, IDbObjectTransformer dbObjectTransformer, Predicate<IDbObject> removerPredicate) {
			DbObjectType objectsType;

			// For each schema, the schema object is added first and then its members, so a schema
			// always comes before its own objects in the list.
			foreach (IDbObjectModel dbSchemaModel in databaseObjectModel.Members.GetMembersOfType(DbObjectType.Schema)) {
				IDbObject databaseSchemaDbObject = dbObjectTransformer.ToDbObjectFromModel(iocContainer, dbSchemaModel, serverVersion);
				// The schema itself is only checked against the system-object predicate, with no
				// FullName duplicate check.
				if (removerPredicate == null || !removerPredicate(databaseSchemaDbObject)) {
					dbObjects.Add(databaseSchemaDbObject);
				}

				// XOR clears each of the two flags from All, which works only because both bits
				// are set in All; applying XOR to a bit that is clear would set it instead.
				objectsType = DbObjectType.All ^ DbObjectType.ExtendedProperty ^ DbObjectType.Trigger; //all except extended properties and triggers
				foreach (IDbObjectModel dbObjectModel in dbSchemaModel.Members.GetMembersByMask(objectsType)) {
					IDbObject dbObject = dbObjectTransformer.ToDbObjectFromModel(iocContainer, dbObjectModel, serverVersion);
					bool alreadyExists = dbObjects.Any(o => o.FullName == dbObject.FullName);

					// System objects are dropped before the duplicate check matters, and the
					// FullName check below applies even when no predicate exists.
					if (removerPredicate != null && removerPredicate(dbObject)) {
						continue;
					}

					if (!alreadyExists) {
						((DbObject)dbObject).Database = databaseDbObject;
						dbObjects.Add(dbObject);
					}
				}
			}
		}


		/// <summary>
		/// Builds a provider for objects held in memory: Objects starts as an empty dictionary for
		/// the caller to fill. Server information comes from the link's connection support, and the
		/// link's database name becomes the SchemaName.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static IDbObjectsMetadataProvider CreateDbObjectsMetadataProvider(IIocContainer iocContainer, 
			LinkModel linkModel) {
			var comparisonService = iocContainer.Resolve<IComparisonService>();
			var metadataProvider = comparisonService.Container.Resolve<IDbObjectsMetadataProvider>();
			metadataProvider.Objects = new Dictionary<string, IList<IDbObject>>();
			metadataProvider.SetServerInformation(linkModel.GetLinkInfo().FindConnectionSupport().ServerInformation);
			metadataProvider.SchemaName = linkModel.GetLinkInfo().Database;
			return metadataProvider;	
		}

		/// <summary>
		/// Builds a provider that reads scripts from the folder at path; schemaName and the server
		/// information are passed through unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static IScriptFolderMetadataProvider CreateScriptFolderMetadataProvider(
			IIocContainer iocContainer, string path, IServerInformation serverVersion, string schemaName) {
			var comparisonService = iocContainer.Resolve<IComparisonService>();
			IScriptFolderMetadataProvider metadataProvider = comparisonService.Container.Resolve<IScriptFolderMetadataProvider>();
			metadataProvider.FolderPath = path;
			metadataProvider.SetServerInformation(serverVersion);
			metadataProvider.SchemaName = schemaName;
			return metadataProvider;
		}

		/// <summary>
		/// Builds a provider that reads metadata over the given live connection, limited to
		/// schemaName.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static IDatabaseMetadataProvider CreateDatabaseMetadataProvider(IIocContainer iocContainer, 
			IDataConnectionSupport dataConnectionSupport, string schemaName) {
			var comparisonService = iocContainer.Resolve<IComparisonService>();
			var metadataProvider = comparisonService.Container.Resolve<IDatabaseMetadataProvider>();
			metadataProvider.ConnectionSupport = dataConnectionSupport;
			metadataProvider.SchemaName = schemaName;
			return metadataProvider;
		}

		/// <summary>
		/// Builds a provider for a repository revision; revisionLabelname is stored as RevisionId.
		/// metaDataServerVersion is dereferenced for ServerVersion, so it must not be null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static ISourceControlMetadataProvider CreateSourceControlMetadataProvider(IIocContainer iocContainer,
			IRepositoryInfo repositoryInfo, string revisionLabelname, string collation, IServerInformation metaDataServerVersion) {
			var comparisonService = iocContainer.Resolve<IComparisonService>();
			var sourceControlMetadataProvider = comparisonService.Container.Resolve<ISourceControlMetadataProvider>();
			sourceControlMetadataProvider.SetServerInformation(metaDataServerVersion);

			sourceControlMetadataProvider.RepositoryInfo = repositoryInfo;
			sourceControlMetadataProvider.RevisionId = revisionLabelname;
			sourceControlMetadataProvider.ServerVersion = metaDataServerVersion.ServerVersion;
			sourceControlMetadataProvider.Collation = collation;

			return sourceControlMetadataProvider;
		}

		/// <summary>
		/// Turns off IncludeInScript for every comparison object that has no match among
		/// checkedObjects. Matched objects keep whatever flag they already had. For example, with
		/// results for tables A and B and only A checked, only B is excluded.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static void FilterComparisonResult(IComparisonResult comparisonResult, IEnumerable<ComparisonItem> checkedObjects) {
			// With null inputs or an empty result the method changes nothing, so a null checked
			// list does not exclude anything.
			if (checkedObjects == null || comparisonResult == null || comparisonResult.ComparisonObjects.Count == 0) {
				return;
			}

            foreach (IComparisonObject comparisonObject in comparisonResult.ComparisonObjects) {
                var user = FindMatchInCollection(comparisonObject, checkedObjects);
				if (user == null) {
					comparisonObject.IncludeInScript = false;
				}
			}
		}

		/// <summary>
		/// Returns the first item whose object matches, or null. An IList goes through the indexed
		/// FindMatchIndex; any other sequence is scanned with FirstOrDefault.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static ComparisonItem FindMatchInCollection(IComparisonObject comparisonObjectOther,
			IEnumerable<ComparisonItem> comparisonObjects) {

			// optimize search by using indexer if comparisonObjects is IList
			IList<ComparisonItem> comparisonObjectsList = comparisonObjects as IList<ComparisonItem>;	
			if (comparisonObjectsList != null) {
				int index = FindMatchIndex(comparisonObjectOther, comparisonObjectsList);
				return index != -1 ? comparisonObjectsList[index] : null;
			}

			// On each side the source object is used, and the target or destination only when the
			// source is null, so an item present on only one side still has an object to compare.
			IDbObject dbObject = comparisonObjectOther.Source ?? comparisonObjectOther.Target;
			return comparisonObjects.FirstOrDefault(tempComparisonObject => Match(dbObject, tempComparisonObject.Source() ?? tempComparisonObject.Destination()));
		}

		/// <summary>
		/// Linear scan that returns the index of the first matching item, or -1 when there is none
		/// or the list is empty.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static int FindMatchIndex(
			IComparisonObject comparisonObjectOther, IList<ComparisonItem> comparisonObjects) {
			IDbObject objOther = comparisonObjectOther.Source ?? comparisonObjectOther.Target;

			for (int i = 0; i < comparisonObjects.Count; i++) {
				ComparisonItem tempComparisonObject = comparisonObjects[i];
				IDbObject objSelf = tempComparisonObject.Source() ?? tempComparisonObject.Destination();

				bool match = Match(objOther, objSelf);

				if (match) {
					return i;
				}
			}
			return -1;
		}
        /// <summary>
        /// Does the same search as FindMatchIndex over IComparisonObject lists, using the Source
        /// and Target properties instead of the item methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        internal static int IndexOfComparisonObject(IComparisonObject comparisonObjectOther,
            IList<IComparisonObject> comparisonObjects)
        {
            IDbObject objOther = comparisonObjectOther.Source ?? comparisonObjectOther.Target;

            for (int i = 0; i < comparisonObjects.Count; i++)
            {
                IComparisonObject tempComparisonObject = comparisonObjects[i];
                IDbObject objSelf = tempComparisonObject.Source ?? tempComparisonObject.Target;

                bool match = Match(objOther, objSelf);

                if (match)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Both objects must be non-null because they are dereferenced. Names and schemas are
        /// compared case-insensitively with the current culture, while types must be exactly equal.
        /// For example, Orders in schema dbo matches ORDERS in schema DBO when both are tables.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private static bool Match(IDbObject objOther, IDbObject objSelf)
        {
            return string.Compare(objOther.Name, objSelf.Name, true) == 0 &&
                string.Compare(objOther.SchemaName, objSelf.SchemaName, true) == 0 &&
                objOther.ObjectType == objSelf.ObjectType;
        }
	}
}

/*
 * Defines integer constants laid out as base values plus small offsets, so each group of related
 * names takes up its own numeric band. The internal StripId fields hold the bases. Every public
 * constant below is either one of those bases or a base plus a literal offset, which C# folds into
 * a single number at compile time. Within each band the offsets stay below 100, and the bases are
 * at least 100 apart, so a constant from one band never equals a constant from another. Because
 * these are const fields, their values are copied into the code that uses them when that code is
 * compiled.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor {
	/// <summary>
	/// The class is static and has no access modifier, so it defaults to internal. That limits
	/// where its public members can be reached, whatever their own modifier says.
	/// </summary>
	static class ImageConsts {
		/// <summary>
		/// First base. NewSql equals it exactly, and the block of constants built on it counts up
		/// from here: AnalyzeCode is 1000 + 34 = 1034 and SqlComplete is 1035, the top of this
		/// band.
		/// </summary>
		internal const int StripIdSytaTor = 1000;
		internal const int StripIdToolWindows = 1100;
		internal const int StripIdNodes = 1200;
		internal const int StripIdEditors = 1300;
		internal const int StripIdOutline = 1400;
		internal const int StripIdDatabase = 1500;
		internal const int StripIdSecurity = 1600;
		internal const int StripIdAdminTools = 1700;
		internal const int StripIdViews = 1800;
		/// <summary>
		/// The bases jump from 1800 to 2000, and later from 2100 to 2600 and from 2800 to 3300. No
		/// constant in this class lands in those gaps, because every offset used is below 100.
		/// </summary>
		internal const int StripIdFilters = 2000;
		internal const int StripIdCompareResults = 2100;
		internal const int StripIdQueryBuilder = 2600;
		internal const int StripIdCriteriaControls = 2700;
		internal const int StripIdProfiler = 2800;
		/// <summary>
		/// This base sits above StripIdOperationsStatuses in value even though it is declared
		/// before it. Its band runs from 3300 to 3367, just under 3400, so any new entry needs an
		/// offset of 99 or less to stay clear of the status values.
		/// </summary>
		internal const int StripIdNodesExtended = 3300;
		internal const int StripIdOperationsStatuses = 3400;
		/// <summary>
		/// 50000 is far above every other base, so the list-member band (50000 to 50016) is
		/// separated by tens of thousands from all the other constants.
		/// </summary>
		internal const int StripIdListMembers = 50000;

		/// <summary>
		/// NewSql adds no offset, so it and StripIdSytaTor are both 1000. Changing the base moves
		/// every constant in this block together and keeps their relative spacing.
		/// </summary>
		public const int NewSql = StripIdSytaTor;
		public const int SqlDocument = StripIdSytaTor + 1;
		public const int NewQuery = StripIdSytaTor + 2;
		public const int QueryDocument = StripIdSytaTor + 3;
		public const int NewObject = StripIdSytaTor + 4;
		public const int DataDocument = StripIdSytaTor + 5;
		public const int TableIconSmall = StripIdSytaTor + 6;
		public const int OutputSql = StripIdSytaTor + 7;
		public const int OutputDatabase = StripIdSytaTor + 8;
		public const int AddConnection = StripIdSytaTor + 9;
		public const int BeginTrans = StripIdSytaTor + 10;
		public const int Commit = StripIdSytaTor + 11;
		public const int Rollback = StripIdSytaTor + 12;
		public const int ShowAllObjects = StripIdSytaTor + 13;
		public const int ConnectedTables = StripIdSytaTor + 14;
		public const int GotoSourceCode = StripIdSytaTor + 15;
		public const int ConnectionManager = StripIdSytaTor + 16;
		public const int ExecuteScript = StripIdSytaTor + 17;
		public const int NewDatabaseDiagram = StripIdSytaTor + 18;
		public const int DbDiagramDocument = StripIdSytaTor + 19;
		public const int SynchronizeProject = StripIdSytaTor + 20;
		/// <summary>
		/// Offsets 21 to 23 are skipped, so NewPivotGrid is 1024 rather than 1021. A new entry
		/// placed in that gap would not shift any existing value.
		/// </summary>
		public const int NewPivotGrid = StripIdSytaTor + 24;
		public const int PivotGridDocument = StripIdSytaTor + 25;
		public const int SynchronizeWith = StripIdSytaTor + 26;
		/// <summary>
		/// Offsets 27 and 28 are also skipped, so ClosedConnectionButton is 1029. That is a
		/// different number from ClosedConnection in the node band, which is 1204.
		/// </summary>
		public const int ClosedConnectionButton = StripIdSytaTor + 29;
		public const int MasterDetailDocument = StripIdSytaTor + 30;
		public const int RemoteDatabase = StripIdSytaTor + 31;
		public const int ResultsAsText = StripIdSytaTor + 32;
		public const int ResultsAsGrid = StripIdSytaTor + 33;
		public const int AnalyzeCode = StripIdSytaTor + 34;
		public const int SqlComplete = StripIdSytaTor + 35;

		/// <summary>
		/// Tool-window band on 1100. Explorer is 1100 and SummaryWindow is 1101. Offsets 2 to 4 are
		/// not assigned, which gives ComparisonPreviewWindow 1105 and DataSource 1106.
		/// </summary>
		public const int Explorer = StripIdToolWindows;
		public const int SummaryWindow = StripIdToolWindows + 1;
		public const int ComparisonPreviewWindow = StripIdToolWindows + 5;
		public const int DataSource = StripIdToolWindows + 6;

		/// <summary>
		/// Node band on 1200. It starts with Unknown at 1200 and runs without gaps up to UsedBy at
		/// 1265, apart from the shared offset 6 below. That leaves 1266 to 1299 free before the
		/// 1300 base.
		/// </summary>
		public const int Unknown = StripIdNodes;
		public const int InvalidNode = StripIdNodes + 1;
		public const int Server = StripIdNodes + 2;
		public const int OpenConnection = StripIdNodes + 3;
		public const int ClosedConnection = StripIdNodes + 4;
		public const int InvalidConnection = StripIdNodes + 5;
		public const int Storage = StripIdNodes + 6;
		/// <summary>
		/// Database reuses offset 6, so it evaluates to 1206, the same as Storage. A comparison
		/// against either name matches both. C# also rejects the two as separate case labels in one
		/// switch, because duplicate constant labels do not compile.
		/// </summary>
		public const int Database = StripIdNodes + 6;
		public const int Partition = StripIdNodes + 7;
		/// <summary>
		/// TableSpace is 1208 in this band. TableSpace2, declared much further down, is a separate
		/// value: 2100 + 40 = 2140.
		/// </summary>
		public const int TableSpace = StripIdNodes + 8;
		public const int TableCollection = StripIdNodes + 9;
		public const int Table = StripIdNodes + 10;
		public const int ObjectTable = StripIdNodes + 11;
		public const int XmlTable = StripIdNodes + 12;
		public const int PartitionedTable = StripIdNodes + 13;
		public const int ColumnCollection = StripIdNodes + 14;
		public const int ClusteredColumn = StripIdNodes + 15;
		public const int ConstraintCollection = StripIdNodes + 16;
		public const int PrimaryKey = StripIdNodes + 17;
		public const int ForeignKey = StripIdNodes + 18;
		public const int UniqueKey = StripIdNodes + 19;
		public const int CheckConstraint = StripIdNodes + 20;
		public const int IndexCollection = StripIdNodes + 21;
		public const int Index = StripIdNodes + 22;
		public const int ViewCollection = StripIdNodes + 23;
		public const int View = StripIdNodes + 24;
		public const int MViewCollection = StripIdNodes + 25;
		public const int MaterializedView = StripIdNodes + 26;
		public const int MViewLogCollection = StripIdNodes + 27;
		public const int MaterializedViewLog = StripIdNodes + 28;
		public const int PackageCollection = StripIdNodes + 29;
		public const int Package = StripIdNodes + 30;
		public const int PackageBody = StripIdNodes + 31;
		public const int ProcedureCollection = StripIdNodes + 32;
		public const int StoredProcedure = StripIdNodes + 33;
		public const int FunctionCollection = StripIdNodes + 34;
		public const int Function = StripIdNodes + 35;
		public const int InputParameter = StripIdNodes + 36;
		public const int OutputParameter = StripIdNodes + 37;
		public const int ReturnValue = StripIdNodes + 38;
		public const int TriggerCollection = StripIdNodes + 39;
		public const int Trigger = StripIdNodes + 40;
		public const int TypeCollection = StripIdNodes + 41;
		public const int UserDefinedType = StripIdNodes + 42;
		public const int TypeBody = StripIdNodes + 43;
		public const int SequenceCollection = StripIdNodes + 44;
		public const int Sequence = StripIdNodes + 45;
		public const int SynonymCollection = StripIdNodes + 46;
		public const int Synonym = StripIdNodes + 47;
		public const int ClusterCollection = StripIdNodes + 48;
		public const int Cluster = StripIdNodes + 49;
		public const int DbLinkCollection = StripIdNodes + 50;
		public const int DbLink = StripIdNodes + 51;
		public const int XmlSchemaCollection = StripIdNodes + 52;
		public const int XmlSchema = StripIdNodes + 53;
		public const int JobCollection = StripIdNodes + 54;
		public const int Job = StripIdNodes + 55;
		public const int DependsOn = StripIdNodes + 56;
		public const int InputOutputParameter = StripIdNodes + 57;
		public const int Schema = StripIdNodes + 58;
		public const int DdlTrigger = StripIdNodes + 59;
		public const int Column = StripIdNodes + 60;
		public const int XmlSchemaCollections = StripIdNodes + 61;
		public const int DdlTriggerCollection = StripIdNodes + 62;
		public const int DatabaseStandby = StripIdNodes + 63;
		public const int DatabaseEmergency = StripIdNodes + 64;
		public const int UsedBy = StripIdNodes + 65;

		/// <summary>
		/// Second node band on 3300. It is declared here, next to the first node band, but
		/// numerically it comes after the compare, criteria and profiler bands.
		/// </summary>
		public const int BrokerPriority = StripIdNodesExtended;
		public const int OverlayLocked = StripIdNodesExtended + 1;
		public const int Rule = StripIdNodesExtended + 2;
		public const int Default = StripIdNodesExtended + 3;
		public const int FullTextCatalog = StripIdNodesExtended + 4;
		public const int Assembly = StripIdNodesExtended + 5;
		public const int AsymmetricKey = StripIdNodesExtended + 6;
		public const int Certificate = StripIdNodesExtended + 7;
		public const int Contract = StripIdNodesExtended + 8;
		public const int EventNotification = StripIdNodesExtended + 9;
		public const int MessageType = StripIdNodesExtended + 10;
		public const int PartitionFunction = StripIdNodesExtended + 11;
		public const int PartitionScheme = StripIdNodesExtended + 12;
		public const int Queue = StripIdNodesExtended + 13;
		public const int Route = StripIdNodesExtended + 14;
		public const int Service = StripIdNodesExtended + 15;
		public const int RemoteServiceBinding = StripIdNodesExtended + 16;
		public const int SymmetricKey = StripIdNodesExtended + 17;
		public const int FullTextStoplist = StripIdNodesExtended + 18;
		public const int SearchPropertyList = StripIdNodesExtended + 19;
		public const int AssemblyCollection = StripIdNodesExtended + 20;
		public const int BrokerPriorityCollection = StripIdNodesExtended + 21;
		public const int ContractCollection = StripIdNodesExtended + 22;
		public const int DefaultCollection = StripIdNodesExtended + 23;
		public const int EventNotificationsCollection = StripIdNodesExtended + 24;
		public const int FtextCatalogCollection = StripIdNodesExtended + 25;
		public const int MessageTypeCollection = StripIdNodesExtended + 26;
		public const int PartitionsFx = StripIdNodesExtended + 27;
		public const int PartitionSchemaCollection = StripIdNodesExtended + 28;
		public const int ProgrammabilityCollection = StripIdNodesExtended + 29;
		public const int QueueCollection = StripIdNodesExtended + 30;
		public const int RemoteServiceCollection = StripIdNodesExtended + 31;
		public const int RoleCollection = StripIdNodesExtended + 32;
		public const int RouteCollection = StripIdNodesExtended + 33;
		public const int RuleCollection = StripIdNodesExtended + 34;
		public const int SchemaCollection = StripIdNodesExtended + 35;
		public const int ServiceCollection = StripIdNodesExtended + 36;
		public const int StopListCollection = StripIdNodesExtended + 37;
		public const int StorageCollection = StripIdNodesExtended + 38;
		public const int UserCollection = StripIdNodesExtended + 39;
		public const int SecurityCollection = StripIdNodesExtended + 40;
		public const int SymmetricKeyCollection = StripIdNodesExtended + 41;
		public const int AsymmetricKeyCollection = StripIdNodesExtended + 42;
		public const int CertificateCollection = StripIdNodesExtended + 43;
		public const int ApplicationRoleCollection = StripIdNodesExtended + 44;
		public const int Statistics = StripIdNodesExtended + 45;
		public const int StatisticsCollection = StripIdNodesExtended + 46;
		public const int SearchPropertyListCollection = StripIdNodesExtended + 47;
		public const int TableFunctionCollection = StripIdNodesExtended + 48;
		public const int ScalarFunctionCollection = StripIdNodesExtended + 49;
		public const int QueueOff = StripIdNodesExtended + 50;
		public const int ClrType = StripIdNodesExtended + 51;
		public const int ClrTypeCollection = StripIdNodesExtended + 52;
		public const int UserTableType = StripIdNodesExtended + 53;
		public const int TableTypeCollection = StripIdNodesExtended + 54;
		public const int ArrayType = StripIdNodesExtended + 55;
		public const int ArrayTypeCollection = StripIdNodesExtended + 56;
		public const int CursorType = StripIdNodesExtended + 57;
		public const int RecordType = StripIdNodesExtended + 58;
		public const int OverlayScriptObject = StripIdNodesExtended + 59;
		public const int OverlayDisabled = StripIdNodesExtended + 60;
		public const int OverlayOffline = StripIdNodesExtended + 61;
		public const int OverlayRestoring = StripIdNodesExtended + 62;
		public const int ColumnStoreIndex = StripIdNodesExtended + 63;
		public const int AddColumnStoreIndex = StripIdNodesExtended + 64;
		public const int Fragmentation = StripIdNodesExtended + 65;
		public const int SpatialIndex = StripIdNodesExtended + 66;
		/// <summary>
		/// XmlIndex is 3300 + 67 = 3367, the largest offset in any band of this class. It is still
		/// below the 3400 status base, so the two bands stay apart.
		/// </summary>
		public const int XmlIndex = StripIdNodesExtended + 67;

		/// <summary>
		/// Operation statuses fill 3400 to 3403 in declared order: OperationSuccess is the base,
		/// and OperationFailed is 3400 + 3 = 3403.
		/// </summary>
		public const int OperationSuccess = StripIdOperationsStatuses;
		public const int OperationPending = StripIdOperationsStatuses + 1;
		public const int OperationExecuting = StripIdOperationsStatuses + 2;
		public const int OperationFailed = StripIdOperationsStatuses + 3;


		/// <summary>
		/// Database band on 1500. NewDatabase is 1500 and ScriptsFolder is 1514, with no skipped
		/// offsets between them.
		/// </summary>
		public const int NewDatabase = StripIdDatabase;
		public const int ImportUtility = StripIdDatabase + 1;
		public const int ExportUtility = StripIdDatabase + 2;
		public const int FindObject = StripIdDatabase + 3;
		public const int FindObjectResults = StripIdDatabase + 4;
		public const int SecurityManager = StripIdDatabase + 5;
		public const int SchemaImport = StripIdDatabase + 6;
		public const int SchemaExport = StripIdDatabase + 7;
		public const int SchemaCompare = StripIdDatabase + 8;
		public const int DataCompare = StripIdDatabase + 9;
		public const int Snapshot = StripIdDatabase + 10;
		public const int FlushTables = StripIdDatabase + 11;
		public const int Maintenance = StripIdDatabase + 12;
		public const int Filegroup = StripIdDatabase + 13;
		public const int ScriptsFolder = StripIdDatabase + 14;

		/// <summary>
		/// Editors band on 1300. Its block appears after the Database block, but its values are
		/// lower than both the Outline band (1400) and the Database band (1500). NewXmlIndex at
		/// 1355 is the highest value in it.
		/// </summary>
		public const int SortAscending = StripIdEditors;
		public const int SortDescending = StripIdEditors + 1;
		public const int Group = StripIdEditors + 2;
		public const int History = StripIdEditors + 3;
		public const int HistorySuccess = StripIdEditors + 4;
		public const int HistoryError = StripIdEditors + 5;
		public const int Execute = StripIdEditors + 6;
		public const int StopExecution = StripIdEditors + 7;
		public const int AddColumn = StripIdEditors + 8;
		public const int DeleteColumn = StripIdEditors + 9;
		public const int AddIndex = StripIdEditors + 10;
		public const int DeleteIndex = StripIdEditors + 11;
		public const int NextSql = StripIdEditors + 12;
		public const int PrevSql = StripIdEditors + 13;
		public const int NewCheckConstraint = StripIdEditors + 14;
		public const int NewPrimaryKey = StripIdEditors + 15;
		public const int NewForeignKey = StripIdEditors + 16;
		public const int NewUniqueKey = StripIdEditors + 17;
		public const int PlanOperation = StripIdEditors + 18;
		public const int PlanDescription = StripIdEditors + 19;
		public const int FirstStep = StripIdEditors + 20;
		public const int NextStep = StripIdEditors + 21;
		public const int PrevStep = StripIdEditors + 22;
		public const int SelectCommand = StripIdEditors + 23;
		public const int InsertCommand = StripIdEditors + 24;
		public const int UpdateCommand = StripIdEditors + 25;
		public const int DeleteCommand = StripIdEditors + 26;
		public const int InsertSelectCommand = StripIdEditors + 27;
		public const int SelectAllItems = StripIdEditors + 28;
		public const int DeselectAllItems = StripIdEditors + 29;
		public const int LeftOuterJoin = StripIdEditors + 30;
		public const int RightOuterJoin = StripIdEditors + 31;
		public const int Parameters = StripIdEditors + 32;
		public const int Aggregate = StripIdEditors + 33;
		public const int AddExpression = StripIdEditors + 34;
		public const int CreateSubquery = StripIdEditors + 35;
		public const int ExecuteCurrent = StripIdEditors + 36;
		public const int WrapToSubquery = StripIdEditors + 37;
		public const int ParentQuery = StripIdEditors + 38;
		public const int ChartWizard = StripIdEditors + 39;
		public const int Chart = StripIdEditors + 40;
		public const int BrowseData = StripIdEditors + 41;
		public const int ShowAllData = StripIdEditors + 42;
		public const int DesignReport = StripIdEditors + 43;
		public const int PreviewReport = StripIdEditors + 44;
		public const int ExecutionPlan = StripIdEditors + 45;
		public const int AddParameter = StripIdEditors + 46;
		public const int UpdateDatabase = StripIdEditors + 47;
		public const int ScriptChanges = StripIdEditors + 48;
		public const int ChangesToClipboard = StripIdEditors + 49;
		public const int ChangesToQuery = StripIdEditors + 50;
		public const int EditColumn = StripIdEditors + 51;
		public const int AddFilegroup = StripIdEditors + 52;
		public const int AddFile = StripIdEditors + 53;
		/// <summary>
		/// NewSpatialIndex (1354) and NewXmlIndex (1355) differ from SpatialIndex (3366) and
		/// XmlIndex (3367) in the extended node band. The similar names do not share values.
		/// </summary>
		public const int NewSpatialIndex = StripIdEditors + 54;
		public const int NewXmlIndex = StripIdEditors + 55;

		/// <summary>
		/// ShowGrid is the only constant on the 2600 base, so it equals StripIdQueryBuilder.
		/// </summary>
		public const int ShowGrid = StripIdQueryBuilder;

		/// <summary>
		/// Security band on 1600. User is the base value 1600 and ProxyPrivilege is 1618, with no
		/// gaps.
		/// </summary>
		public const int User = StripIdSecurity;
		public const int Privilege = StripIdSecurity + 1;
		public const int Quota = StripIdSecurity + 2;
		public const int Role = StripIdSecurity + 3;
		public const int RolePrivilege = StripIdSecurity + 4;
		public const int UserLocked = StripIdSecurity + 5;
		public const int ObjectPrivilege = StripIdSecurity + 6;
		public const int Password = StripIdSecurity + 7;
		public const int Profile = StripIdSecurity + 8;
		public const int NewUser = StripIdSecurity + 9;
		public const int NewRole = StripIdSecurity + 10;
		public const int NewProfile = StripIdSecurity + 11;
		public const int Cipher = StripIdSecurity + 12;
		public const int Host = StripIdSecurity + 13;
		public const int Login = StripIdSecurity + 14;
		public const int NewLogin = StripIdSecurity + 15;
		public const int ApplicationRole = StripIdSecurity + 16;
		public const int NewApplicationRole = StripIdSecurity + 17;
		public const int ProxyPrivilege = StripIdSecurity + 18;

		public const int TextView = StripIdViews;
		public const int SqlDesignView = StripIdViews + 1;
		public const int DataView = StripIdViews + 2;
		public const int ProfilerView = StripIdViews + 3;
		public const int FormDesignView = StripIdViews + 4;
		public const int TreeView = StripIdViews + 5;
		public const int MasterDetailView = StripIdViews + 6;

		/// <summary>
		/// SessionManager equals StripIdAdminTools, 1700. The constants that follow add their
		/// offsets to SessionManager, not to the base directly.
		/// </summary>
		public const int SessionManager = StripIdAdminTools;

		/// <summary>
		/// KillSession is 1700 + 1 = 1701. If SessionManager were given a different value,
		/// KillSession through Tick would move with it, independently of StripIdAdminTools.
		/// </summary>
		public const int KillSession = SessionManager + 1;
		public const int DisconnectSession = SessionManager + 2;
		public const int CustomizeColumns = SessionManager + 3;
		public const int KillQuery = SessionManager + 4;
		public const int KillUser = SessionManager + 5;

		/// <summary>
		/// Tick is 1700 + 6 = 1706, the last value in the 1700 band.
		/// </summary>
		public const int Tick = SessionManager + 6;

		/// <summary>
		/// Outline band on 1400. OutlineDocument is 1400 and SystemVariable is 1420, with no gaps.
		/// </summary>
		public const int OutlineDocument = StripIdOutline;
		public const int OutlineObjectDoc = StripIdOutline + 1;
		public const int OutlineComment = StripIdOutline + 2;
		public const int OutlineSelect = StripIdOutline + 3;
		public const int OutlineInsert = StripIdOutline + 4;
		public const int OutlineUpdate = StripIdOutline + 5;
		public const int OutlineDelete = StripIdOutline + 6;
		public const int OutlineCreate = StripIdOutline + 7;
		public const int OutlineAlter = StripIdOutline + 8;
		public const int OutlineDrop = StripIdOutline + 9;
		public const int OutlineSqlStatement = StripIdOutline + 10;
		public const int OutlineMethod = StripIdOutline + 11;
		public const int Variable = StripIdOutline + 12;
		public const int SqlFunction = StripIdOutline + 13;
		public const int BuiltInType = StripIdOutline + 14;
		public const int OutlineCode = StripIdOutline + 15;
		public const int OutlineNestedCode = StripIdOutline + 16;
		public const int Keyword = StripIdOutline + 17;
		public const int OutlineSqlPlusStatement = StripIdOutline + 18;
		public const int Constant = StripIdOutline + 19;
		public const int SystemVariable = StripIdOutline + 20;

		/// <summary>
		/// Compare band on 2100. CompareSourceForward is 2100, while CompareSourceBackward,
		/// declared much later, is 2129. The block's order does not match numeric order.
		/// </summary>
		public const int CompareSourceForward = StripIdCompareResults;
		public const int CompareTargetForward = StripIdCompareResults + 1;
		public const int CompareSourceNTarget = StripIdCompareResults + 2;
		public const int CompareUpdate = StripIdCompareResults + 3;
		public const int CompareCreate = StripIdCompareResults + 4;
		public const int CompareDrop = StripIdCompareResults + 5;
		public const int CompareSkip = StripIdCompareResults + 6;
		public const int ScaleUp = StripIdCompareResults + 7;
		public const int ScaleDown = StripIdCompareResults + 8;
		public const int ScaleNo = StripIdCompareResults + 9;
		/// <summary>
		/// Offset 10 is not assigned, so WriteUpdates is 2111, right after ScaleNo at 2109.
		/// </summary>
		public const int WriteUpdates = StripIdCompareResults + 11;
		public const int ExportScriptFile = StripIdCompareResults + 12;
		public const int ExportScriptEditor = StripIdCompareResults + 13;
		public const int IncludeSelected = StripIdCompareResults + 14;
		public const int ExcludeSelected = StripIdCompareResults + 15;
		public const int CompareGroupBy = StripIdCompareResults + 16;
		public const int MapObjects = StripIdCompareResults + 17;
		public const int UnmapObjects = StripIdCompareResults + 18;
		public const int MapOwners = StripIdCompareResults + 19;
		public const int Success = StripIdCompareResults + 20;
		public const int EqualStatus = StripIdCompareResults + 21;
		public const int DifferentStatus = StripIdCompareResults + 22;
		public const int UnknownStatus = StripIdCompareResults + 23;
		public const int InconsistentStatus = StripIdCompareResults + 24;
		public const int InTargetStatus = StripIdCompareResults + 25;
		public const int InSourceStatus = StripIdCompareResults + 26;
		public const int Backup = StripIdCompareResults + 27;
		public const int VersionControl = StripIdCompareResults + 28;
		public const int CompareSourceBackward = StripIdCompareResults + 29;
		public const int CompareTargetBackward = StripIdCompareResults + 30;

		/// <summary>
		/// ComparisonReport is 2131, immediately after CompareTargetBackward at 2130.
		/// </summary>
		public const int ComparisonReport = StripIdCompareResults + 31;

		public const int SqlFilter = StripIdCompareResults + 32;
		public const int CustomQuery = StripIdCompareResults + 33;
		public const int NewCustomQuery = StripIdCompareResults + 34;
		public const int NavigateLeft = StripIdCompareResults + 35;
		public const int NavigateRight = StripIdCompareResults + 36;
		public const int NavigateTop = StripIdCompareResults + 37;
		public const int NavigateBottom = StripIdCompareResults + 38;
		/// <summary>
		/// LockKeyColumns is 2139.
		/// </summary>
		public const int LockKeyColumns = StripIdCompareResults +39;

		public const int TableSpace2 = StripIdCompareResults + 40;
		public const int HideUnmodifiedColumns = StripIdCompareResults + 41;

		/// <summary>
		/// TextCompareToolWindow is 2142, the highest offset in the compare band. Offsets 43 to 99
		/// remain free within this 100-wide band.
		/// </summary>
		public const int TextCompareToolWindow = StripIdCompareResults + 42;

		// criteria control
		public const int Xor = StripIdCriteriaControls;
		/// <summary>
		/// Xor sits on the 2700 base. Exists is 2701, and the band ends with NotLesser at 2707.
		/// </summary>
		public const int Exists = StripIdCriteriaControls + 1;
		public const int NotExists = StripIdCriteriaControls + 2;
		public const int Not = StripIdCriteriaControls + 3;
		public const int FunctionGrayed = StripIdCriteriaControls + 4;
		public const int FunctionSelected = StripIdCriteriaControls + 5;
		public const int NotGreater = StripIdCriteriaControls + 6;
		public const int NotLesser = StripIdCriteriaControls + 7;

		// filters
		public const int Filter = StripIdFilters;
		/// <summary>
		/// Filter is the 2000 base. FilterAll is 2001, and the band runs contiguously to
		/// FilterDelete at 2020.
		/// </summary>
		public const int FilterAll = StripIdFilters + 1;
		public const int FilterDifferentObjects = StripIdFilters + 2;
		public const int FilterEqualObjects = StripIdFilters + 3;
		public const int FilterOnlyInSource = StripIdFilters + 4;
		public const int FilterOnlyInTarget = StripIdFilters + 5;
		public const int FilterConflict = StripIdFilters + 6;
		public const int FilterInconsistent = StripIdFilters + 7;
		public const int FilterUnknown = StripIdFilters + 8;
		public const int FilterSelected = StripIdFilters + 9;
		public const int FilterSkipped = StripIdFilters + 10;
		public const int FilterInvalid = StripIdFilters + 11;
		public const int FilterEqual = StripIdFilters + 12;
		public const int FilterDifferent = StripIdFilters + 13;
		public const int FilterGreater = StripIdFilters + 14;
		public const int FilterGreaterAndEqual = StripIdFilters + 15;
		public const int FilterLess = StripIdFilters + 16;
		public const int FilterLessAndEqual = StripIdFilters + 17;
		public const int FilterConstructor = StripIdFilters + 18;
		public const int FilterDisabled = StripIdFilters + 19;
		public const int FilterDelete = StripIdFilters + 20;

		public const int ProfilerPlan = StripIdProfiler;
		public const int ProfilerMode = StripIdProfiler + 1;
		/// <summary>
		/// Offset 3 is skipped, so CompareResults is 2802 and ProfilerGetResults is 2804. This
		/// CompareResults value has no numeric link to the 2100 compare band.
		/// </summary>
		public const int CompareResults = StripIdProfiler + 2;
		public const int ProfilerGetResults = StripIdProfiler + 4;
		public const int ProfileElement = StripIdProfiler + 5;
		public const int ProfilerHistoryNode = StripIdProfiler + 6;
		public const int ProfilerResultsRoot = StripIdProfiler + 7;

		/// <summary>
		/// Join is the 50000 base. The band runs contiguously to TableVariable at 50016.
		/// </summary>
		public const int Join = StripIdListMembers;
		public const int JoinByKey = StripIdListMembers + 1;
		public const int ColumnPrimaryKey = StripIdListMembers + 2;
		public const int ColumnForeignKey = StripIdListMembers + 3;
		public const int ColumnUniqueKey = StripIdListMembers + 4;
		public const int ForeignPrimaryKeys = StripIdListMembers + 5;
		public const int ForeignUniqueKeys = StripIdListMembers + 6;
		public const int Parameter = StripIdListMembers + 7;
		public const int ServerTrigger = StripIdListMembers + 8;
		public const int ScalarFunction = StripIdListMembers + 9;
		public const int TableValuedFunction = StripIdListMembers + 10;
		public const int Collation = StripIdListMembers + 11;
		public const int Cursor = StripIdListMembers + 12;
		public const int Language = StripIdListMembers + 13;
		public const int ProgramLabel = StripIdListMembers + 14;
		public const int Alias = StripIdListMembers + 15;
		public const int TableVariable = StripIdListMembers + 16;
	}
}

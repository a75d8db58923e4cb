/*
 * Gathers the program's shared identifiers in one static class: module, provider and
 * language-service GUIDs, registry key and value names, settings and property-bag keys, wizard,
 * page and option names, database object type names, file extensions, format templates and numeric
 * thresholds. Almost every member is a compile-time constant. The exceptions are the Guid fields,
 * which the type initializer builds in declaration order when the class is first used. Most
 * strings serve as lookup keys, so a writer and a reader only meet if both use the same member or
 * members holding identical text. Several members share text on purpose or by coincidence, and
 * changing one value changes every lookup that goes through it.
 */
using System;

namespace Devart.Shell {
    /// <summary>
    /// Being static, the class cannot be instantiated and its members are reached as
    /// Constants.Member; being internal, it is visible inside its own assembly. The const members
    /// are copied into each call site when that code is compiled, while the static readonly members
    /// are read from the class at run time.
    /// </summary>
    internal static class Constants {
        #region Module IDs

        // Core IDs
        public static readonly Guid ModuleIdShell = new Guid("011FC400-086D-48E2-A9C1-C015EA7FD660");
        #endregion

        #region Document factory IDs

        /// <summary>
        /// Guid is not a primitive type, so it cannot be const. GUID identifiers are therefore
        /// static readonly fields created by the type initializer. The Guid(string) constructor
        /// accepts the braced and unbraced forms and either letter case, so brace style in these
        /// literals does not change the resulting value.
        /// </summary>
        public static readonly Guid DefaultDocumentFactoryId = new Guid("{87A1D022-9A78-4341-A418-5832CAFB12AD}");
        /// <summary>
        /// DocumentFactoryIdSql has no string twin in this class. Code that needs it as text must
        /// call ToString, which writes lower-case hex without braces by default.
        /// </summary>
        public static readonly Guid DocumentFactoryIdSql = new Guid("{2991ACCE-39DD-4AD4-825A-30FFE1445E16}");

        #endregion

        // Strings
        public const string DefaultDocumentFactory = "87A1D022-9A78-4341-A418-5832CAFB12AD";
        /// <summary>
        /// Holds the same hex digits as ModuleIdShell, without braces, so new
        /// Guid(ModuleIdShellString) equals ModuleIdShell; DefaultDocumentFactory above mirrors
        /// DefaultDocumentFactoryId the same way. A string form is needed wherever only a constant
        /// expression is allowed, such as attribute arguments or switch labels. Each pair must be
        /// edited together, and comparing these upper-case strings to Guid.ToString output needs a
        /// case-insensitive comparison.
        /// </summary>
        public const string ModuleIdShellString = "011FC400-086D-48E2-A9C1-C015EA7FD660";

        /// <summary>
        /// The array holds nine characters: backslash, pipe, slash, colon, asterisk, question mark,
        /// double quote, less-than and greater-than. For example,
        /// "a:b".IndexOfAny(InvalidCharacters) returns 1, and a name with none of them returns -1.
        /// The field is readonly, but the array itself is one shared instance, so a write to an
        /// element would be seen by every caller.
        /// </summary>
        public static readonly char[] InvalidCharacters = { '\\', '|', '/', ':', '*', '?', '"', '<', '>' };


        public const int DynamicBarPosition = 560;

        #region configuration options
		public const string BarManager = "BarManager";
		/// <summary>
		/// The value is the Windows message's name as text, not its numeric message identifier. It
		/// can serve as a string key but cannot be compared with a message number.
		/// </summary>
		public const string SysColorChange = "WM_SYSCOLORCHANGE";
        public const string ApplicationConfigFile = "ApplicationConfigFile";
        public const string HideNavigationBarOptions = "HideNavigationBarOptions";

        #endregion

        #region Registry paths
		/// <summary>
		/// Each key name ends in one backslash, so appending a child needs no separator; for
		/// example, RegKeyOptions + "General" gives "Options\General". The verbatim @ prefix keeps
		/// the backslash literal, which matches the "\\" escapes used by the debug-specific keys
		/// further down.
		/// </summary>
		public const string RegKeyDialogs = @"Dialogs\";
		public const string RegKeyFolders = @"Folders\";
		public const string RegKeyMRULists = @"MRU Lists\";
		public const string RegKeyOptions = @"Options\";
		public const string RegKeyWindows = @"Windows\";
		public const string RegKeyToolWindows = @"Tool Windows\";
        /// <summary>
        /// Unlike its neighbours, this key has no trailing backslash, so appending a subkey to it
        /// requires adding the separator. Its text equals UserSettingsKey further down.
        /// </summary>
        public const string RegKeyUserSettings = "UserSettings";
		public const string RegKeyWizards = @"Wizards\";

		/// <summary>
		/// Value names carry no trailing separator. Several have twins further down with identical
		/// text: RegValueErrorList and ErrorList, RegValueOptions and Options, RegValueMainForm and
		/// MainForm, RegValueSmallIcons and SmallIcons, RegValueGroupObjects and GroupObjects,
		/// RegValueName and Name. Either member of a pair reaches the same entry.
		/// </summary>
		public const string RegValueErrorList = "Error List";
		public const string RegValueOptions = "Options";
		public const string RegValueMainForm = "MainForm";
		public const string RegValueSmallIcons = "SmallIcons";
		/// <summary>
		/// The value is "SelectedGroup", not the member's name, and LastNewItemGroup holds the same
		/// text. Likewise, RegValueLastItem below stores "SelectedItem".
		/// </summary>
		public const string RegValueLastSelectedGroup = "SelectedGroup";
		public const string RegValueLastItem = "SelectedItem";
		public const string RegValueLastItemGroup = "SelectedItemGroup";

		/// <summary>
		/// Shares the text "Documents" with DocumentsFolder in the settings region, so both names
		/// address the same entry.
		/// </summary>
		public const string RegValueDocumentsFolder = "Documents";
		public const string RegValueGroupObjects = "GroupObjects";

		public const string RegValueName = "Name";
		public const string RegValueRecentFiles = "Recent Files";
		public const string RegValueFolderBrowser = "Folder Browser";
		#endregion

		#region File extensions
		/// <summary>
		/// Extensions include the leading dot, which matches what Path.GetExtension returns. That
		/// method keeps the file's letter case, so "A.TXT" yields ".TXT", which an ordinal
		/// comparison with TextFileExtension would not match.
		/// </summary>
		public const string TextFileExtension = ".txt";
		public const string XmlFileExtension = ".xml";
        #endregion
        #region Item groups

        /// <summary>
        /// "General" is also the text of PaneGeneral, CategoryGeneral and PageGeneral. A lookup
        /// keyed by this string cannot tell these domains apart unless the caller keeps them in
        /// separate stores.
        /// </summary>
        public const string ItemGroupGeneral = "General";

		#endregion

		#region Named regions
		/// <summary>
		/// These region names are plain identifiers with no spaces, unlike most registry value
		/// names above. FindReplace stores "FindAndReplace", not its member name.
		/// </summary>
		public const string Shortcuts = "Shortcuts";
		public const string ToolbarCustomization = "ToolbarCustomization";
		public const string ProjectCustomization = "ProjectCustomization";
		public const string FindReplace = "FindAndReplace";
		public const string WindowLayouts = "WindowLayouts";
		#endregion

		#region Panes, Wizards and Dialogs
		/// <summary>
		/// WizardForms holds "Wizards", which is RegKeyWizards without its trailing backslash.
		/// </summary>
		public const string WizardForms = "Wizards";
		public const string PaneGeneral = "General";
		public const string PaneDebug = "Debug";
		#endregion

		#region Views
		/// <summary>
		/// View names are single capitalised words. Further view names appear near the end of the
		/// class: Profiler, Compare and Tree.
		/// </summary>
		public const string ViewText = "Text";
		public const string ViewCode = "Code";
		public const string ViewDesign = "Design";
		#endregion
		/// <summary>
		/// The verbatim literal yields a single backslash between the two segments. This is the
		/// same separator that OptionPathProfilerGeneral writes as "\\" in a regular literal.
		/// </summary>
		public const string OptionPathTextEditorGeneral = @"TextEditor\General";

		#region Resource strings
		/// <summary>
		/// Resource names are written in dotted form, folder first, then the file name with its
		/// extension. The three differ only in the word before "32".
		/// </summary>
		public const string ResourceIconError = "Images.error32.png";
		public const string ResourceIconWarning = "Images.warning32.png";
		public const string ResourceIconSuccess = "Images.success32.png";

#endregion

        public const string DebuggerPath = "DebuggerPath";
        public const string DocumentTooltipSuffix = "DocumentTooltipSuffix";

        public const string SelectedPath = "SelectedPath";
        public const string IsInitializing = "IsInitializing";
        /// <summary>
        /// The leading space lets the text be appended directly to a name: "Studio" + EditionX86
        /// gives "Studio 32-bit".
        /// </summary>
        public const string EditionX86 = " 32-bit";

        #region Command Line Switches

        /// <summary>
        /// -quiet switch name
        /// </summary>
        public const string CmdLineOptionQuietMode = "quiet";

        /// <summary>
        /// -q switch name
        /// </summary>
        public const string CmdLineOptionQuietModeShort = "q";

		#endregion

		#region Wizard custom controls
		/// <summary>
		/// Specifies type of progress page: indeterminated or step by step
		/// </summary>
		public const string WizardPropertyProgressType = "ProgressType";

		/// <summary>
		/// Specifies text of open result link
		/// </summary>
		public const string WizardPropertyOpenResultText = "OpenResultText";

		/// <summary>
		/// Specifies visibility of open result control
		/// </summary>
		public const string WizardPropertyVisibleOpenResult = "VisibleOpenResult";

		/// <summary>
		/// The value says "Show" where the member name says "Close". Lookups go by the value, so
		/// any code that spells the key by hand must use "WizardPropertyVisibleShowFinishPage".
		/// </summary>
		public const string WizardPropertyVisibleCloseFinishPage = "WizardPropertyVisibleShowFinishPage";

		/// <summary>
		/// As with the member above, the stored key reads "WizardPropertyCheckedShowFinishPage"
		/// despite "Close" in the member's name.
		/// </summary>
		public const string WizardPropertyCheckedCloseFinishPage = "WizardPropertyCheckedShowFinishPage";

		/// <summary>
		/// Specifies enabled state of open result control
		/// </summary>
		public const string WizardPropertyEnabledOpenResult = "EnabledOpenResult";

		/// <summary>
		/// Specifies short description of open result
		/// </summary>
		public const string WizardPropertyOpenResultDescription = "OpenResultDescription";

		/// <summary>
		/// Specifies BaseDocument that should be opened automatically after wizard execution
		/// </summary>
		public const string WizardPropertyOpenResult = "OpenResult";

		/// <summary>
		/// Specifies visibility of open log file control
		/// </summary>
		public const string WizardPropertyShowLogFileVisible = "ShowLogFileVisible";

		/// <summary>
		/// Specifies text of Repeat control
		/// </summary>
		public const string WizardPropertyRepeatText = "RepeatText";

		/// <summary>
		/// Specifies visibility of Repeat control
		/// </summary>
		public const string WizardPropertyRepeatVisible = "RepeatTextVisible";
		#endregion

		/// <summary>
		/// FindObjectOperationName is "FindObject" with no space, while FindObject in the
		/// search-dialog settings is "Find Object". The two texts are distinct keys.
		/// </summary>
		public const string FindObjectOperationName = "FindObject";
        public const string WpfBasedStudioUI = "WpfBasedStudioUI";

        // Edition name
        public const string EditionExpress = "Express";
        /// <summary>
        /// Edition names are capitalised single words; an ordinal comparison with "standard" in
        /// lower case fails.
        /// </summary>
        public const string EditionStandard = "Standard";
        public const string EditionProfessional = "Professional";
        public const string EditionEnterprise = "Enterprise";

        //Site edition name
        public const string SiteEditionRussian = "Russian";

		public const string PaneSQLLog = "SqlLog";
		/// <summary>
		/// PaneDBMS keeps the upper-case text with an underscore, "DBMS_OUTPUT", so a
		/// case-sensitive match needs that exact spelling.
		/// </summary>
		public const string PaneDBMS = "DBMS_OUTPUT";

		#region Options page names
		public const string CategoryGlobal = "Global";
		public const string CategoryGeneral = "General";
		/// <summary>
		/// CategoryTables contains a slash, "Tables/Views", so it is not one segment if combined
		/// into a path. CategoryTablesOnly holds just "Tables".
		/// </summary>
		public const string CategoryTables = "Tables/Views";
		public const string CategoryTablesOnly = "Tables";
		public const string CategoryPartitions = "Partitioning";
		public const string CategoryUsers = "Users";
		public const string CategoryData = "DataBackup";
		public const string CategoryState = "State";
		public const string CategoryAutomatic = "Automatic";
		public const string CategoryCursor = "Cursor";
		public const string CategoryFiles = "Files";
		public const string CategoryFilestream = "Filestream";
		public const string CategoryRecovery = "Recovery";
		public const string CategoryServiceBroker = "ServiceBroker";
		public const string CategoryChangeTracking = "ChangeTracking";
		public const string CategoryContainment = "Containment";
		public const string CategoryMiscellaneous = "Miscellaneous";
		public const string CategoryStructure = "Structure";
		/// <summary>
		/// These three values keep the "Category" prefix in their text, unlike the category names
		/// above them.
		/// </summary>
		public const string CategoryAffecting = "CategoryAffecting";
		public const string CategoryAdvanced = "CategoryAdvanced";
		public const string CategoryAnsi = "CategoryAnsi";
		#endregion
		#region File extensions
		/// <summary>
		/// As with the earlier extensions, each starts with a dot. Path.ChangeExtension accepts the
		/// extension with or without the dot, so these can be passed to it as they stand.
		/// </summary>
		public const string SqlFileExtension = ".sql";
		public const string SqlDesignFileExtension = ".design";
		public const string QueryFileExtension = ".qry";
		public const string DataComparisonExtension = ".dcomp";
		public const string SchemaComparisonExtension = ".scomp";
		public const string SchemaSnapshotExtension = ".snap";
		public const string DatabaseDiagramExtension = ".dbd";
		public const string ReportExtension = ".rdb";
		public const string BackupFileExtension = ".bak";
		public const string ZipFileExtension = ".zip";
		public const string MasterDetailFileExtension = ".mdet";
		public const string SnippetFileExtension = ".snippet";

		/// <summary>
		/// A custom .NET date format: four-digit year, two-digit month and day, a quoted literal
		/// space, then 24-hour hours and minutes. Every result is 13 characters long (8 + 1 + 4),
		/// and ordinal string order matches time order.
		/// </summary>
		public const string TimestampFormat = @"yyyyMMdd' 'HHmm";

		#endregion
		#region Item groups

        public const string ItemGroupTemplates = "Templates";
        /// <summary>
        /// ItemGroupSql holds upper-case "SQL", while Sql in the SQL Server region holds "Sql"; the
        /// two are different keys under an ordinal comparison.
        /// </summary>
        public const string ItemGroupSql = "SQL";


        #endregion

        #region Named regions
        /// <summary>
        /// These format names are arbitrary strings, so data stored under one can only be read back
        /// with the identical text. ProjectItemsFormat is singular, "CF_PROJECT_ITEM".
        /// </summary>
        public const string MetaDataObjectFormat = "CF_META_DATA_OBJECT";
        public const string MetaDataTableFormat = "CF_META_DATA_TABLE";
        public const string DataConnectionFormat = "CF_META_DATA_CONNECTION";
        public const string ObjectItemFormat = "CF_OBJECTI_TEM";
        public const string ProjectItemsFormat = "CF_PROJECT_ITEM";
		#endregion
		#region 
		/// <summary>
		/// SchemaType shares its text with WizardPropertySchemaType, so the two are interchangeable
		/// as keys.
		/// </summary>
		public const string FakeNodeName = "FakeNode";
        public const string SecurityObject = "SecurityObject";
        public const string SchemaType = "SchemaType";
        #endregion

        #region DbTools provider related constants
        /// <summary>
        /// Capability keys whose text equals their member name; each spelling must match wherever
        /// the flag is set and read.
        /// </summary>
        public const string GroupByObjectsSupported = "GroupByObjectsSupported";
		public const string CanShowCurrentSchema = "CanShowCurrentSchema";
		public const string CanShowAllSchemas = "CanShowAllSchemas";

        #region Actions
        /// <summary>
        /// Action names drop the OptNodeAction_ prefix in their values, so "Execute" here equals
        /// any other key spelled "Execute".
        /// </summary>
        public const string OptNodeAction_OpenObjectEditor = "OpenObjectEditor";
		public const string OptNodeAction_RetrieveData = "RetrieveData";
        public const string OptNodeAction_Execute = "Execute";
		public const string OptNodeAction_PackageDeclaration = "PackageDeclaration";
		public const string OptNodeAction_PackageBody = "PackageBody";
		#endregion

		#region Database Structure Folders
		public const string Connections  = "Connections";
		public const string Output = "Output";
        #endregion

		#region Settings
		/// <summary>
		/// The three folder settings differ only in the middle word, Export, Import or Transfer.
		/// </summary>
		public const string DbExportFolder = "DbExportFolder";
		public const string DbImportFolder = "DbImportFolder";
		public const string DbTransferFolder = "DbTransferFolder";

		public const string DisplayName = "DisplayName";

		public const string DocumentsFolder = "Documents";
		public const string ErrorNotification = "ErrorNotify";
		public const string ErrorList = "Error List";
		public const string Height = "Height";
		public const string HelpFile = "HelpFile";
		public const string HelpPopup = "HelpPopup";
		public const string InitialDirectory = "InitialDirectory";
		/// <summary>
		/// LastActiveConnection is stored as "ActiveConnection", and LastHost below as "Last Host"
		/// with a space.
		/// </summary>
		public const string LastActiveConnection = "ActiveConnection";
		public const string LastHost = "Last Host";
		public const string Left = "Left";
		public const string MainForm = "MainForm";
		/// <summary>
		/// MRU list names contain spaces, "Recent Event Names" and "Recent Event Messages", like
		/// the registry value names above.
		/// </summary>
		public const string MruEventNames = "Recent Event Names";
        public const string MruEventMessages = "Recent Event Messages";
        
		public const string Name = "Name";
		public const string CategoryId = "CategoryId";
		public const string Options = "Options";
		public const string PopupHeight = "PopupHeight";
		public const string SavePassword = "SavePassword";
		public const string SecurityObjectsWidth = "SecurityObjectsWidth";
		public const string Top = "Top";
        public const string Width = "Width";

        // Search dialog settings
        public const string FindObject = "Find Object";
        /// <summary>
        /// Search-dialog MRU keys mix spaced text ("Find What", "Replace With") with unspaced text
        /// ("FileFilter", "ObjectName"). Each must be used exactly as written.
        /// </summary>
        public const string MruFileFilter = "FileFilter";
        public const string MruFindWhat = "Find What";
        public const string MruReplaceWith = "Replace With";
        public const string MruObjectName = "ObjectName";
        public const string MruObjectFindWhat = "ObjectFindWhat";

        public const string MatchCase = "MatchCase";
        public const string MatchWholeWord = "MatchWholeWord";
        public const string UseWildCards = "UseWildCards";
        public const string OutputAsText = "OutputAsText";

		public const string GroupObjects = "GroupObjects";
		public const string ShowAllObjects = "ShowAllObjects";
		public const string SmallIcons = "SmallIcons";
		public const string State = "State";
		/// <summary>
		/// PrintBarManager is stored as "PrintManager", not as the member name.
		/// </summary>
		public const string PrintBarManager = "PrintManager";

        #region Scripts Folders
        /// <summary>
        /// FileName contains a space, "File Name", as do ProjectFolder and DiskFolder; Project does
        /// not.
        /// </summary>
        public const string FileName = "File Name";

        public const string Project = "Project";
        public const string ProjectFolder = "Project Folder";
        public const string DiskFolder = "Disk Folder";
        #endregion
        #region Services
        /// <summary>
        /// MruServiceServers holds "Services", which differs from its member name.
        /// </summary>
        public const string MruServiceServers = "Services";
        #endregion
        #endregion

        #endregion

        #region MRU list limits

        /// <summary>
        /// Path, where each provider stores own extensions
        /// </summary>
        public const string ModulesPath = "Modules";

        /// <summary>
		/// Name of the registry key for holding the migration provider gui configuration
        /// </summary>
        public const string ProvidersKeyName = "DatabaseProviders";


        /// <summary>
        /// Last category that has been selected in Add New Item dialog
        /// </summary>
        public const string LastNewItemGroup = "SelectedGroup";

        /// <summary>
        /// The value matches the member name; it sits in the MRU limits region, but like the
        /// members before it, it is a string key, not a numeric limit.
        /// </summary>
        public const string DirectoryNamedSets = "DirectoryNamedSets";

        #endregion

        #region User settings
        /// <summary>
        /// Same text as RegKeyUserSettings, so either member reaches the same entry.
        /// </summary>
        public const string UserSettingsKey = "UserSettings";
        #endregion

        #region Security Info
        public const string SecurityInfo = "SecurityInfo";
        #endregion

        #region Snapshot related configuration
        /// <summary>
        /// SnapshotsFolder holds "Snapshots", which is distinct from the ".snap" extension used for
        /// snapshot files.
        /// </summary>
        public const string SnapshotsFolder = "Snapshots";
        public const string SnapshotInfo = "SnapshotInfo";
        #endregion

        public const string PlanTableName = "PlanTableName";

        public const string ScriptsFoldersFolder = "ScriptsFoldersFolder";

        #region Tab pages
        /// <summary>
        /// Some page values carry a "Page" prefix (PageTriggerOptions, PageTriggerAdvanced,
        /// PageOptions) while others do not. Several of them share text with object-type keys, such
        /// as PageColumns and Columns, or PageRoles and Roles.
        /// </summary>
        public const string PageGeneral = "General";
        public const string PageMinimal = "Minimal";
        public const string PageColumns = "Columns";
        public const string PageConstraints = "Constraints";
        public const string PageIndexes = "Indexes";
        public const string PageTriggers = "Triggers";
        public const string PageTriggerOptions = "PageTriggerOptions";
        public const string PageTriggerAdvanced = "PageTriggerAdvanced";
        public const string PageObjectPrivileges = "ObjectPrivileges";
        public const string PagePartitionClause = "PartitionClause";
        public const string PageSystemPrivileges = "SystemPrivileges";
        public const string PageRoles = "Roles";
        public const string PageOptions = "PageOptions";
        #endregion


        /// <summary>
		/// Identifier to search database provider object
		/// </summary>
		public const string Provider = "Provider";

		/// <summary>
		/// Property name that points system that current procedure is executing
		/// </summary>
		public const string IsRunningProcedure = "IsRunningProcedure";

		/// <summary>
		/// Name of target database in schema comparison
		/// </summary>
		public const string TargetDatabaseName = "TargetDatabaseName";

		/// <summary>
		/// Specifies identifier for action: generate project
		/// </summary>
		public const string ProjectSchemaComparison = "ProjectSchemaComparison";

		/// <summary>
		/// Specifies file name for DB project pre deployment script
		/// </summary>
		public const string PreDeploymentScriptFileName = "PreDeployment.sql";

		/// <summary>
		/// Specifies file name for DB project post deployment script
		/// </summary>
		public const string PostDeploymentScriptFileName = "PostDeployment.sql";

		/// <summary>
		/// Specifies name of plugins to add reference to new DB project to
		/// </summary>
		public const string DataSetReferences = "References";

		/// <summary>
		/// The value matches the member name, like the property keys around it.
		/// </summary>
		public const string DataTypeFormat = "DataTypeFormat";

		/// <summary>
		/// Keeps reference on current DbObject in DataObjectsViewControl Collection.
		/// </summary>
		public const string SummaryObject = "SummaryObject";

		/// <summary>
		/// Informs the core that will error list be used
		/// </summary>
		public const string OnProgressOutputDbObject = "OnProgressOutputDbObject";

		/// <summary>
		/// Informs the core that will error list be used
		/// </summary>
		public const string OnProgressOutputData = "OnProgressOutputData";

		/// <summary>
		/// A semicolon-separated pair. Splitting it on ';' gives two entries, "true" then "false",
		/// in that order.
		/// </summary>
		public const string BooleanValues = "true;false";

		/// <summary>
		/// Informs the core that result data grid can be refreshed
		/// </summary>
		public const string CanRefreshData = "CanRefreshData";

		/// <summary>
		/// Each source or mapper key equals its member name. The pairs differ only in the trailing
		/// word, Source or Mapper.
		/// </summary>
		public const string Categories = "Categories";
		public const string ScriptSource = "ScriptSource";
		public const string ScriptMapper = "ScriptMapper";
		public const string SnapshotMapper = "SnapshotMapper";
		public const string FolderSource = "FolderSource";
		public const string FolderMapper = "FolderMapper";
		public const string ServerSource = "ServerSource";
		public const string ServerMapper = "ServerMapper";
		public const string ServerReaderProvider = "ServerReaderProvider";
		public const string SourceControlServerMapper = "SourceControlServerMapper";
		public const string SourceControlServerReaderProvider = "SourceControlServerReaderProvider";
		public const string CodeAnalysis = "CodeAnalysis";

		#region String table
		/// <summary>
		/// A String.Format template: string.Format(SelectAllFrom, "[dbo].[t]") gives "SELECT * FROM
		/// [dbo].[t]". The argument is inserted as given, with no quoting added.
		/// </summary>
		public const string SelectAllFrom = @"SELECT * FROM {0}";
		/// <summary>
		/// Takes the column list as {0} and the table as {1}: arguments ("a, b", "t") give "SELECT
		/// a, b FROM t". Swapping them puts the table name in the select list.
		/// </summary>
		public const string SelectFromWithColumnList = @"SELECT {0} FROM {1}";
		/// <summary>
		/// Its single placeholder receives the action type, so string.Format(InvalidActionType, 7)
		/// yields "Invalid action type 7".
		/// </summary>
		public const string InvalidActionType = @"Invalid action type {0}";

		public const string Folder = "Folder";
		public const string Constraint = "Constraint";
		public const string Key = "Key";
		public const string CheckConstraint = "CheckConstraint";
		public const string Column = "Column";
		public const string ColumnView = "ColumnView";
		public const string TableOptions = "TableOptions";

		public const string Database = "Database";
		public const string Session = "Session";
		public const string DefaultConstraint = "DefaultConstraint";
		public const string ForeignKey = "ForeignKey";
		public const string Function = "Function";
		public const string Index = "Index";
		public const string Parameter = "Parameter";
		/// <summary>
		/// PrimaryKey holds "Primary" rather than its full member name, so code matching on
		/// "PrimaryKey" text does not hit it.
		/// </summary>
		public const string PrimaryKey = "Primary";
		public const string Procedure = "Procedure";
		public const string Table = "Table";
		/// <summary>
		/// TableData contains a space, "Table Data", unlike the other type names in this block.
		/// </summary>
		public const string TableData = "Table Data";
		public const string Trigger = "Trigger";
		public const string Udf = "Udf";
		public const string UdfFull = "UdfFull";
		public const string UniqueKey = "UniqueKey";
		public const string View = "View";
		public const string User = "User";
        public const string PrincipalGroup = "PrincipalGroup";
        public const string DatabaseRole = "DatabaseRole";
        public const string ApplicationRole = "ApplicationRole";
		public const string ServerRole = "ServerRole";
		public const string Profile = "Profile";
		public const string Statistics = "Statistics";
		public const string Statistic = "Statistic";
		public const string InputParameter = "InputParameter";
		public const string OutputParameter = "OutputParameter";
		public const string InputOutputParameter = "InputOuputParameter";
		public const string ReturnValue = "ReturnValue";

		public const string ExtendedProperties = "ExtendedProperties";
		public const string ExtendedProperty = "ExtendedProperty";
		public const string ExtendedProcedure = "ExtendedProperty";

		public const string Order = "Order";
		public const string TriggerOrder = "TriggerOrder";

		public const string DatabasePrivilege = "DatabasePrivilege";
		public const string DatabasePrivilegeColumns = "DatabasePrivilegeColumns";

		public const string PartitionSchemeFileGroup = "PartitionSchemeFileGroup";

		public const string Signature = "Signature";
		public const string Signatures = "Signatures";

		public const string CustomQuery = "CustomQuery";

		public const string TriggerEvents = "TriggerEvents";

		public const string ObjectGeneralInfo = "ObjectGeneralInfo";

		public const string Cursor = "Cursor";

		/// <summary>
		/// ServerObject holds "Server", the same text as Server in the common-constants region.
		/// </summary>
		public const string ServerObject = "Server";
		public const string Variable = "Variable";

		public const string Type = "Type";
		public const string Object = "Object";
		/// <summary>
		/// FulltextCatalog ("Fulltext") and FullTextCatalog ("FullText") differ only in letter
		/// case. They are distinct under ordinal comparison but equal under a case-insensitive one;
		/// FulltextStoplist and FullTextStoplist behave the same way.
		/// </summary>
		public const string FulltextCatalog = "FulltextCatalog";
		public const string FulltextStoplist = "FulltextStoplist";
		public const string ForeignKeyColumn = "ForeignKeyColumn";
		public const string TriggerSource = "TriggerSource";
		public const string IndexConstraint = "IndexConstraint";
		public const string TablePartition = "TablePartition";
		public const string RoleMembers = "RoleMembers";
		public const string StopWords = "StopWords";
		public const string ProcMainSource = "ProcMainSource";
		public const string ProcNumberedSource = "ProcNumberedSource";

		public const string Programmability = "Programmability";
		public const string SystemDataTypes = "SystemDataTypes";
		public const string SystemDataType = "SystemDataType";

		public const string ServiceBroker = "ServiceBroker";
		public const string Storage = "Storage";
		public const string Default = "Default";
		public const string FullTextCatalog = "FullTextCatalog";
		public const string FullTextIndex = "FullTextIndex";
		public const string FullTextIndexColumns = "FullTextIndexColumns";
		public const string UserDefinedType = "UserDefinedType";
		public const string Aggregate = "Aggregate";
		public const string AggregateFunction = "AggregateFunction";
		public const string Assembly = "Assembly";
		public const string AsymmetricKey = "AsymmetricKey";
		public const string AvailabilityGroup = "AvailabilityGroup";
		public const string Certificate = "Certificate";
		public const string Contract = "Contract";
		
		public const string DdlTrigger = "DdlTrigger";
		public const string DmlTrigger = "DmlTrigger";
		
		public const string EventNotification = "EventNotification";
		public const string EventNotifications = "EventNotifications";
        public const string Filegroup = "Filegroup";
		/// <summary>
		/// DatabaseFile has the same text as DbFile further down.
		/// </summary>
		public const string DatabaseFile = "DatabaseFile";

		public const string MessageType = "MessageType";

		public const string PartitionFunction = "PartitionFunction";
		public const string PartitionFunctionRange = "PartitionFunctionRange";
		public const string PartitionScheme = "PartitionScheme";
		public const string Queue = "Queue";
		public const string Route = "Route";
		
		public const string Service = "Service";
		public const string ScalarFunction = "ScalarFunction";
		public const string EndPoint = "EndPoint";
		public const string RemoteServiceBinding = "RemoteServiceBinding";
		public const string TableValuedFunction = "TableValuedFunction";
		
		public const string JoinClause = "JoinClause";
		public const string SymmetricKey = "SymmetricKey";
		
		public const string XmlSchemaCollection = "XmlSchemaCollection";
		public const string XmlType = "XmlType";
		public const string Permission = "Permission";
		public const string FullTextStoplist = "FullTextStoplist";
		public const string BrokerPriority = "BrokerPriority";
		public const string SearchPropertyList = "SearchPropertyList";
		public const string SearchProperty = "SearchProperty";
		public const string Sequence = "Sequence";
		public const string ArrayType = "ArrayType";
		public const string UserType = "UserType";
		public const string Cluster = "Cluster";
		public const string JavaSource = "JavaSource";
		public const string Dependency = "Dependency";
		public const string Dependent = "Dependent";
		public const string TableDependency = "TableDependency";
		public const string TableDependent = "TableDependent";
		public const string Library = "Library";
		public const string Login = "Login";
		public const string Context = "Context";
		public const string EvaluationContext = "EvaluationContext";
		public const string Rule = "Rule";
		public const string RuleSet = "RuleSet";
		public const string Unknown = "Unknown";
		public const string TableType = "TableType";
		public const string ObjectType = "ObjectType";
		/// <summary>
		/// ObjectTypeBody is stored as "TypeBody", while PackageBody keeps its full name.
		/// </summary>
		public const string ObjectTypeBody = "TypeBody";
		public const string Package = "Package";
		public const string PackageBody = "PackageBody";
		public const string Partition = "Partition";
		public const string PartitionClause = "PartitionClause";
		public const string Schema = "Schema";
		public const string SupplementalLog = "SupplementalLog";
		public const string StorageOptions = "StorageOptions";
		public const string SupplementalLogColumns = "SupplementalLogColumns";
		public const string HashExpression = "HashExpression";
		public const string Synonym = "Synonym";
		/// <summary>
		/// DbLink is stored as "DatabaseLink", not "DbLink".
		/// </summary>
		public const string DbLink = "DatabaseLink";
		public const string Tablespace = "Tablespace";
		public const string XmlSchema = "XmlSchema";
		public const string Operator = "Operator";
		public const string MaterializedView = "MaterializedView";
		public const string MaterializedViewLog = "MaterializedViewLog";
		public const string Job = "Job";
		public const string Event = "Event";
		public const string Dependencies = "Dependencies";

        public const string FlashbackArchive = "FlashbackArchive";

		public const string TableTypeObject = "TableTypeObject";
		public const string TableTypeXml = "TableTypeXml";

		public const string Tables = "Tables";
		public const string Views = "Views";
		public const string Constraints = "Constraints";
		public const string Columns = "Columns";
		public const string Indexes = "Indexes";
		public const string Procedures = "Procedures";
		public const string Functions = "Functions";
		/// <summary>
		/// Udfs holds mixed case, "UDFs", while Udf above holds "Udf".
		/// </summary>
		public const string Udfs = "UDFs";
		public const string Triggers = "Triggers";
		public const string Users = "Users";
		public const string Roles = "Roles";
		public const string Profiles = "Profiles";
		public const string SubType = "SubType";
		public const string Security = "Security";
		public const string UserDataType = "UserDataType";
		public const string UserTableType = "UserTableType";
		public const string ClrType = "ClrType";
		public const string SystemPrivileges = "SystemPrivileges";
		public const string ServerPrivileges = "ServerPrivileges";
		public const string ObjectPrivileges = "ObjectPrivileges";
		public const string ProxyPrivileges = "ProxyPrivileges";
		public const string RolePrivileges = "RolePrivileges";

		/// <summary>
		/// Index-kind keys match their member names. The clustered and non-clustered columnstore
		/// keys both contain the text "ColumnstoreIndex", so a substring match on it hits three
		/// members.
		/// </summary>
		public const string ClusteredIndex = "ClusteredIndex";
		public const string NonClusteredIndex = "NonClusteredIndex";
		public const string XmlIndex = "XmlIndex";
		public const string PrimaryXmlIndex = "PrimaryXmlIndex";
		public const string SecondaryXmlIndex = "SecondaryXmlIndex";
		public const string SpatialIndex = "SpatialIndex";
		public const string ColumnstoreIndex = "ColumnstoreIndex";
		public const string ClusteredColumnstoreIndex = "ClusteredColumnstoreIndex";
		public const string NonClusteredColumnstoreIndex = "NonClusteredColumnstoreIndex";

		public const string AnsiQuotes = "AnsiQuotes";
		public const string SupportsUniqueColumnFlag = "SupportsUniqueColumnFlag";
		public const string SelectInsertDisabledTypes = "SelectInsertDisabledTypes";
		public const string DefaultDataPath = "DefaultDataPath";
		public const string DefaultBackupPath = "DefaultBackupPath";

		public const string Domain = "Domain";
		public const string ExclusionConstraint = "ExclusionConstraint";
		/// <summary>
		/// These short default-name prefixes are two or three upper-case letters.
		/// UniqueKeyDefaultName ("UK") and UniqueConstraintDefaultName ("KEY") are separate values.
		/// </summary>
		public const string DefaultConstraintDefaultName = "DC";
		public const string ForeignKeyDefaultName = "FK";
		public const string IndexDefaultName = "IDX";
		public const string UniqueKeyDefaultName = "UK";
		public const string SpatialIndexDefaultName = "SPX";
		public const string PrimaryKeyDefaultName = "PK";
		public const string CheckConstraintDefaultName = "CK";
		public const string UniqueConstraintDefaultName = "KEY";

		/// <summary>
		/// Upper-case words that match the keyword spelling of the T-SQL EXECUTE AS options.
		/// </summary>
		public const string Caller = "CALLER";
        public const string Self = "SELF";
        public const string Owner = "OWNER";

		public const string PartitionInfo = "PartitionInfo";

        public const string PartitionColumn = "PartitionColumn";
        public const string SubPartitionColumn = "SubPartitionColumn";
        public const string Template = "Template";
        public const string IndexOrganizationInfo = "IndexOrganizationInfo";
        public const string IndexOrganizationStorage = "IndexOrganizationStorage";
        public const string ViewOptions = "ViewOptions";
        public const string Comment = "Comment";
        public const string ColumnComment = "ColumnComment";
        public const string ContractMessageUsages = "ContractMessageUsages";
        public const string ServiceContractUsages = "ServiceContractUsages";
        
		public const string ConstraintColumns = "ConstraintColumns";
        public const string IndexesColumns = "IndexesColumns";
        public const string ClusteredColumnsOfTable = "ClusteredColumnsOfTable";
        public const string IndexColumn = "IndexColumn";
        public const string StatisticsColumns = "StatisticsColumns";
        public const string ProcedureOptions = "ProcedureOptions";
        public const string PackageProcAndFunc = "PackageProcAndFunc";
        public const string IndexPartitionInfo = "IndexPartitionInfo";
        public const string IndexPartitionColumn = "IndexPartitionColumn";
        public const string IndexSubPartitionColumn = "IndexSubPartitionColumn";
        public const string IndexPartition = "IndexPartition";

        public const string EventNotificationEvents = "Event Notification Events";
        public const string EventNotificationExtendedProperties = "EventNotificationExtendedProperties";
        /// <summary>
        /// Status texts are upper case, "VALID" and "INVALID", so a case-sensitive comparison needs
        /// that spelling.
        /// </summary>
        public const string Valid = "VALID";
        public const string StatusInvalid = "INVALID";

        public const string ReferencedTableOwner = "ReferencedTableOwner";
        public const string ReferencedTableName = "ReferencedTableName";
        public const string ReferencedColumn = "ReferencedColumn";

        public const string SetRefTableDelegate = "SetRefTableDelegate";

		public const int MaxCriteriaLength = 200;
		public const int MaxUseCriteriaThreshold = 10;

		/// <summary>
		/// Provider feature flags keyed by name; each string is the exact key that must match
		/// between where a flag is set and where it is queried.
		/// </summary>
		public const string SupportsSubPartitioning = "SupportsSubPartitioning";
		public const string SupportsPartitioning = "SupportsPartitioning";
		public const string SupportsSparse = "SupportsSparse";
		public const string SupportsSpatial = "SupportsSpatial";
		public const string SupportsFilestream = "SupportsFilestream";
		public const string SupportsMemoryOptimizedData = "SupportsMemoryOptimizedData";
		public const string SupportsPersistence = "SupportsPersistence";
		public const string SupportsDataCompression = "SupportsDataCompression";
		public const string SupportsDatabaseEncryption = "SupportsDatabaseEncryption";
		public const string SupportsPartitionColumn = "SupportsPartitionColumn";
		public const string SupportsComputedColumns = "SupportsComputedColumns";
		public const string SupportsForeignKeyActions = "SupportsForeignKeyActions";
		public const string SupportsDefaultName = "SupportsDefaultName";
		public const string SupportsPartitionSheme = "SupportsPartitionSheme";
		public const string SupportsPartitionFunction = "SupportsPartitionFunction";
		public const string SupportsColumnSet = "SupportsColumnSet";
		public const string SupportsFilterPredicate = "SupportsFilterPredicate";
		public const string SupportsIndexLocks = "SupportsIndexLocks";
		public const string SupportsServerPrivileges = "SupportsServerPrivileges";
		public const string SupportsAuthorization = "SupportsAuthorization";
		public const string SupportsTableComments = "SupportsTableComments";
		public const string SupportsViewComments = "SupportsViewComments";
		public const string SupportsColumnComments = "SupportsColumnComments";
		public const string SupportsProcedureComments = "SupportsProcedureComments";
		public const string SupportsFullTextCatalogOption = "SupportsFullTextCatalogOption";
		public const string SupportsFullTextCatalogFilegroup = "SupportsFullTextCatalogFilegroup";
		public const string SupportsFullTextCatalogDefault = "SupportsFullTextCatalogDefault";
		public const string SupportsFullTextCatalogPath = "SupportsFullTextCatalogPath";
		public const string SupportsFullTextEnabledChange = "SupportsFullTextEnabledChange";
		public const string SupportsFullTextStopLists = "SupportsFullTextStopLists";
		public const string SupportsFullTextIndexFilegroup = "SupportsFullTextIndexFilegroup";
		public const string SupportsFulltextIndexOnView = "SupportsFulltextIndexOnView";
		public const string SupportsFulltextIndexOnTable = "SupportsFulltextIndexOnTable";
		public const string SupportsAnsiNullsOption = "SupportsAnsiNullsOption";
		public const string SupportsConcatNullYieldsNullOption = "SupportsConcatNullYieldsNullOption";
		public const string SupportsExecutionContext = "SupportsExecutionContext";
		public const string SupportsLockEscalation = "SupportsLockEscalation";
		public const string SupportsAppendUpdate = "SupportsAppendUpdate";
		public const string SupportsUpsertInBulkInsertMode = "SupportsUpsertInBulkInsertMode";
		public const string SupportsBulkInsert = "SupportsBulkInsert";
		public const string SupportsSchemaName = "SupportsSchemaName";
		public const string SupportsSourceControlLink = "SupportsSourceControlLink";
		public const string SupportsDependencies = "SupportsDependencies";
		public const string SupportsUniqueIndexesForFK = "SupportsUniqueIndexesForFK";
		public const string SupportsSignatures = "SupportsSignatures";
		public const string SupportsDbObjectRefactoring = "SupportsDbObjectRefactoring";
		public const string SupportsChecksumPageVerify = "SupportsChecksumPageVerify";
		public const string SupportsServiceBroker = "SupportsServiceBroker";
		public const string SupportsHonorBrokerPriority = "SupportsHonorBrokerPriority";
		public const string SupportsNativeCompilation = "SupportsNativeCompilation";
		public const string SupportsIncremental = "SupportsIncremental";
		public const string SupportsDepricatedRaiseError = "SupportsDepricatedRaiseError";

		public const string DefaultPassword = "passw0rd";

        public const string TriggerSignature = "TriggerSignature";

		#region ExtendedProperties
		/// <summary>
		/// Extended-property kind keys, one per object part, each equal to its member name.
		/// </summary>
		public const string ExtendedColumnProperty = "ExtendedColumnProperty";
		public const string ExtendedIndexProperty = "ExtendedIndexProperty";
		public const string ExtendedConstraintProperty = "ExtendedConstraintProperty";
		public const string ExtendedParameterProperty = "ExtendedParameterProperty";
		public const string ExtendedTriggerProperty = "ExtendedTriggerProperty";
		public const string ExtendedDefaultConstraintProperty = "ExtendedDefaultConstraintProperty";
		#endregion

		public const string AvailablePrivileges = "AvailablePrivileges";
		public const string GroupByServerVersion = "GroupByServerVersion";

		/// <summary>
		/// Name prefixes are lower case and join words with underscores, such as
		/// "materialized_view_log". Note that LogFilePrefix is just "log".
		/// </summary>
		public const string DatabasePrefix = "database";
		public const string TablePrefix = "table";
		public const string ViewPrefix = "view";
		public const string ProcedurePrefix = "procedure";
		public const string FunctionPrefix = "function";
		public const string TriggerPrefix = "trigger";
		public const string SynonymPrefix = "synonym";
		public const string SequencePrefix = "sequence";
		public const string LogFilePrefix = "log";
		public const string PackagePrefix = "package";
		public const string UserTypePrefix = "user_type";
		public const string MaterializedViewPrefix = "materialized_view";
		public const string MaterializedViewLogPrefix = "materialized_view_log";
		public const string XmlSchemaPrefix = "xml_schema";
		public const string ClusterPrefix = "cluster";
		public const string DbLinkPrefix = "db_link";
		public const string UdfPrefix = "udf";
		public const string EventPrefix = "event";

		/// <summary>
		/// Keys for assembly and CLR metadata parts. Each value equals its member name.
		/// </summary>
		public const string AggregateAttributeData = "AggregateAttributeData";
		public const string AssemblyFile = "AssemblyFile";
		public const string AssemblyMetadata = "AssemblyMetadata";
		public const string ColumnType = "ColumnType";
		public const string FieldData = "FieldData";
		public const string FunctionAttributeData = "FunctionAttributeData";
		public const string ParameterData = "ParameterData";
		public const string UDTAttributeData = "UDTAttributeData";
		public const string TypeData = "TypeData";
		public const string TriggerFireOrder = "TriggerFireOrder";

		public const string ProcedureStorage = "ProcedureStorage";
		public const string RoleMember = "RoleMember";
		public const string MethodData = "MethodData";
		public const string ColumnDetails = "ColumnDetails";
		public const string ColumnDetail = "ColumnDetail";
		public const string StopWord = "StopWord";
		/// <summary>
		/// DbFile repeats DatabaseFile's text, so both reach the same entry.
		/// </summary>
		public const string DbFile = "DatabaseFile";
		public const string Role = "Role";

		/// <summary>
		/// A String.Format template: string.Format(IndexOption_MAXDOP, 4) gives "MAXDOP = 4", with
		/// spaces around the equals sign.
		/// </summary>
		public const string IndexOption_MAXDOP = "MAXDOP = {0}";

		#endregion

		#region Connection Properties
		/// <summary>
		/// Connection-string keywords as written, with their spaces ("Application Name", "Connect
		/// Mode"). In ADO.NET connection strings, keyword matching ignores case but not inner
		/// spacing.
		/// </summary>
		public const string Pooling = "Pooling";
		public const string Password = "Password";
		public const string ApplicationName = "Application Name";
		/// <summary>
		/// Pwd and Password are separate keys here; SqlClient accepts both as names of the same
		/// password keyword.
		/// </summary>
		public const string Pwd = "Pwd";
		public const string ConnectMode = "Connect Mode";
        public const string ConnectionTimeout = "Connection Timeout";
		public const string Charset = "Character Set";
		public const string Unicode = "Unicode";
		public const string Encoding = "Encoding";
        public const string ConnectionLockingMode = "ConnectionLockingMode";
        public const string EnList = "EnList";
        public const string TransactionScopeLocal = "Transaction Scope Local";
        public const string ClientVersion = "ClientVersion";

		#endregion

		#region Supplementary constant strings
		/// <summary>
		/// Name property of ProviderCategory
		/// </summary>
		public const string ProviderCategoryName = @"Name";
		/// <summary>
		/// Color property of ProviderCategory
		/// </summary>
		public const string ProviderCategoryColor = @"Color";
		/// <summary>
		/// Shape property of ProviderCategory
		/// </summary>
		public const string ProviderCategoryShape = @"Shape";
		/// <summary>
		/// Privilege constant.
		/// </summary>
		public const string Privilege = @"Privilege";
		/// <summary>
		/// Delete occurrence constant.
		/// </summary>
		public const string PrivilegeDelete = @"Delete";
		/// <summary>
		/// Insert occurrence constant.
		/// </summary>
		public const string PrivilegeInsert = @"Insert";
		/// <summary>
		/// Select occurrence constant.
		/// </summary>
		public const string PrivilegeSelect = @"Select";
		/// <summary>
		/// Update occurrence constant.
		/// </summary>
		public const string PrivilegeUpdate = @"Update";
		#endregion

		/// <summary>
		/// Both strings are written in braced GUID form and differ only in their last two hex
		/// digits. They are compared as text, so brace and case must match exactly.
		/// </summary>
		public const string UpdateColumn = "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}";
		public const string DifferentFlagsColumn = "{5A187EF9-D2FB-4B56-863A-C23A24D086BB}";

		public const string sytaTorFusion = "sytaTor Fusion";

		public const int WarningRecordCount = 10000;
		public const string SearchMode = "SearchMode";
		public const string LastSearchedObject = "LastSearchedObject";
		public const string LastSearchedData = "LastSearchedData";

		public const string ViewProfiler = "Profiler";
		public const string ViewCompare = "Compare";
		public const string ViewTree = "Tree";

		public const int ConnectionTimeoutValue = 15;
		public const int ExecutionTimeoutValue = 0;

		/// <summary>
		/// Unlike the unbraced id strings below, this one includes braces. Guid parsing treats both
		/// forms alike, but string equality does not.
		/// </summary>
		public const string ModuleDebugId = "{33AF1542-2A3D-4687-BD6E-3BD5DAE9066D}";

		#region Debug-specific registry paths
		/// <summary>
		/// The "\\" escape in a regular literal is one backslash, the same as @"Dialogs\" above, so
		/// these keys concatenate the same way.
		/// </summary>
		public const string RegKeyEventMonitor = "Event Monitor\\";
		public const string RegKeySessionManager = "Session Manager\\";
		public const string RegKeySecurityManager = "Security Manager\\";

		public const string RegKeySchemaExportWizard = "Schema Export Wizard\\";
		public const string RegValueRecentSnapshots = "Recent Snapshots";

		public const string RegValueRecentScriptsFolders = "Recent Scripts Folders";

        /// <summary>
        /// No trailing backslash here, unlike the other Debug keys, so a child key appended to it
        /// needs its own separator.
        /// </summary>
        public const string RegKeyCustomTemplates = "CustomTemplates";

        #region Core Services
        public const string OptionPathProfilerGeneral = "Profiler\\General";

        #endregion
        #endregion

        #region Wizard custom controls
        public const string AdoNetProviderSupport = "AdoNetProviderSupport";
		#endregion

		#region Common constants

		/// <summary>
		/// Component and service keys whose text equals their member names, so renaming a member in
		/// code does not move its key.
		/// </summary>
		public const string ComponentBuilder = "ComponentBuilder";
		public const string ConnectionString = "ConnectionString";
		public const string DataConnectionEditor = "DataConnectionEditor";
		public const string DataConnectionPromptDialog = "DataConnectionPromptDialog";
		public const string FilterForm = "FilterForm";
		public const string DataObjectsViewControl = "DataObjectsViewControl";
		public const string CustomQueryEditControl = "CustomQueryEditControl";
		public const string ColumnComparisonObject = "ColumnComparisonObject";
		public const string ScriptBuilder = "ScriptBuilder";
		public const string SQLiteScriptBuilder = "SQLiteScriptBuilder";
		public const string DmlParameters = "DmlParameters";
		public const string DmlGeneratorHelper = "DmlGeneratorHelper";
		public const string DataConnectionSupport = "DataConnectionSupport";
		public const string ServerInformation = "ServerInformation";
		public const string Server = "Server";
		public const string ServerName = "ServerName";
		public const string ObjectComparer = "ObjectComparer";
		public const string SynchronizationHelper = "SynchronizationHelper";
		public const string DbObjectPrivilegesHierarchy = "DbObjectPrivilegesHierarchy";
		public const string DbToolsService = "DbToolsService";
		public const string DependencySorter = "DependencySorter";
		public const string DirectSupport = "DirectSupport";
		public const string Factory = "Factory";
		public const string LanguageService = "LanguageService";
		public const string ObjectEditorFactory = "ObjectEditorFactory";
		public const string ObjectFindProvider = "ObjectFindProvider";
		public const string ParametersEditor = "ParametersEditor";
		public const string ProductInfo = "ProductInfo";
		public const string DbObjectRefactor = "DbObjectRefactor";
		public const string DataComparisonDescriber = "DataComparisonDescriber";
		public const string Comparison = "Comparison";
		public const string SchemaSynchronizationHelper = "SchemaSynchronizationHelper";
		public const string SecurityManager = "SecurityManager";
		public const string TableDestinationControl = "TableDestinationControl";
		public const string TableDestinationControlBase = "TableDestinationControlBase";
		public const string PartitionControl = "PartitionControl";
		public const string ProcedureExecutor = "ProcedureExecutor";
		public const string ScriptSeparator = "ScriptSeparator";
		public const string MaxAliasLength = "MaxAliasLength";
		public const string Backup = "Backup";
		public const string ServerScopeProvider = "ServerScopeProvider";
		public const string ScriptScopeProvider = "ScriptScopeProvider";
		public const string ProjectScopeProvider = "ProjectScopeProvider";
		public const string BuiltInScopeProvider = "BuiltInScopeProvider";
		public const string UseSchemaInLocalization = "UseSchemaInLocalization";
		public const string DatabaseObjectBuilder = "DatabaseObjectBuilder";
		public const string PropertyReadonlyResult = "ReadonlyResult";
		public const string PropertyExternalConnection = "ExternalConnection";
		public const string PropertyIgnoreAllErrors = "IgnoreAllErrors";
		/// <summary>
		/// PropertyStopOnError keeps the "Property" prefix in its value, as do PropertyProgressText
		/// and PropertyEnforceKeyInfo, while the other property keys drop it.
		/// </summary>
		public const string PropertyStopOnError = "PropertyStopOnError";
		public const string PropertyPutSqlToOutput = "PutSqlToOutput";
		public const string PropertyShowErrorMessages = "ShowErrorMessages";
		public const string PropertyOutputLevel = "OutputLevel";
		public const string PropertyForciblyShowParameters = "ForciblyShowParameters";
		public const string PropertyProgressText = "PropertyProgressText";
		public const string PropertyExecuteNonQuery = "ExecuteNonQuery";
        public const string PropertyReturnActualError = "ReturnActualError";
        public const string PropertyShowOutParams = "ShowOutParams";
        public const string PropertyActivateErrorList = "ActivateErrorList";
        public const string PropertyEnforceKeyInfo = "PropertyEnforceKeyInfo";
        public const string PropertyServerVersionShort = "ServerVersionShort";
		public const string Editor = "Editor";
		/// <summary>
		/// Size is lower case, "size", unlike the capitalised keys around it.
		/// </summary>
		public const string Size = "size";
		public const string HAlignment = "HAlignment";
		public const string CanServerSort = "CanServerSort";
		public const string CanClientSort = "CanClientSort";
		public const string CanClientFilter = "CanClientFilter";
		public const string TrackAffectedRecords = "TrackAffectedRecords";
		public const string RecordsAffected = "RecordsAffected";

		public const string ScriptCommentGeneral = "ScriptCommentGeneral";
		public const string ScriptCommentCreateObject = "ScriptCommentCreateObject";
		public const string ScriptCommentDropping = "ScriptCommentDropping";

		/// <summary>
		/// Source and target keys come in pairs that differ only in their first word.
		/// </summary>
		public const string SourceDataConnectionSupport = "SourceDataConnectionSupport";
		public const string TargetDataConnectionSupport = "TargetDataConnectionSupport";
		public const string SourceSchema = "SourceSchema";
		public const string TargetSchema = "TargetSchema";
		public const string SourceSecurity = "SourceSecurity";
		public const string TargetSecurity = "TargetSecurity";
		#endregion

		#region Backup Constants

		public const string SqlEditor = "SqlEditor";

		/// <summary>
		/// The page ids end in "PropertyPage"; the item kinds below do not, and
		/// ProjectConnectionItem is stored as "ConnectionItem".
		/// </summary>
		public const string ProjectBuildPropertyPageId = "ProjectBuildPropertyPage";
		public const string ProjectDatabasePropertyPageId = "ProjectDatabasePropertyPage";
		public const string ProjectBuildOrderPropertyPageId = "ProjectBuildOrderPropertyPage";
		public const string ProjectFileItem = "ProjectFile";
		public const string ProjectFolderItem = "ProjectFolder";
		public const string ProjectConnectionItem = "ConnectionItem";

		#endregion

		#region Database Provider Server Properties
		public const string ServerVersion = "ServerVersion";
		public const string ServerEngineNumber = "ServerEngineNumber";
		public const string FullName = "FullName";
		#endregion

		#region Signing Object Constants

		/// <summary>
		/// Keys whose values match their member names, looked up by this exact text.
		/// </summary>
		public const string Delimiter = "Delimiter";
		public const string UseStatement = "UseStatement";
		public const string Autocommit = "Autocommit";
		public const string SupportsBooleanTypes = "SupportsBooleanTypes";
		public const string DefaultSchema = "DefaultSchema";
		#endregion

		#region Some UI constants
		public const string SchemaSnapshotForm = "SchemaSnapshotForm";
		public const string BackupControl = "BackupControl";
		public const string VCManagerForm = "VCManagerForm";
		public const string VCAliasesForm = "VCAliasesForm";
		#endregion

		#region Wizard Properties

		/// <summary>
		/// Wizard property values are inconsistent: some keep the "WizardProperty" prefix
		/// (WizardPropertyDatabase), others drop it (WizardPropertyConnectionSupport stores
		/// "ConnectionSupport"). Code must use the member, not a guessed spelling.
		/// </summary>
		public const string WizardPropertyConnectionSupport = "ConnectionSupport";
		public const string WizardPropertyDatabase = "WizardPropertyDatabase";
		public const string WizardPropertyAllowNavigation = "WizardPropertyAllowNavigation";
		public const string WizardPropertyInitialObject = "InitialObject";
		public const string WizardPropertySelectedObjects = "SelectedObjects";
		public const string WizardPropertyAllowShowAll = "AllowShowAll";
		public const string WizardPropertyModified = "Modified";
		public const string WizardPropertyOptionGroupName = "OptionGroupName";
		public const string WizardPropertyStructureHierarchy = "StructureHierarchy";
		public const string WizardPropertyShowSecurity = "ShowSecurity";
		/// <summary>
		/// Same text as SchemaType above, so both members address one property.
		/// </summary>
		public const string WizardPropertySchemaType = "SchemaType";
		public const string WizardPropertyCaption = "Caption";
		public const string WizardPropertyOptionGroup = "OptionGroup";
		public const string WizardPropertyDefaultDirectory = "DefaultDirectory";
		public const string WizardPropertyShowAllText = "WizardPropertyShowAllText";
		public const string WizardPropertyLoadProjectText = "WizardPropertyLoadProjectText";
		public const string WizardPropertyChooseContentText = "WizardPropertyChooseContentText";
		public const string WizardPropertySaveProjectText = "WizardPropertySaveProjectText";
		public const string WizardPropertyTemplateLabelText = "WizardPropertyTemplateLabelText";
		public const string WizardPropertyDataOnly = "DataOnly";
		public const string WizardPropertyTableData = "TableData";
		public const string WizardPropertyAllowAppendTimestamp = "WizardPropertyAllowAppendTimestamp";
		public const string WizardPropertyOptionWarnings = "WizardPropertyOptionWarnings";
		public const string WizardPropertyProjectPath = "ProjectPath";

		public const string WizardPropertySourceIsFiles = "SourceIsFiles";
		public const string WizardPropertyIncludeSubFolders = "IncludeSubFolders";
		public const string WizardPropertySelectedItems = "SelectedItems";
		public const string WizardPropertyFileMask = "FileMask";
		public const string WizardPropertyKeepModifiedfilesOpen = "KeepModifiedfilesOpen";
		public const string WizardPropertySourceDatabaseName = "WizardPropertySourceDatabaseName";

		public const string WizardPropertyRestoreSettings = "WizardPropertyRestoreSettings";
		#endregion

		#region Operation Names
		/// <summary>
		/// Operation names keep the "Operation" prefix in their text; DdlWizard does not.
		/// </summary>
		public const string OperationRestore = "OperationRestore";
		public const string OperationDataBackup = "OperationDataBackup";
		public const string OperationDataBackupReadData = "OperationDataBackupReadData";
		public const string OperationDdlGenerate = "OperationDdlGenerate";
        public const string DdlWizard = "DdlWizard";
        #endregion

        #region Wizard names
        /// <summary>
        /// Wizard names equal their member names and all end in "Wizard".
        /// </summary>
        public const string BackupWizard = "BackupWizard";
		public const string SqlFormattingWizard = "SqlFormattingWizard";
		public const string SchemaExportWizard = "SchemaExportWizard";
		public const string SchemaImportWizard = "SchemaImportWizard";
		public const string DataComparisonWizard = "DataComparisonWizard";
		public const string SchemaComparisonWizard = "SchemaComparisonWizard";
		public const string DataSynchronizationWizard = "DataSynchronizationWizard";
		public const string SchemaSynchronizationWizard = "SchemaSynchronizationWizard";
		public const string ComparisonReportWizard = "ComparisonReportWizard";
		public const string ProjectWizard = "ProjectWizard";
		public const string ExecuteScriptWizard = "ExecuteScriptWizard";
		public const string DebugWizard = "DebugWizard";
		public const string RestoreDatabaseWizard = "RestoreDatabaseWizard";
		#endregion

		#region Wizard pages

		#region ddl generation

		/// <summary>
		/// DDL-generation page keys begin with "Page" in their text.
		/// </summary>
		public const string PageObjectSelect = "PageObjectSelect";
		public const string PageDdlOptions = "PageDdlOptions";
		public const string PageProgress = "PageProgress";
		public const string PageFinish = "PageFinish";
		public const string PageErrorsOptions = "PageErrorsOptions";
        #endregion
        #region comparison (dbsynchro, diff)

        public const string PageDataComparisonConnections = "PageDataComparisonConnections";
		public const string PageComparisonMapping = "PageComparisonMapping";
		public const string PageDataComparisonOptions = "PageDataComparisonOptions";
		/// <summary>
		/// SelectedObject sits among page names but carries no "Page" prefix.
		/// </summary>
		public const string SelectedObject = "SelectedObject";
		public const string PageComparisonReportFormat = "PageComparisonReportFormat";
		public const string PageComparisonReportOptions = "PageComparisonReportOptions";
		public const string PageSchemaComparisonSourceTarget = "PageSchemaComparisonSourceTarget";
		public const string PageSchemaComparisonOptions = "PageSchemaComparisonOptions";
		public const string PageSchemaComparisonMapping = "PageSchemaComparisonMapping";
		public const string PageSchemaComparisonTableMapping = "PageSchemaComparisonTableMapping";
		public const string PageSchemaComparisonObjectsFilter = "PageSchemaComparisonObjectsFilter";
		public const string PageSchemaSynchronizationOptions = "PageSchemaSynchronizationOptions";
		public const string PageDataSynchronizationOptions = "PageDataSynchronizationOptions";
		public const string PageDatabaseSynchronizationOutput = "PageDatabaseSynchronizationOutput";
		public const string PageDatabaseSynchronizationSummary = "PageDatabaseSynchronizationSummary";
		public const string PageDatabaseSynchronizationOptions = "PageDatabaseSynchronizationOptions";
		public const string PageSchemaSynchronizationDependencies = "PageSchemaSynchronizationDependencies";
        public const string PageSchemaSynchronizationIssues = "PageSchemaSynchronizationIssues";


		#endregion

		public const string PageProjectName = "PageProjectName";
		public const string PageProjectImport = "PageProjectImport";
		public const string PageProjectOptions = "PageProjectOptions";

		public const string PageSchemaConnection = "PageSchemaConnection";
		public const string PageSchemaMode = "PageSchemaMode";
		public const string PageSchemaData = "PageSchemaData";

		public const string PageChooseSource = "PageChooseSource";
		public const string PageChooseItemsDirectory = "PageChooseItemsDirectory";
		public const string PageChooseItemsFile = "PageChooseItemsFile";

		public const string PageExecuteScriptFile = "PageExecuteScriptFile";
		public const string DestinationControl = "DestinationControl";
		public const string PageObjectDebug = "PageObjectDebug";

		public const string PageBackupGeneral = "PageBackupGeneral";
		public const string PageBackupMedia = "PageBackupMedia";
		public const string PageBackupOptions = "PageBackupOptions";

		public const string PageRestoreSourceTarget = "PageRestoreSourceTarget";
		public const string PageRestoreFiles = "PageRestoreFiles";
		public const string PageRestoreOptions = "PageRestoreOptions";

		/// <summary>
		/// These two hold just "Page" and "Print", so they match no other page key here.
		/// </summary>
		public const string PagePageSettings = "Page";
		public const string PagePrintSettings = "Print";

		#endregion

		#region Panes, Wizards and Dialogs
		/// <summary>
		/// Argument words are lower case and have no dash; TransferArgument is "transferdatabase",
		/// not "transfer".
		/// </summary>
		public const string ExecuteArgument = "execute";
		public const string DataExportArgument = "dataexport";
		public const string BackupArgument = "backup";
		public const string RestoreArgument = "restore";
		public const string TransferArgument = "transferdatabase";
		public const string FormatSqlArgument = "formatsql";
		public const string GenerateDataArgument = "generatedata";
		#endregion
		#region Corecu constants
		/// <summary>
		/// Windows reserves message numbers from WM_USER, 1024, upward for a window class's own
		/// use. This constant is private and serves only to derive the message below.
		/// </summary>
		private const int WM_USER = 1024;
		/// <summary>
		/// Computed at compile time: 1024 + 101 = 1125. Both the sender and the receiving window
		/// must agree on this number.
		/// </summary>
		public const int WM_StartWcfService = WM_USER + 101;
		#endregion
		#region DB Provider constants
		/// <summary>
		/// Lower-case "default", distinct from Default ("Default") under ordinal comparison.
		/// </summary>
		public const string DefaultDmlValue = "default";
		#endregion

		#region Quick Connect Dialog constants

		public const string NetworkServersGroup = "Network";
		public const string ImportedServersGroup = "Imported";

		/// <summary>
		/// The string is the source for SqlProviderId below, so the two cannot drift apart.
		/// </summary>
		public const string SqlProviderIdString = "AA8AFE9C-7D62-4564-B477-C12E62E0F440";
		public const string ModuleIdSqlProviderString = "EE080012-CD49-43C9-8C94-A8FAFAA1525E";

		/// <summary>
		/// Built from the const string above. Since that string is a compile-time constant,
		/// initialization order does not affect the value.
		/// </summary>
		public static readonly Guid SqlProviderId = new Guid(SqlProviderIdString);
		public static readonly Guid ModuleIdSqlProvider = new Guid(ModuleIdSqlProviderString);

		/// <summary>
		/// The hex digits are in mixed case ("4d9f"), which matters only for string comparison;
		/// Guid parsing ignores case.
		/// </summary>
		public const string ModuleIdSqlCompareString = "305B01ED-5C46-4d9f-8C2A-D06638C966EF";
		
		public const string LanguageServiceIdSqlString = "3E02AA62-F0E5-43bf-AE87-C70419725A15";

		/// <summary>
		/// Holds the same digits as LanguageServiceIdSqlString, in braces, but is built from its
		/// own literal rather than from that string, so the two must be edited together.
		/// </summary>
		public static readonly Guid LanguageServiceIdSql = new Guid("{3E02AA62-F0E5-43bf-AE87-C70419725A15}");

		#endregion

		#region Module components ID
		/// <summary>
		/// Module component ids stored as unbraced strings; new Guid on any of them accepts this
		/// form.
		/// </summary>
		public const string SqlServerDebugger = "7713B88A-DB8E-48b3-B3D1-B88E68C3AD7F";
		public const string SqlServerCompleteModule = "57D9A6F4-C4A9-4E16-8089-BD53B118026A";
		public const string SqlLanguageServiceModule = "54D29E63-FAD2-43FB-9B31-C40D068D9F9B";

		public static readonly Guid SqlServerDebuggerId = new Guid("{DCD37A10-0BC0-4470-A0E4-E88FF5B7C8B8}");
		/// <summary>
		/// Static field initializers run in textual order. SecurityManagerId must stay above
		/// SqlSecurityManagerModuleId, or the latter would copy Guid.Empty.
		/// </summary>
		public static readonly Guid SecurityManagerId = new Guid("{7F1883C8-BB38-429D-BF8A-14694BDE3794}");
		/// <summary>The SQL Server Security Manager's module is the security manager component; its tool window has an id of its own.</summary>
		public static readonly Guid SqlSecurityManagerModuleId = SecurityManagerId;
		/// <summary>
		/// The tool window's id is separate from the module id above, so the two cannot be swapped
		/// as keys.
		/// </summary>
		public static readonly Guid SqlSecurityManagerToolWindowId = new Guid("{3C0F7E44-2D55-4B1E-9A51-6E0D8C1F4A27}");
		#endregion

		#region Constant strings for SqlServer implementation modules
		/// <summary>
		/// SqlServer contains a space, "SQL Server", while Sql below is "Sql".
		/// </summary>
		public const string SqlServer = "SQL Server";

		public const string Sql = "Sql";
		/// <summary>
		/// SqlClient connection-string keywords in their documented spelling, spaces included.
		/// SqlConnectionStringBuilder accepts them through its string indexer.
		/// </summary>
		public const string DataSource = "Data Source";
		public const string IntegratedSecurity = "Integrated Security";
		public const string UserID = "User ID";
		public const string InitialCatalog = "Initial Catalog";
		public const string Encrypt = "Encrypt";
		public const string CeConnectionSupport = "CeConnectionSupport";
		public const string Databases = "Databases";
		/// <summary>
		/// "dbo" and "guest" are the SQL Server default schema and guest user names, written in
		/// lower case.
		/// </summary>
		public const string DefaultSchemaName = "dbo";
		public const string Guest = "guest";
		public const string CurrentLogin = "CurrentLogin";
		public const string CurrentUser = "CurrentUser";
		public const string IsSqlAzure = "IsSqlAzure";
		public const string IsBackup = "IsBackup";
		public const string Is2012AndAbove = "Is2012AndAbove";
		public const string IsSqlCe = "IsSqlCe";
        public const string SupportsSystemView = "SupportsSystemView";
		/// <summary>
		/// The stored key carries a "SqlConstants." prefix unlike its neighbours, so any lookup
		/// must use this exact text.
		/// </summary>
		public const string SupportsObjectSchemaNameFunction = "SqlConstants.SupportsObjectSchemaNameFunction";
		public const string SupportsSpChangeDbOwnerFunction = "SupportsSpChangeDbOwnerFunction";
		public const string SupportsSearchPropertyList = "SupportsSearchPropertyList";
		public const string SupportsSpartialindexDataCompression = "SupportsSpartialindexDataCompression";
		public const string SupportsNotForReplication = "SupportsNotForReplication";
		public const string SupportsRowGuidCol = "SupportsRowGuidCol";
		public const string SupportsFillFactor = "SupportsFillFactor";
		public const string SupportsCheckObjectForExistence = "SupportsCheckObjectForExistence";
		public const string SupportsChangeTracking = "SupportsChangeTracking";
		public const string SupportsSchemaTransfer = "SupportsSchemaTransfer";
		public const string SupportsIncludedIndexColumns = "SupportsIncludedIndexColumns";
		/// <summary>
		/// The key text "SupportEnablingDisablingTriggersForView" differs from the member name, so
		/// code that spells the key by hand must use this text.
		/// </summary>
		public const string SupportsOnOffTriggersForView = "SupportEnablingDisablingTriggersForView";
		public const string SupportsEnableDisableTriggerStatement = "SupportsEnableDisableTriggerStatement";
		public const string SupportsMaxSpecifier = "SupportsMaxSpecifier";
        public const string SupportExtendedEvents = "SupportExtendedEvents";
        public const string SupportsIndexOnline = "SupportsIndexOnline";
        public const string SupportsSortInTempDb = "SupportsSortInTempDb";
        public const string SupportsMaxDop = "SupportsMaxDop";
        public const string SupportsXmlIndex = "SupportsXmlIndex";
        public const string SupportsDefaultLanguage = "SupportsDefaultLanguage";
        public const string SupportsFileTable = "SupportsFileTable";
		public const string SupportsDirectoryName = "SupportsDirectoryName";
        public const string SupportsContainment = "SupportsContainment";
		public const string SupportsNonTransactedAccess = "SupportsNonTransactedAccess";
		public const string SupportsDefaultFulltextLanguage = "SupportsDefaultFulltextLanguage";
		public const string SupportsNestedTriggers = "SupportsNestedTriggers";
		public const string SupportsTransformNoiseWords = "SupportsTransformNoiseWords";
		public const string SupportsTwoDigitYearCutoff = "SupportsTwoDigitYearCutoff";
		public const string SupportsChangeFilestreamMaxSize = "SupportsChangeFilestreamMaxSize";
		public const string SupportsColumnstoreIndex = "SupportsColumnstoreIndex";
		public const string SupportsClusteredColumnstoreIndex = "SupportsClusteredColumnstoreIndex";
		public const string SupportsIndexManager = "SupportsIndexManager";
        public const string SupportsFileGroup = "SupportsFileGroup";
		public const string SupportsIsDefaultFileGroup = "SupportsIsDefaultFileGroup";
        public const string SupportsFileStreamOption = "SupportsFileStreamOption";
        public const string SupportsBackupDatabase = "SupportsBackupDatabase";
        public const string SupportsCompareClrTypesAsBinary = "SupportsCompareClrTypesAsBinary";
        public const string SupportsUseStatement = "SupportsUseStatement";
        public const string SupportsBindingDependencies = "SupportsBindingDependencies";
        public const string SupportsTablesRowsCount = "SupportsTablesRowsCount";
		public const string SupportsSnapshot = "SupportsSnapshot";
		/// <summary>
		/// A prefix with a trailing underscore: "MSSMS_" + "Local" gives "MSSMS_Local".
		/// </summary>
		public const string MSSMSConnectionNamePrefix = "MSSMS_";
		public const string Source = "Source";

		public const string SqlServerSecurity = "SqlServerSecurity";
		public const string SqlDatabaseSecurity = "SqlDatabaseSecurity";
		public const string IsFullTextInstalled = "IsFullTextInstalled";
		public const string IsSqlServer64bit = "IsSqlServer64bit";
		public const string FunctionType = "FunctionType";
		#endregion

		#region NativeApi constants
		/// <summary>
		/// Release values increase from 8000000 to 12000000, so ordered comparisons rank servers: a
		/// value of 10500000 passes &gt;= SqlServerVersion2008 and fails &gt;=
		/// SqlServerVersion2012. The CTP values lie between their release base and the next release
		/// (9003027 lies between 9000000 and 10000000).
		/// </summary>
		public const int SqlServerVersion2000 = 8000000;
		public const int SqlServerVersion2005 = 9000000;
		public const int SqlServerVersion2005SP2CTP = 9003027;
		public const int SqlServerVersion2008 = 10000000;
		public const int SqlServerVersion2008R2 = 10500000;
		public const int SqlServerVersion2012 = 11000000;
		public const int SqlServerVersion2012CTP3 = 11001440;
		public const int SqlServerVersion2014 = 12000000;

		/// <summary>
		/// Engine codes are six distinct integers, 1 through 6. They are separate from the version
		/// values above.
		/// </summary>
		public const int SqlServerEngineDesktop = 1;
		public const int SqlServerEngineStandard = 2;
		public const int SqlServerEngineEnterprise = 3;
		public const int SqlServerEngineExpress = 4;
		public const int SqlServerEngineAzure = 5;
		public const int SqlServerEngineParallelDataWarehouse = 6;

		/// <summary>
		/// Levels rise by 10 per release, from 70 to 120. For example, a database at 100 passes
		/// &gt;= CompatibilityLevelSqlServer2005 (90) and fails &gt;=
		/// CompatibilityLevelSqlServer2012 (110).
		/// </summary>
		public const int CompatibilityLevelSqlServer7 = 70;
		public const int CompatibilityLevelSqlServer2000 = 80;
		public const int CompatibilityLevelSqlServer2005 = 90;
		public const int CompatibilityLevelSqlServer2008 = 100;
		public const int CompatibilityLevelSqlServer2012 = 110;
		public const int CompatibilityLevelSqlServer2014 = 120;

		#endregion
		#region MsSql Generate Schema Constants

		public const string PropertyHasFulltextReferences = "HasFulltextReferences";

		/// <summary>
		/// Some page values drop the "Page" prefix ("OwnedSchemas") and some keep it
		/// ("PageStorage"). PageStatistics shares "Statistics" with Statistics above.
		/// </summary>
		public const string PageOwnedSchemas = "OwnedSchemas";
		public const string PageUserMapping = "UserMapping";
		public const string PageServerPermissions = "ServerPermissions";
		public const string PageServerRoles = "ServerRoles";
		public const string PageStatistics = "Statistics";
		public const string PageStorage = "PageStorage";
		public const string PageFilegroups = "PageFilegroups";
		#endregion

		#region MsSql data transfer wizard
		/// <summary>
		/// Transfer-wizard page keys hold no "Page" prefix in their text.
		/// </summary>
		public const string PageSelectConnections = "SelectConnections";
		public const string PageSelectDatabases = "SelectDatabases";
		public const string PageTargetDatabases = "TargetDatabases";
		public const string PageTransferSettings = "TransferSettings";
		public const string PageCopyLogins = "CopyLogins";
		#endregion

		#region Options page
		/// <summary>
		/// Option node names; QueryExecutionGeneral and ProfilerGeneral join their two words
		/// without a separator.
		/// </summary>
		public const string OptionNodeQueryExecution = "QueryExecution";
		public const string ProfilerGeneral = "ProfilerGeneral";
		public const string QueryExecutionGeneral = "QueryExecutionGeneral";
		public const string SqlServerDdlOptions = "SqlServerDdlOptions";
		#endregion

		#region Json serializer keys
		/// <summary>
		/// Value names with spaces and a parenthesised suffix, used verbatim as keys.
		/// </summary>
		public const string RegValueRecentHosts = "Recent Hosts (SQL Server)";
		public const string RegValueRecentUsers = "Recent Users (SQL Server)";
		/// <summary>
		/// ScriptArgument is lower case like the other argument words and has no dash.
		/// </summary>
		public const string ScriptArgument = "script";
		#endregion

		#region Sql Server specific wizards
		public const string NewSqlServerObjectForm = "NewSqlServerObjectForm";
		#endregion

		#region Unit Test constants

		/// <summary>
		/// An unbraced id string; Guid parsing accepts this form, and comparing it as text needs
		/// this exact spelling.
		/// </summary>
		public const string SqlUnitTestModuleID = "DBF94667-B96B-4D63-9919-187D05CBF4B8";

		#endregion
	}
}

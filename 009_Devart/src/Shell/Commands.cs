/*
 * Declares string command identifiers as compile-time constants, so every caller uses one shared
 * spelling for each command. The class holds no state, needs no setup, and offers nothing to call.
 * Most values repeat the constant's name exactly. A good number do not: a prefix is dropped, words
 * are reordered, or letter case changes. Code that compares raw strings must therefore use the
 * value, not the name. Because each member is const, it can serve as a switch case label, and a
 * switch cannot list two members that share a value.
 */
namespace Devart.Shell
{
  /// <summary>
  /// Static and made of constants only, so it has no instances and nothing to initialize, and
  /// internal keeps these ids within this assembly.
  /// </summary>
  internal static class Commands
  {
    /// <summary>
    /// From here on, a value equals its constant's name unless a comment below says otherwise; for
    /// example, NewFile yields "NewFile".
    /// </summary>
    public const string NewFile = "NewFile";
    public const string Open = "Open";
    public const string Close = "Close";
    public const string Save = "Save";
    public const string SaveAs = "SaveAs";
    public const string SaveAll = "SaveAll";
    public const string PageSetup = "PageSetup";
    public const string Print = "Print";
    public const string PrintSetup = "PrintSetup";
    public const string Exit = "Exit";
    public const string Cut = "Cut";
    public const string Copy = "Copy";
    public const string CopyCell = "CopyCell";
    public const string Paste = "Paste";
    public const string Delete = "Delete";
    public const string Undo = "Undo";
    public const string Redo = "Redo";
    /// <summary>
    /// The UndoListPopup and RedoListPopup values differ from Undo and Redo, so they are separate
    /// ids and do not alias the plain undo and redo commands.
    /// </summary>
    public const string UndoListPopup = "UndoListPopup";
    public const string RedoListPopup = "RedoListPopup";
    public const string SelectAll = "SelectAll";
    public const string ClearAll = "ClearAll";
    public const string GoToError = "GoToError";
    public const string Find = "Find";
    public const string FindNext = "FindNext";
    public const string FindNextSelected = "FindNextSelected";
    public const string IncSearch = "IncSearch";
    /// <summary>
    /// The value puts Reverse last ("IncSearchReverse") while the name puts it first, so a lookup
    /// built from the name's word order would miss it.
    /// </summary>
    public const string ReverseIncSearch = "IncSearchReverse";
    public const string IncSearchFromBegin = "IncSearchFromBegin";
    public const string FindPrevious = "FindPrevious";
    public const string FindPreviousSelected = "FindPreviousSelected";
    public const string Replace = "Replace";
    public const string FindInFiles = "FindInFiles";
    public const string ReplaceInFiles = "ReplaceInFiles";
    public const string ShowStartPage = "ShowStartPage";
    public const string ShowOutput = "ShowOutput";
    public const string ShowErrorList = "ShowErrorList";
    public const string ShowProperties = "ShowProperties";
    public const string ShowFindResults = "ShowFindResults";
    public const string ShowDocOutline = "ShowDocOutline";
    public const string SyncDocOutline = "SyncDocOutline";
    public const string ShowHideAdditionalViews = "ShowHideAdditionalViews";
    public const string CopyFullPath = "CopyFullPath";
    public const string OpenContaningFolder = "OpenContaningFolder";
    /// <summary>
    /// The value spells the gallery word differently from the constant's name
    /// ("OpenVisualStudioGalleyLink"), so a string match written from the name would not find this
    /// command.
    /// </summary>
    public const string OpenVisualStudioGalleryLink = "OpenVisualStudioGalleyLink";
    public const string CustomizeUI = "CustomizeUI";
    public const string ResetToolbars = "ResetToolbars";
    /// <summary>
    /// The value is "Options", the same string Options holds further down, so ToolsOptions and
    /// Options are one id, and both cannot be case labels in the same switch.
    /// </summary>
    public const string ToolsOptions = "Options";
    public const string SettingsWizard = "SettingsWizard";
    public const string SkinMenu = "SkinMenu";
    public const string NewFolder = "NewFolder";
    public const string Rename = "Rename";
    public const string Refresh = "Refresh";
    public const string StopRefresh = "StopRefresh";
    public const string F1Help = "F1Help";
    public const string Feedback = "Feedback";
    public const string SuggestFeature = "SuggestFeature";
    public const string VisitVsGallery = "VisitVsGallery";
    public const string About = "About";
    public const string CheckUpdates = "CheckUpdates";
    public const string ToggleTraceMode = "ToggleTraceMode";
    public const string SendTraceLog = "SendTraceLog";
    public const string HierarchyNavigationBackward = "HierarchyNavigationBackward";
    public const string HierarchyNavigationForward = "HierarchyNavigationForward";
    public const string Separator = "Separator";
    public const string RecentFilesMenu = "RecentFilesMenu";
    public const string RecentFile = "RecentFile";
    public const string NextDocView = "NextDocView";
    public const string PrevDocView = "PrevDocView";
    public const string HideWindow = "HideWindow";
    /// <summary>
    /// The window layout ids from here to WindowWindows drop the Window prefix in their values;
    /// WindowDockable yields "Dockable" and WindowAutoHideAll yields "AutoHideAll".
    /// </summary>
    public const string WindowDockable = "Dockable";
    public const string WindowTabbed = "Tabbed";
    public const string WindowAutoHide = "AutoHide";
    public const string WindowAutoHideAll = "AutoHideAll";
    public const string WindowProminent = "Prominent";
    public const string WindowRebalance = "Rebalance";
    public const string WindowNewHorizontalGroup = "NewHorizontalGroup";
    public const string WindowNewVerticalGroup = "NewVerticalGroup";
    public const string WindowNextGroup = "NextGroup";
    public const string WindowPreviousGroup = "PreviousGroup";
    public const string CloseAllWindows = "CloseAllWindows";
    public const string CloseAllButThis = "CloseAllButThis";
    public const string PinDocument = "PinDocument";
    public const string ResetWindowsLayout = "ResetWindowsLayout";
    /// <summary>
    /// The value is just "Windows", a single Window word, not the doubled word in the name.
    /// </summary>
    public const string WindowWindows = "Windows";
    public const string NoCommands = "NoCommands";
    public const string ShowExplorer = "ShowExplorer";
    /// <summary>
    /// The value shortens the name to "ShowExplorerAndViewer", leaving out the Object word.
    /// </summary>
    public const string ShowExplorerAndObjectViewer = "ShowExplorerAndViewer";
    /// <summary>
    /// The value is "ShowObjectResults", without the Find word that the name carries.
    /// </summary>
    public const string ShowFindObjectResults = "ShowObjectResults";
    public const string ShowSummary = "ShowSummary";
    /// <summary>
    /// The Database word appears only in the names; DatabaseFind and DatabaseFindMenu yield
    /// "FindObject" and "FindObjectMenu".
    /// </summary>
    public const string DatabaseFind = "FindObject";
    public const string DatabaseFindMenu = "FindObjectMenu";
    public const string FindData = "FindData";
    /// <summary>
    /// The value is "ObjectSearch"; the Sql prefix in the name does not reach the string.
    /// </summary>
    public const string SqlSearch = "ObjectSearch";
    /// <summary>
    /// Unlike its neighbours, this value contains a space ("Object Search"), so it differs from
    /// SqlSearch only by that space, and ordinal comparison treats the two as different strings.
    /// </summary>
    public const string SqlSearchDisplay = "Object Search";
    public const string ShowDataSource = "ShowDataSource";
    public const string InStandartEdition = "InStandartEdition";
    /// <summary>
    /// BeginTrans, CommitTrans and RollbackTrans yield "BeginTransaction", "Commit" and "Rollback";
    /// the Trans part lives only in the names.
    /// </summary>
    public const string BeginTrans = "BeginTransaction";
    public const string CommitTrans = "Commit";
    /// <summary>
    /// The value is "ConnectionList", not the Combo wording of the name.
    /// </summary>
    public const string ConnectionsCombo = "ConnectionList";
    public const string RollbackTrans = "Rollback";
    public const string AutoCommit = "AutoCommit";
    public const string ConnectionManager = "ConnectionManager";
    public const string ModifyConnection = "ModifyConnection";
    public const string DuplicateConnection = "DuplicateConnection";
    public const string OpenConnection = "OpenConnection";
    public const string CloseConnection = "CloseConnection";
    public const string GroupConnectionObjects = "GroupConnectionObjects";
    public const string NewConnection = "NewConnection";
    public const string NewConnectionNew = "NewConnectionNew";
    public const string AddToProject = "AddToProject";
    /// <summary>
    /// ProjectAddConnection yields "AddConnection" and ProjectSynchronize yields
    /// "SynchronizeWithDB", with an upper-case DB, which differs in case from
    /// SynchronizeWithDbExplorer.
    /// </summary>
    public const string ProjectAddConnection = "AddConnection";
    public const string ProjectSynchronize = "SynchronizeWithDB";
    public const string Compile = "Compile";
    /// <summary>
    /// Each compile variant has a Debug twin whose value is the base value plus the suffix Debug;
    /// for example, CompileObject gives "CompileObject" and CompileObjectDebug gives
    /// "CompileObjectDebug".
    /// </summary>
    public const string CompileObject = "CompileObject";
    public const string CompileObjectDebug = "CompileObjectDebug";
    public const string CompileDependants = "CompileDependants";
    public const string CompileDependantsDebug = "CompileDependantsDebug";
    public const string CompileReferences = "CompileReferences";
    public const string CompileReferencesDebug = "CompileReferencesDebug";
    public const string CompileAll = "CompileAll";
    public const string FindInDbExplorer = "FindInDbExplorer";
    public const string FindInSecurity = "FindInSecurity";
    public const string NavigateToSource = "NavigateToSource";
    public const string SubObjectEdit = "SubObjectEdit";
    public const string ShowFilterSettings = "ShowFilterSettings";
    public const string RemoveFilterOfNode = "RemoveFilterOfNode";
    /// <summary>
    /// The Explorer pair repeats ShowFilterSettings and RemoveFilterOfNode with an Explorer suffix,
    /// so the two places get distinct ids for the same kind of action.
    /// </summary>
    public const string ShowFilterSettingsExplorer = "ShowFilterSettingsExplorer";
    public const string RemoveFilterOfNodeExplorer = "RemoveFilterOfNodeExplorer";
    /// <summary>
    /// The value is the single word "Design"; the Sql part is only in the name.
    /// </summary>
    public const string DesignSql = "Design";
    public const string DatabaseSelector = "DatabaseSelector";
    public const string InsertSql = "InsertSql";
    /// <summary>
    /// Same value as ToolsOptions; both names refer to one id.
    /// </summary>
    public const string Options = "Options";
    public const string ExecutionOptions = "ExecutionOptions";
    public const string Execute = "Execute";
    public const string ExecuteCurrent = "ExecuteCurrent";
    public const string ExecuteSelection = "ExecuteSelection";
    public const string StopExecution = "StopExecution";
    public const string Parameters = "Parameters";
    public const string History = "History";
    public const string Next = "Next";
    /// <summary>
    /// The abbreviated name maps to the full word "Previous", while Next keeps "Next".
    /// </summary>
    public const string Prev = "Previous";
    public const string ResultsAsText = "ResultsAsText";
    public const string ResultsAsGrid = "ResultsAsGrid";
    public const string CreateReport = "CreateReport";
    public const string UpdateDatabase = "UpdateDatabase";
    public const string ScriptChanges = "ScriptChanges";
    public const string ScriptChangesToClipboard = "ScriptChangesToClipboard";
    public const string ScriptChangesToQuery = "ScriptChangesToQuery";
    public const string RefreshDbObject = "RefreshDbObject";
    public const string ProfileMode = "ProfileMode";
    public const string ExecPlan = "ExecPlan";
    public const string DeleteColumn = "DeleteColumn";
    public const string DeleteConstraint = "DeleteConstraint";
    public const string DeleteIndex = "DeleteIndex";
    public const string EditColumn = "EditColumn";
    public const string EditConstraint = "EditConstraint";
    public const string EditIndex = "EditIndex";
    public const string InsertColumn = "InsertColumn";
    public const string MoveDownColumn = "MoveDownColumn";
    public const string MoveUpColumn = "MoveUpColumn";
    public const string NewColumn = "NewColumn";
    public const string NewForeignKey = "NewForeignKey";
    public const string NewIndex = "NewIndex";
    public const string NewPrimaryKey = "NewPrimaryKey";
    public const string NewCheckConstraint = "NewCheckConstraint";
    public const string NewUniqueKey = "NewUniqueKey";
    public const string RemoveRelation = "RemoveRelation";
    /// <summary>
    /// The value has a lower-case s ("UnselectAllColumns") although the name has an upper-case S,
    /// so a case-sensitive match from the name fails; SelectAllColumns keeps name and value equal.
    /// </summary>
    public const string UnSelectAllColumns = "UnselectAllColumns";
    public const string ScriptPreview = "ScriptPreview";
    /// <summary>
    /// "SchemaComparisonGroupBy" is a separate id from ComparisonGroupBy, and it does not start
    /// with that value.
    /// </summary>
    public const string SchemaComparisonGroupBy = "SchemaComparisonGroupBy";
    public const string SelectAllColumns = "SelectAllColumns";
    public const string DetailsSeparateLayout = "DetailsSeparateLayout";
    public const string AddParameter = "AddParameter";
    public const string DeleteParameter = "DeleteParameter";
    public const string MoveUpParameter = "MoveUpParameter";
    public const string MoveDownParameter = "MoveDownParameter";
    public const string ChangeComparison = "ChangeComparison";
    public const string Synchronize = "Synchronize";
    public const string StopComparison = "StopComparison";
    public const string ExcludeSelected = "ExcludeSelected";
    public const string IncludeSelected = "IncludeSelected";
    public const string ComparisonFilter = "ComparisonFilter";
    public const string ComparisonGroupBy = "ComparisonGroupBy";
    /// <summary>
    /// The four grouping choices each add one word to the ComparisonGroupBy value, for example
    /// "ComparisonGroupByType", so each one starts with it.
    /// </summary>
    public const string ComparisonGroupByType = "ComparisonGroupByType";
    public const string ComparisonGroupByOperation = "ComparisonGroupByOperation";
    public const string ComparisonGroupByStatus = "ComparisonGroupByStatus";
    public const string ComparisonGroupByNoGroup = "ComparisonGroupByNoGroup";
    /// <summary>
    /// All twelve filter values begin with the ComparisonFilter value, so a StartsWith test on
    /// "ComparisonFilter" matches the base id as well as every filter.
    /// </summary>
    public const string ComparisonFilterAll = "ComparisonFilterAll";
    public const string ComparisonFilterDifferent = "ComparisonFilterDifferent";
    public const string ComparisonFilterEqual = "ComparisonFilterEqual";
    public const string ComparisonFilterConflict = "ComparisonFilterConflict";
    public const string ComparisonFilterInconsistent = "ComparisonFilterInconsistent";
    public const string ComparisonFilterUnknown = "ComparisonFilterUnknown";
    public const string ComparisonFilterInTarget = "ComparisonFilterInTarget";
    public const string ComparisonFilterInSource = "ComparisonFilterInSource";
    public const string ComparisonFilterSelected = "ComparisonFilterSelected";
    public const string ComparisonFilterUnSelected = "ComparisonFilterUnSelected";
    public const string ComparisonFilterValid = "ComparisonFilterValid";
    /// <summary>
    /// The value has a capital V ("ComparisonFilterInValid") while the name does not, so the two
    /// differ under case-sensitive comparison.
    /// </summary>
    public const string ComparisonFilterInvalid = "ComparisonFilterInValid";
    public const string ChangeSyncDirection = "ChangeSyncDirection";
    public const string ComparisonEditProjectSourceItem = "ComparisonEditProjectSourceItem";
    public const string ComparisonEditProjectTargetItem = "ComparisonEditProjectTargetItem";
    public const string ComparisonSourceObject = "ComparisonSourceObject";
    public const string ComparisonTargetObject = "ComparisonTargetObject";
    public const string ResetOperationToDefault = "ResetOperationToDefault";
    public const string ExpandAll = "ExpandAll";
    public const string CollapseAll = "CollapseAll";
    public const string GenerateComparisonReport = "GenerateComparisonReport";
    public const string SortColumnsAlphabetical = "SortColumnsAlphabetical";
    public const string AddToOutput = "AddToOutput";
    public const string RemoveFilter = "RemoveFilter";
    /// <summary>
    /// The value has a lower-case q ("CreateSubquery"), while EditSubQuery and ExecuteSubQuery keep
    /// a capital Q in their values.
    /// </summary>
    public const string CreateSubQuery = "CreateSubquery";
    public const string EditSubQuery = "EditSubQuery";
    public const string ExecuteSubQuery = "ExecuteSubQuery";
    public const string ParentQuery = "ParentQuery";
    public const string WrapToSubQuery = "WrapToSubQuery";
    public const string WrapToInsert = "WrapToInsert";
    public const string Format = "Format";
    public const string GroupBy = "GroupBy";
    public const string LeftJoin = "LeftJoin";
    public const string RightJoin = "RightJoin";
    public const string ShowTabbedEditor = "ShowTabbedEditor";
    public const string SortAsc = "SortAsc";
    public const string SortDesc = "SortDesc";
    public const string SwitchTabbed = "SwitchTabbed";
    public const string InsertObjects = "InsertObjects";
    public const string ShowOptions = "ShowOptions";
    public const string DesignType = "DesignType";
    /// <summary>
    /// Each design type value adds one word to the DesignType value, for example
    /// "DesignTypeUpdate".
    /// </summary>
    public const string DesignTypeSelect = "DesignTypeSelect";
    public const string DesignTypeInsertResults = "DesignTypeInsertResults";
    public const string DesignTypeInsertValues = "DesignTypeInsertValues";
    public const string DesignTypeUpdate = "DesignTypeUpdate";
    public const string DesignTypeDelete = "DesignTypeDelete";
    public const string DocumentOptions = "DocumentOptions";
    /// <summary>
    /// The value matches the name letter for letter, so a lookup must use this exact spelling.
    /// </summary>
    public const string ProfilerCompareHistroryResults = "ProfilerCompareHistroryResults";
    public const string ProfilerGetNewResults = "ProfilerGetNewResults";
    public const string ProfilerRemoveAllHistoryResults = "ProfilerRemoveAllHistoryResults";
    public const string ProfilerEditNodeLabel = "ProfilerEditNodeLabel";
    public const string NavigateBack = "NavigateBack";
    public const string NavigateForward = "NavigateForward";
    public const string NavigateUp = "NavigateUp";
    /// <summary>
    /// This value uses "Db" in mixed case, unlike the "SynchronizeWithDB" value of
    /// ProjectSynchronize.
    /// </summary>
    public const string SynchronizeWithDbExplorer = "SynchronizeWithDbExplorer";
    public const string SummaryViewData = "SummaryViewData";
    public const string SummaryViewDdl = "SummaryViewDdl";
    public const string SummaryViewProperties = "SummaryViewProperties";
    public const string UnitTests = "UnitTests";
    public const string InstallTestingFramework = "InstallTestingFramework";
    public const string UninstallTestingFramework = "UninstallTestingFramework";
    public const string InstallSampleDatabase = "InstallSampleDatabase";
    public const string ManageTests = "ManageTests";
    /// <summary>
    /// Test ids come in single and class-level forms, where the class form adds the word Class to
    /// the value; for example, DeleteTest gives "DeleteTest" and DeleteTestClass gives
    /// "DeleteTestClass".
    /// </summary>
    public const string RunTest = "RunTest";
    public const string RunTestClass = "RunTestClass";
    public const string RunAllTests = "RunAllTests";
    public const string AddTest = "AddTest";
    public const string AddTestClass = "AddTestClass";
    public const string DeleteTest = "DeleteTest";
    public const string DeleteTestClass = "DeleteTestClass";
  }
}

/*
 * Names the keys under which the shell's options are identified, as string constants sorted by
 * #region into application-wide, main form, editor, comparer, diagram, data-edit, import/export
 * and per-database-engine sections. Most keys are declared twice: a private constant holds the
 * literal and a public constant re-exports it, so only the public name is seen outside the class.
 * The class has no methods, fields with state or lookup logic. Only the literal text of a public
 * constant reaches callers, so that text, not the member name, identifies an option. Where the two
 * differ, as in several groups below, the text is what counts.
 */
using System.Windows.Forms;
using System.Diagnostics;
using Devart.Shell;

namespace Devart.Shell
{
  /// <summary>
  /// Static and, lacking an access modifier, internal to its assembly. It cannot be instantiated
  /// and holds only compile-time constants. Nothing in it checks that two keys are different
  /// strings, so keeping every new literal distinct from the existing ones is left to whoever adds
  /// it.
  /// </summary>
  static class Options
  {
    #region common options

    /// <summary>
    /// MruItemsCountValue holds the literal and MruItemsCount re-exports it, so both evaluate to
    /// "MruItemsCount". Renaming either member leaves the key text unchanged. Editing the literal
    /// changes the key for every user of the public constant at once.
    /// </summary>
    private const string MruItemsCountValue = "MruItemsCount";
    /// <summary>
    /// A public const is substituted into each use site at compile time, so callers carry the text
    /// itself rather than a reference to this field. After a literal is changed, anything compiled
    /// against the old value keeps the old text until it is rebuilt.
    /// </summary>
    public const string MruItemsCount = MruItemsCountValue;
    private const string ShowSplashValue = "ShowSplash";
    public const string ShowSplash = ShowSplashValue;
    private const string CheckUpdatesOnStartupValue = "CheckUpdatesOnStartup";
    public const string CheckUpdatesOnStartup = CheckUpdatesOnStartupValue;
    private const string LastCheckUpdatesValue = "LastCheckUpdates";
    public const string LastCheckUpdates = LastCheckUpdatesValue;
    /// <summary>
    /// The private half of this pair ends in OptionName instead of Value. Only the public name is
    /// visible outside the class, so the private member's suffix has no effect on any caller.
    /// </summary>
    private const string ProductUserLoginOptionName = "ProductUserLogin";
    public const string ProductUserLogin = ProductUserLoginOptionName;
    /// <summary>
    /// This holds only the name "ProductUserPassword" and carries no credential itself. What is
    /// kept under that name is decided by the code that uses the key.
    /// </summary>
    private const string ProductUserPasswordOptionName = "ProductUserPassword";
    public const string ProductUserPassword = ProductUserPasswordOptionName;
    private const string ProductSaveLoginInfoOptionName = "ProductSaveLoginInfo";
    public const string ProductSaveLoginInfo = ProductSaveLoginInfoOptionName;
    private const string ProductSaveInstallationValue = "ProductSaveInstallation";
    public const string ProductSaveInstallation = ProductSaveInstallationValue;
    private const string ProductJustDownloadValue = "ProductJustDownload";
    public const string ProductJustDownload = ProductJustDownloadValue;
    private const string ProductUpdatePathValue = "ProductUpdatePath";
    public const string ProductUpdatePath = ProductUpdatePathValue;
    private const string DownloadedProductVersionValue = "DownloadedProductVersion";
    public const string DownloadedProductVersion = DownloadedProductVersionValue;
    private const string IsRegisteredProductValue = "IsRegisteredProduct";
    public const string IsRegisteredProduct = IsRegisteredProductValue;
    private const string ProductUpdateFolderValue = "ProductUpdateFolder";
    public const string ProductUpdateFolder = ProductUpdateFolderValue;
    private const string CanAutoUpdateValue = "CanAutoUpdate";
    public const string CanAutoUpdate = CanAutoUpdateValue;
    private const string ShowStatusBarValue = "ShowStatusBar";
    public const string ShowStatusBar = ShowStatusBarValue;
    /// <summary>
    /// Its value is the key text "ActiveShortcutScheme". The display strings in the last region of
    /// this class are separate constants and are not derived from it.
    /// </summary>
    private const string ActiveShortcutSchemeValue = "ActiveShortcutScheme";
    public const string ActiveShortcutScheme = ActiveShortcutSchemeValue;
    private const string ShowEventTimeValue = "ShowEventTime";
    public const string ShowEventTime = ShowEventTimeValue;
    private const string WindowMenuItemsCountValue = "WindowMenuItemsCount";
    public const string WindowMenuItemsCount = WindowMenuItemsCountValue;
    private const string UseEncodingFileDialogValue = "UseEncodingFileDialog";
    public const string UseEncodingFileDialog = UseEncodingFileDialogValue;
    private const string DefaultHelpTypeValue = "DefaultHelpType";
    public const string DefaultHelpType = DefaultHelpTypeValue;
    private const string VisualStyleValue = "VisualStyle";
    public const string VisualStyle = VisualStyleValue;
    private const string EnableMainFormSkinValue = "EnableMainFormSkin";
    public const string EnableMainFormSkin = EnableMainFormSkinValue;
    private const string UseVs12ImagesValue = "UseVs12Images";
    public const string UseVs12Images = UseVs12ImagesValue;

    /// <summary>
    /// Blank lines and #region blocks group the keys for readers only. They add no prefix or scope
    /// to the strings, so "TraceLevel" is the whole key, not one qualified by the section it sits
    /// in.
    /// </summary>
    private const string TraceLevelValue = "TraceLevel";
    public const string TraceLevel = TraceLevelValue;
    private const string DeleteAppLogFileValue = "DeleteAppLogFile";
    public const string DeleteAppLogFile = DeleteAppLogFileValue;
    private const string HandleThirdPartyExceptionsValue = "HandleThirdPartyExceptions";
    public const string HandleThirdPartyExceptions = HandleThirdPartyExceptionsValue;
    private const string RestoreOpenDocumentsValue = "RestoreOpenDocuments";
    public const string RestoreOpenDocuments = RestoreOpenDocumentsValue;
    private const string AutoSaveIntervalValue = "AutoSaveInterval";
    public const string AutoSaveInterval = AutoSaveIntervalValue;
    private const string ActivateLastActiveWindowValue = "ActivateLastActiveWindow";
    public const string ActivateLastActiveWindow = ActivateLastActiveWindowValue;
    private const string RestorableFileTypesValue = "RestorableFileTypes";
    public const string RestorableFileTypes = RestorableFileTypesValue;

    /// <summary>
    /// The SMTP keys keep the Smtp prefix in both member name and literal, except FromAddress,
    /// whose key text is just "FromAddress".
    /// </summary>
    private const string FromAddressValue = "FromAddress";
    public const string FromAddress = FromAddressValue;
    private const string SmtpServerValue = "SmtpServer";
    public const string SmtpServer = SmtpServerValue;
    private const string SmtpPortValue = "SmtpPort";
    public const string SmtpPort = SmtpPortValue;
    private const string SmtpTimeoutValue = "SmtpTimeout";
    public const string SmtpTimeout = SmtpTimeoutValue;
    private const string SmtpRequireAuthenticationValue = "SmtpRequireAuthentication";
    public const string SmtpRequireAuthentication = SmtpRequireAuthenticationValue;
    private const string SmtpAuthenticationNameValue = "SmtpAuthenticationName";
    public const string SmtpAuthenticationName = SmtpAuthenticationNameValue;
    /// <summary>
    /// As with the product login pair above, this constant is the name "SmtpAuthenticationPassword"
    /// and holds no credential itself.
    /// </summary>
    private const string SmtpAuthenticationPasswordValue = "SmtpAuthenticationPassword";
    public const string SmtpAuthenticationPassword = SmtpAuthenticationPasswordValue;
    private const string SmtpEnableSslValue = "SmtpEnableSsl";
    public const string SmtpEnableSsl = SmtpEnableSslValue;
    #endregion

    #region MainForm

    /// <summary>
    /// StartupActionValue and StartupAction hold the same literal, so the two compare equal as
    /// strings.
    /// </summary>
    private const string StartupActionValue = "StartupAction";
    /// <summary>
    /// Unlike its neighbours, this public constant is bound to its own copy of the literal rather
    /// than to StartupActionValue. A change to one of the two texts would not carry over to the
    /// other, so both have to be edited together for them to stay equal.
    /// </summary>
    public const string StartupAction = "StartupAction";
    private const string ShowProductTourOnStartValue = "ShowProductTourOnStart";
    public const string ShowProductTourOnStart = ShowProductTourOnStartValue;
    #endregion

    #region DatabaseExplorer
    #region General page
    /// <summary>
    /// The nesting of DatabaseExplorer and General page regions does not reach the key.
    /// "AppendDdlToActiveDocument" is that exact text whichever region it is declared in.
    /// </summary>
    private const string AppendDdlToActiveDocumentValue = "AppendDdlToActiveDocument";
    public const string AppendDdlToActiveDocument = AppendDdlToActiveDocumentValue;
    private const string ShowDdlOptionsValue = "ShowDdlOptions";
    public const string ShowDdlOptions = ShowDdlOptionsValue;
    private const string ShowColumnDetailsValue = "ShowColumnDetails";
    public const string ShowColumnDetails = ShowColumnDetailsValue;
    private const string TableViewDefaultActionValue = "TableViewDefaultAction";
    public const string TableViewDefaultAction = TableViewDefaultActionValue;
    private const string ProcedureFunctionDefaultActionValue = "ProcedureFunctionDefaultAction";
    public const string ProcedureFunctionDefaultAction = ProcedureFunctionDefaultActionValue;
    #endregion
    #endregion

    #region Document editor options
    #region General page
    /// <summary>
    /// The document editor region opens above and stays open across the Profiler, query execution,
    /// project-document and script-generation sections. It closes only before the schema comparer
    /// keys. The nesting affects folding in the editor, not the key strings.
    /// </summary>
    private const string ActiveConnectionValue = "ActiveConnection";
    public const string ActiveConnection = ActiveConnectionValue;
    private const string WriteToSqlLogValue = "WriteToSqlLog";
    public const string WriteToSqlLog = WriteToSqlLogValue;
    private const string IdentifierColorValue = "IdentifierColor";
    public const string IdentifierColor = IdentifierColorValue;
    private const string KeywordColorValue = "KeywordColor";
    public const string KeywordColor = KeywordColorValue;
    private const string PinDocumentByDefaultValue = "PinDocumentByDefault";
    public const string PinDocumentByDefault = PinDocumentByDefaultValue;
    private const string PinDocumentDbSourceObjectValue = "PinDocumentDbSourceObject";
    public const string PinDocumentDbSourceObject = PinDocumentDbSourceObjectValue;
    private const string StopOnErrorValue = "StopOnError";
    public const string StopOnError = StopOnErrorValue;
    /// <summary>
    /// ShowDataView and ShowTableDataView are two separate keys, not one key and a variant of it.
    /// Each names its own entry.
    /// </summary>
    private const string ShowDataViewValue = "ShowDataView";
    public const string ShowDataView = ShowDataViewValue;
    private const string ShowTableDataViewValue = "ShowTableDataView";
    public const string ShowTableDataView = ShowTableDataViewValue;
    private const string RedirectToDataWindowValue = "RedirectToDataWindow";
    public const string RedirectToDataWindow = RedirectToDataWindowValue;
    private const string ActivateDataEditorValue = "ActivateDataEditor";
    public const string ActivateDataEditor = ActivateDataEditorValue;
    /// <summary>
    /// SplittedDocumentViewLayout and SplittedDbObjectDocumentViewLayout differ only by the
    /// DbObject infix. They are distinct strings and so name two independent entries.
    /// </summary>
    private const string SplittedDocumentViewLayoutValue = "SplittedDocumentViewLayout";
    public const string SplittedDocumentViewLayout = SplittedDocumentViewLayoutValue;
    private const string SplittedDbObjectDocumentViewLayoutValue = "SplittedDbObjectDocumentViewLayout";
    public const string SplittedDbObjectDocumentViewLayout = SplittedDbObjectDocumentViewLayoutValue;
    private const string ShowOutputParamsValue = "ShowOutputParams";
    public const string ShowOutputParams = ShowOutputParamsValue;
    private const string DbSelectorEnabledValue = "DbSelectorEnabled";
    public const string DbSelectorEnabled = DbSelectorEnabledValue;
    
    #endregion

    #region Profiler
    /// <summary>
    /// Member names and literals agree letter for letter in this group. OpenedFromDocumentEditor
    /// and MaxProfilerHistorySize are the two whose text does not begin with Profiler.
    /// </summary>
    private const string OpenedFromDocumentEditorValue = "OpenedFromDocumentEditor";
    public const string OpenedFromDocumentEditor = OpenedFromDocumentEditorValue;
    private const string MaxProfilerHistorySizeValue = "MaxProfilerHistorySize";
    public const string MaxProfilerHistorySize = MaxProfilerHistorySizeValue;
    private const string ProfilerDifferenceDeltaValue = "ProfilerDifferenceDelta";
    public const string ProfilerDifferenceDelta = ProfilerDifferenceDeltaValue;
    private const string ProfilerPrintSqlQueryValue = "ProfilerPrintSqlQuery";
    public const string ProfilerPrintSqlQuery = ProfilerPrintSqlQueryValue;
    private const string ProfilerFreeQueryPlanCacheValue = "ProfilerFreeQueryPlanCache";
    public const string ProfilerFreeQueryPlanCache = ProfilerFreeQueryPlanCacheValue;
    private const string ProfilerRemoveCleanBuffersValue = "ProfilerRemoveCleanBuffers";
    public const string ProfilerRemoveCleanBuffers = ProfilerRemoveCleanBuffersValue;
    private const string ProfilerShowHintValue = "ProfilerShowHint";
    public const string ProfilerShowHint = ProfilerShowHintValue;
    #endregion

    #region Query execution options
    /// <summary>
    /// The member names in this region carry a QueryExec prefix that the literals drop:
    /// QueryExecRowCount evaluates to "RowCount", and QueryExecNoCount to "NoCount". A text search
    /// for the member name will not match the literal, so search for both when tracing a key.
    /// </summary>
    private const string QueryExecRowCountValue = "RowCount";
    public const string QueryExecRowCount = QueryExecRowCountValue;
    private const string QueryExecTextSizeValue = "TextSize";
    public const string QueryExecTextSize = QueryExecTextSizeValue;
    private const string QueryExecNoCountValue = "NoCount";
    public const string QueryExecNoCount = QueryExecNoCountValue;
    /// <summary>
    /// "NoExec" here and "IncludeSetNoExec" in the project-document section are different strings.
    /// One does not stand in for the other.
    /// </summary>
    private const string QueryExecNoExecValue = "NoExec";
    public const string QueryExecNoExec = QueryExecNoExecValue;
    private const string QueryExecParseOnlyValue = "ParseOnly";
    public const string QueryExecParseOnly = QueryExecParseOnlyValue;
    private const string QueryExecConcatNullYieldsNullValue = "ConcatNullYieldsNull";
    public const string QueryExecConcatNullYieldsNull = QueryExecConcatNullYieldsNullValue;
    private const string QueryExecArithAbortValue = "ArithAbort";
    public const string QueryExecArithAbort = QueryExecArithAbortValue;
    private const string QueryExecShowPlanTextValue = "ShowPlanText";
    public const string QueryExecShowPlanText = QueryExecShowPlanTextValue;
    private const string QueryExecStatisticsTimeValue = "StatisticsTime";
    public const string QueryExecStatisticsTime = QueryExecStatisticsTimeValue;
    private const string QueryExecStatisticsIoValue = "StatisticsIo";
    public const string QueryExecStatisticsIo = QueryExecStatisticsIoValue;
    private const string QueryExecTransactionIsolatonLevelValue = "TransactionIsolatonLevel";
    public const string QueryExecTransactionIsolatonLevel = QueryExecTransactionIsolatonLevelValue;
    private const string QueryExecDeadlockPriorityValue = "DeadlockPriority";
    public const string QueryExecDeadlockPriority = QueryExecDeadlockPriorityValue;
    private const string QueryExecLockTimeoutValue = "LockTimeout";
    public const string QueryExecLockTimeout = QueryExecLockTimeoutValue;
    private const string QueryExecQueryGovernorCostLimitValue = "QueryGovernorCostLimit";
    public const string QueryExecQueryGovernorCostLimit = QueryExecQueryGovernorCostLimitValue;
    private const string QueryExecQuotedIdentifierValue = "QuotedIdentifier";
    public const string QueryExecQuotedIdentifier = QueryExecQuotedIdentifierValue;
    private const string QueryExecAnsiNullDfltOnValue = "AnsiNullDfltOn";
    public const string QueryExecAnsiNullDfltOn = QueryExecAnsiNullDfltOnValue;
    private const string QueryExecImplicitTransactionsValue = "ImplicitTransactions";
    public const string QueryExecImplicitTransactions = QueryExecImplicitTransactionsValue;
    private const string QueryExecCursorCloseOnCommitValue = "CursorCloseOnCommit";
    public const string QueryExecCursorCloseOnCommit = QueryExecCursorCloseOnCommitValue;
    private const string QueryExecAnsiPaddingValue = "AnsiPadding";
    public const string QueryExecAnsiPadding = QueryExecAnsiPaddingValue;
    private const string QueryExecAnsiWarningsValue = "AnsiWarnings";
    public const string QueryExecAnsiWarnings = QueryExecAnsiWarningsValue;
    private const string QueryExecAnsiNullsValue = "AnsiNulls";
    public const string QueryExecAnsiNulls = QueryExecAnsiNullsValue;
    
    #endregion
    #region Options for Project Document
    /// <summary>
    /// AskCreateForeignKeyIndex and CanCreateForeignKeyIndex are two independent keys that differ
    /// only in their first word.
    /// </summary>
    private const string AskCreateForeignKeyIndexValue = "AskCreateForeignKeyIndex";
    public const string AskCreateForeignKeyIndex = AskCreateForeignKeyIndexValue;
    private const string CanCreateForeignKeyIndexValue = "CanCreateForeignKeyIndex";
    public const string CanCreateForeignKeyIndex = CanCreateForeignKeyIndexValue;
    private const string UseColumnOldNameValue = "UseColumnOldName";
    public const string UseColumnOldName = UseColumnOldNameValue;
    private const string UseTransactionsValue = "UseTransactions";
    public const string UseTransactions = UseTransactionsValue;
    private const string UseCreateOrReplaceValue = "UseCreateOrReplace";
    public const string UseCreateOrReplace = UseCreateOrReplaceValue;
    private const string DisableConstraintsValue = "DisableConstraints";
    public const string DisableConstraints = DisableConstraintsValue;
    private const string IgnoreColumnDefaultValuesValue = "IgnoreColumnDefaultValues";
    public const string IgnoreColumnDefaultValues = IgnoreColumnDefaultValuesValue;
    private const string FormatDdlTextValue = "FormatDdlText";
    public const string FormatDdlText = FormatDdlTextValue;
    /// <summary>
    /// Three keys end in UseDatabase: "ScriptUseDatabase" here, "IncludeUseDatabase" and
    /// "RestoreUseDatabase" further down. Each is a separate string, so an entry under one is not
    /// found under another.
    /// </summary>
    private const string ScriptUseDatabaseValue = "ScriptUseDatabase";
    public const string ScriptUseDatabase = ScriptUseDatabaseValue;
    private const string ScriptCreateDatabaseValue = "ScriptCreateDatabase";
    public const string ScriptCreateDatabase = ScriptCreateDatabaseValue;
    private const string GenerateCommentsValue = "GenerateComments";
    public const string GenerateComments = GenerateCommentsValue;
    #endregion
    #region Options for Oracle Project Document
    /// <summary>
    /// The regions from here to the script-generation block are headed by database engine, yet
    /// their keys carry no engine name. "IncludeDrop" under this heading is just "IncludeDrop", the
    /// same text any other code using that literal would produce.
    /// </summary>
    private const string IncludeCascadeConstraintsValue = "IncludeCascadeConstraints";
    public const string IncludeCascadeConstraints = IncludeCascadeConstraintsValue;
    /// <summary>
    /// GenerateComments above, IncludeComments here and IgnoreComments in the comparer block are
    /// three distinct keys.
    /// </summary>
    private const string IncludeCommentsValue = "IncludeComments";
    public const string IncludeComments = IncludeCommentsValue;
    private const string IncludeConstraintsValue = "IncludeConstraints";
    public const string IncludeConstraints = IncludeConstraintsValue;
    private const string IncludeDropValue = "IncludeDrop";
    public const string IncludeDrop = IncludeDropValue;
    private const string IncludeEncryptedPasswordValue = "IncludeEncryptedPassword";
    public const string IncludeEncryptedPassword = IncludeEncryptedPasswordValue;
    private const string IncludeGrantsValue = "IncludeGrants";
    public const string IncludeGrants = IncludeGrantsValue;
    private const string IncludeIndexesValue = "IncludeIndexes";
    public const string IncludeIndexes = IncludeIndexesValue;
    private const string IncludeObjectGrantsValue = "IncludeObjectGrants";
    public const string IncludeObjectGrants = IncludeObjectGrantsValue;
    private const string IncludePurgeValue = "IncludePurge";
    public const string IncludePurge = IncludePurgeValue;
    private const string IncludeTriggersValue = "IncludeTriggers";
    public const string IncludeTriggers = IncludeTriggersValue;
    /// <summary>
    /// IgnoreDMLTriggers here and ScriptDMLTriggers in the SQL Server block are separate keys with
    /// separate text.
    /// </summary>
    private const string IgnoreDMLTriggersValue = "IgnoreDMLTriggers";
    public const string IgnoreDMLTriggers = IgnoreDMLTriggersValue;
    private const string IncludeCreateReferenceKeysValue = "IncludeCreateReferenceKeys";
    public const string IncludeCreateReferenceKeys = IncludeCreateReferenceKeysValue;
    private const string IncludeUseDatabaseValue = "IncludeUseDatabase";
    public const string IncludeUseDatabase = IncludeUseDatabaseValue;
    private const string IncludeSetNoExecValue = "IncludeSetNoExec";
    public const string IncludeSetNoExec = IncludeSetNoExecValue;
    private const string IncludeAllSupportedObjectsValue = "IncludeAllSupportedObjects";
    public const string IncludeAllSupportedObjects = IncludeAllSupportedObjectsValue;
    private const string IncludeSupplementalLogsValue = "IncludeSupplementalLogs";
    public const string IncludeSupplementalLogs = IncludeSupplementalLogsValue;
    private const string IncludeFlashbackArchivesValue = "IncludeFlashbackArchives";
    public const string IncludeFlashbackArchives = IncludeFlashbackArchivesValue;
    #endregion
    #region Options for MySql Data Pump Project Document
    private const string RestoreUseDatabaseValue = "RestoreUseDatabase";
    public const string RestoreUseDatabase = RestoreUseDatabaseValue;
    #endregion
    #region Options for PostgreSQL Project Document
    /// <summary>
    /// UseSchemaNamePrefix and UseSubSchemaNamePrefix are distinct strings. The Schema/SubSchema
    /// pairing recurs in TargetSchemaName and TargetSubSchemaName below, and those are separate
    /// keys as well.
    /// </summary>
    private const string UseSchemaNamePrefixValue = "UseSchemaNamePrefix";
    public const string UseSchemaNamePrefix = UseSchemaNamePrefixValue;
    private const string UseSubSchemaNamePrefixValue = "UseSubSchemaNamePrefix";
    public const string UseSubSchemaNamePrefix = UseSubSchemaNamePrefixValue;
    #endregion
    #region Options for InterBase Project Document
    /// <summary>
    /// TargetChangeTracking, IgnoreChangeTracking in the comparer block and ScriptChangeTracking in
    /// the SQL Server block are three different keys.
    /// </summary>
    private const string TargetChangeTrackingValue = "TargetChangeTracking";
    public const string TargetChangeTracking = TargetChangeTrackingValue;
    private const string TargetSchemaNameValue = "TargetSchemaName";
    public const string TargetSchemaName = TargetSchemaNameValue;
    private const string TargetSubSchemaNameValue = "TargetSubSchemaName";
    public const string TargetSubSchemaName = TargetSubSchemaNameValue;
    private const string IsTargetValue = "IsTarget";
    public const string IsTarget = IsTargetValue;
    /// <summary>
    /// SortColumnsAndConstraints is unrelated in text to ComparerSortColumnsDefault in the comparer
    /// block. They are two entries, not one.
    /// </summary>
    private const string SortColumnsAndConstraintsValue = "SortColumnsAndConstraints";
    public const string SortColumnsAndConstraints = SortColumnsAndConstraintsValue;
    private const string CompareTextByWordsValue = "CompareTextByWords";
    public const string CompareTextByWords = CompareTextByWordsValue;
    #endregion
    #region Options for MySql Project Document
    private const string IncludeConnectCommandValue = "IncludeConnectCommand";
    public const string IncludeConnectCommand = IncludeConnectCommandValue;
    private const string IncludeUserInfoValue = "IncludeUserInfo";
    public const string IncludeUserInfo = IncludeUserInfoValue;
    #endregion
    #region Options for Firebird Data Pump Project Document
    /// <summary>
    /// "InsertCommit" is the leading part of "InsertCommitAfter", but the two are different strings
    /// and name different options.
    /// </summary>
    private const string InsertCommitValue = "InsertCommit";
    public const string InsertCommit = InsertCommitValue;
    private const string InsertCommitAfterValue = "InsertCommitAfter";
    public const string InsertCommitAfter = InsertCommitAfterValue;
    private const string IncludeColumnNamesValue = "IncludeColumnNames";
    public const string IncludeColumnNames = IncludeColumnNamesValue;
    #endregion
    #region ScriptGeneratedPages
    /// <summary>
    /// This is the last block inside the document editor region. The pair of #endregion directives
    /// after it closes both this block and the outer region.
    /// </summary>
    private const string IncludePartitionClauseValue = "IncludePartitionClause";
    public const string IncludePartitionClause = IncludePartitionClauseValue;
    private const string ListIndividualHashPartitionsValue = "ListIndividualHashPartitions";
    public const string ListIndividualHashPartitions = ListIndividualHashPartitionsValue;
    /// <summary>
    /// SetDelimiter and UseDelimiter are two separate keys, though both end in Delimiter.
    /// </summary>
    private const string SetDelimiterValue = "SetDelimiter";
    public const string SetDelimiter = SetDelimiterValue;
    private const string UseDelimiterValue = "UseDelimiter";
    public const string UseDelimiter = UseDelimiterValue;
    private const string SplitAlterTableValue = "SplitAlterTable";
    public const string SplitAlterTable = SplitAlterTableValue;
    private const string IncludeColumnsOnlyValue = "IncludeColumnsOnly";
    public const string IncludeColumnsOnly = IncludeColumnsOnlyValue;
    #endregion
    #endregion

    #region Schema comparer options
    /// <summary>
    /// The first four comparer keys keep the Comparer prefix in their text, for example
    /// "ComparerEngineType".
    /// </summary>
    private const string ComparerSortColumnsDefaultValue = "ComparerSortColumnsDefault";
    public const string ComparerSortColumnsDefault = ComparerSortColumnsDefaultValue;
    private const string ComparerEngineTypeValue = "ComparerEngineType";
    public const string ComparerEngineType = ComparerEngineTypeValue;
    private const string ComparerPathValue = "ComparerPath";
    public const string ComparerPath = ComparerPathValue;
    private const string ComparerArgsValue = "ComparerArgs";
    public const string ComparerArgs = ComparerArgsValue;
    /// <summary>
    /// Here the prefix is dropped: ComparerCheckInconsistency evaluates to "CheckInconsistency".
    /// The Ignore keys that follow have member names equal to their text again.
    /// </summary>
    private const string ComparerCheckInconsistencyValue = "CheckInconsistency";
    public const string ComparerCheckInconsistency = ComparerCheckInconsistencyValue;
    private const string IgnoreForeignKeysValue = "IgnoreForeignKeys";
    public const string IgnoreForeignKeys = IgnoreForeignKeysValue;
    private const string IgnoreNotNullConstraintsValue = "IgnoreNotNullConstraints";
    public const string IgnoreNotNullConstraints = IgnoreNotNullConstraintsValue;
    private const string IgnoreConstraintClauseValidateNovalidateValue = "IgnoreConstraintClauseValidateNovalidate";
    public const string IgnoreConstraintClauseValidateNovalidate = IgnoreConstraintClauseValidateNovalidateValue;
    private const string IgnoreConstraintClauseEnableDisableValue = "IgnoreConstraintClauseEnableDisable";
    public const string IgnoreConstraintClauseEnableDisable = IgnoreConstraintClauseEnableDisableValue;
    private const string IgnoreChangeTrackingValue = "IgnoreChangeTracking";
    public const string IgnoreChangeTracking = IgnoreChangeTrackingValue;
    private const string IgnorePermissionsValue = "IgnorePermissions";
    public const string IgnorePermissions = IgnorePermissionsValue;
    /// <summary>
    /// IgnoreCase, IgnoreEndOfLine, IgnoreComments and IgnoreWhiteSpace are short, prefix-free
    /// strings. A new key elsewhere in the class must not reuse any of them.
    /// </summary>
    private const string IgnoreCaseValue = "IgnoreCase";
    public const string IgnoreCase = IgnoreCaseValue;
    private const string IgnoreEndOfLineValue = "IgnoreEndOfLine";
    public const string IgnoreEndOfLine = IgnoreEndOfLineValue;
    private const string IgnoreCommentsValue = "IgnoreComments";
    public const string IgnoreComments = IgnoreCommentsValue;
    private const string IgnoreWhiteSpaceValue = "IgnoreWhiteSpace";
    public const string IgnoreWhiteSpace = IgnoreWhiteSpaceValue;
    /// <summary>
    /// IgnoreConstraintsNames here and IgnoreIndexesNames in the SQL Server block follow the same
    /// plural-plus-Names pattern but are distinct keys.
    /// </summary>
    private const string IgnoreConstraintsNamesValue = "IgnoreConstraintsNames";
    public const string IgnoreConstraintsNames = IgnoreConstraintsNamesValue;
    private const string ForceColumnOrderValue = "ForceColumnOrder";
    public const string ForceColumnOrder = ForceColumnOrderValue;
    private const string CountColumnsToDropUKValue = "CountColumnsToDropUK";
    public const string CountColumnsToDropUK = CountColumnsToDropUKValue;
    private const string OmitIgnoreOptionsValue = "OmitIgnoreOptions";
    public const string OmitIgnoreOptions = OmitIgnoreOptionsValue;
    private const string PureScriptValue = "PureScript";
    public const string PureScript = PureScriptValue;
    private const string IsPartOfScriptValue = "IsPartOfScript";
    public const string IsPartOfScript = IsPartOfScriptValue;
    private const string QuoteObjectNamesValue = "QuoteObjectNames";
    public const string QuoteObjectNames = QuoteObjectNamesValue;
    private const string SortObjectsValue = "SortObjects";
    public const string SortObjects = SortObjectsValue;
    private const string IgnoreLoggingNologgingClauseValue = "IgnoreLoggingNologgingClause";
    public const string IgnoreLoggingNologgingClause = IgnoreLoggingNologgingClauseValue;
    private const string UseSqlExtensionCommandsValue = "UseSqlExtensionCommands";
    public const string UseSqlExtensionCommands = UseSqlExtensionCommandsValue;
    /// <summary>
    /// UseCustomCacheFolder and CacheFolder are two separate entries. Nothing in this class ties
    /// one to the other.
    /// </summary>
    private const string UseCustomCacheFolderValue = "UseCustomCacheFolder";
    public const string UseCustomCacheFolder = UseCustomCacheFolderValue;
    private const string CacheFolderValue = "CacheFolder";
    public const string CacheFolder = CacheFolderValue;
    #endregion

    #region Data comparer options
    private const string IsIgnoreTimeValue = "IsIgnoreTime";
    public const string IsIgnoreTime = IsIgnoreTimeValue;
    #endregion

    #region Data Pump Options
    private const string BulkInsertValue = "BulkInsert";
    public const string BulkInsert = BulkInsertValue;
    #endregion

    #region Diagram editor options

    /// <summary>
    /// The diagram members carry a Diagram prefix that most literals drop: DiagramEnableShadows
    /// evaluates to "EnableShadows", and DiagramGridSize to "GridSize".
    /// </summary>
    private const string DiagramEnableShadowsValue = "EnableShadows";
    public const string DiagramEnableShadows = DiagramEnableShadowsValue;
    private const string DiagramEnableGridValue = "EnableGrid";
    public const string DiagramEnableGrid = DiagramEnableGridValue;
    private const string DiagramEnableGridSnapValue = "EnableGridSnap";
    public const string DiagramEnableGridSnap = DiagramEnableGridSnapValue;
    private const string DiagramGridSizeValue = "GridSize";
    public const string DiagramGridSize = DiagramGridSizeValue;
    /// <summary>
    /// "BackgroundColor" is a generic, prefix-free key. Like the other diagram keys, it is
    /// identified only by this text.
    /// </summary>
    private const string DiagramBackgroundColorValue = "BackgroundColor";
    public const string DiagramBackgroundColor = DiagramBackgroundColorValue;
    private const string DiagramEnableBackgroundValue = "EnableBackground";
    public const string DiagramEnableBackground = DiagramEnableBackgroundValue;
    private const string DiagramSkinTypeValue = "SkinType";
    public const string DiagramSkinType = DiagramSkinTypeValue;
    /// <summary>
    /// This is the diagram key whose text keeps the prefix: "DiagramDescribe".
    /// </summary>
    private const string DiagramDescribeValue = "DiagramDescribe";
    public const string DiagramDescribe = DiagramDescribeValue;
    #endregion

    #region Data Edit Options
    /// <summary>
    /// "PaginalMode" is the leading part of "PaginalModeUsed", yet the two are different strings
    /// and so separate keys.
    /// </summary>
    private const string PaginalModeValue = "PaginalMode";
    public const string PaginalMode = PaginalModeValue;
    private const string PageLengthValue = "PageLength";
    public const string PageLength = PageLengthValue;
    private const string PaginalModeUsedValue = "PaginalModeUsed";
    public const string PaginalModeUsed = PaginalModeUsedValue;
    /// <summary>
    /// PageLength and PageOffset are independent keys. No relation between their values is enforced
    /// here.
    /// </summary>
    private const string PageOffsetValue = "PageOffset";
    public const string PageOffset = PageOffsetValue;
    private const string InitialEditorModeValue = "InitialEditorMode";
    public const string InitialEditorMode = InitialEditorModeValue;
    private const string ShowNumbersInIndicatorValue = "ShowNumbersInIndicator";
    public const string ShowNumbersInIndicator = ShowNumbersInIndicatorValue;
    #endregion

    #region Table Describer Options
    private const string IgnoreObjectTypeFilterValue = "IgnoreObjectTypeFilter";
    public const string IgnoreObjectTypeFilter = IgnoreObjectTypeFilterValue;
    #endregion

    #region Extentioin Describer Options
    private const string UseExtendedDescribeValue = "UseExtendedDescribe";
    public const string UseExtendedDescribe = UseExtendedDescribeValue;
    /// <summary>
    /// DescribeDatabaseProperties here and CompareDatabaseProperties in the SQL Server block are
    /// two distinct keys.
    /// </summary>
    private const string DescribeDatabasePropertiesValue = "DescribeDatabaseProperties";
    public const string DescribeDatabaseProperties = DescribeDatabasePropertiesValue;
    private const string UseHexForBinaryValue = "UseHexForBinary";
    public const string UseHexForBinary = UseHexForBinaryValue;
    private const string WrapStringsWithQuatesValue = "WrapStringsWithQuates";
    public const string WrapStringsWithQuates = WrapStringsWithQuatesValue;
    #endregion

    #region Import\Export Options
    #region Wizard Controls Options

    /// <summary>
    /// "WriteLog" in the wizard group and "WriteToSqlLog" in the editor group are different strings
    /// and name different entries.
    /// </summary>
    private const string WriteLogValue = "WriteLog";
    public const string WriteLog = WriteLogValue;
    private const string LogFileNameValue = "LogFileName";
    public const string LogFileName = LogFileNameValue;
    private const string SchemaMappingValue = "SchemaMapping";
    public const string SchemaMapping = SchemaMappingValue;
    #endregion
    #endregion

    #region Oracle options
    private const string ErrorHandlingModeValue = "ErrorHandlingMode";
    public const string ErrorHandlingMode = ErrorHandlingModeValue;
    private const string NullTextValue = "NullText";
    public const string NullText = NullTextValue;
    /// <summary>
    /// The #endregion that closes this group carries its own label. The compiler ignores any text
    /// after #endregion, so the label need not match the opening #region name.
    /// </summary>
    private const string CurrentProviderValue = "CurrentProvider";
    public const string CurrentProvider = CurrentProviderValue;
    #endregion Oracle Options

    #region MySQL options
    /// <summary>
    /// ExecuteAsSingleTransaction and UseTransactions in the project-document section are separate
    /// keys.
    /// </summary>
    private const string ExecuteAsSingleTransactionValue = "ExecuteAsSingleTransaction";
    public const string ExecuteAsSingleTransaction = ExecuteAsSingleTransactionValue;
    #endregion

    #region SQL server options
    /// <summary>
    /// Blank lines split the SQL Server block into subgroups. As elsewhere, the spacing has no
    /// effect on the keys.
    /// </summary>
    private const string AlterAssemblyDropCreateValue = "AlterAssemblyDropCreate";
    public const string AlterAssemblyDropCreate = AlterAssemblyDropCreateValue;

    private const string CommentDdlForKeysCertificatesValue = "CommentDdlForKeysCertificates";
    public const string CommentDdlForKeysCertificates = CommentDdlForKeysCertificatesValue;
    /// <summary>
    /// CompareCertificatesKeys here and CommentDdlForKeysCertificates above name the
    /// certificates-and-keys pair in opposite orders. They are two unrelated strings.
    /// </summary>
    private const string CompareCertificatesKeysValue = "CompareCertificatesKeys";
    public const string CompareCertificatesKeys = CompareCertificatesKeysValue;
    private const string DecryptEncryptedObjectsValue = "DecryptEncryptedObjects";
    public const string DecryptEncryptedObjects = DecryptEncryptedObjectsValue;
    private const string VerifyTableDataValue = "VerifyTableData";
    public const string VerifyTableData = VerifyTableDataValue;
    /// <summary>
    /// IgnoreFullTextSearch and IgnoreFullTextCatalogPath are separate keys. The first is not a
    /// shorter form of the second.
    /// </summary>
    private const string IgnoreFullTextSearchValue = "IgnoreFullTextSearch";
    public const string IgnoreFullTextSearch = IgnoreFullTextSearchValue;
    private const string IgnoreFullTextCatalogPathValue = "IgnoreFullTextCatalogPath";
    public const string IgnoreFullTextCatalogPath = IgnoreFullTextCatalogPathValue;
    private const string PopulateFullTextIndexesValue = "PopulateFullTextIndexes";
    public const string PopulateFullTextIndexes = PopulateFullTextIndexesValue;

    private const string CompareDatabasePropertiesValue = "CompareDatabaseProperties";
    public const string CompareDatabaseProperties = CompareDatabasePropertiesValue;
    private const string IgnoreCheckConstraintsValue = "IgnoreCheckConstraints";
    public const string IgnoreCheckConstraints = IgnoreCheckConstraintsValue;
    private const string IgnoreRulesValue = "IgnoreRules";
    public const string IgnoreRules = IgnoreRulesValue;
    private const string IgnoreCollationsValue = "IgnoreCollations";
    public const string IgnoreCollations = IgnoreCollationsValue;
    private const string IgnoreDefaultConstraintsValue = "IgnoreDefaultConstraints";
    public const string IgnoreDefaultConstraints = IgnoreDefaultConstraintsValue;
    private const string IgnoreEventNotificationOnQueuesValue = "IgnoreEventNotificationOnQueues";
    public const string IgnoreEventNotificationOnQueues = IgnoreEventNotificationOnQueuesValue;
    private const string IgnoreExtendedPropertiesValue = "IgnoreExtendedProperties";
    public const string IgnoreExtendedProperties = IgnoreExtendedPropertiesValue;
    private const string IgnoreFilegroupsPartitionSchemesValue = "IgnoreFilegroupsPartitionSchemes";
    public const string IgnoreFilegroupsPartitionSchemes = IgnoreFilegroupsPartitionSchemesValue;
    /// <summary>
    /// Three keys in this block begin with IgnoreIdentity: "IgnoreIdentity",
    /// "IgnoreIdentitySeedIncrementValues" and "IgnoreIdentityColumns". Each one is its own entry.
    /// </summary>
    private const string IgnoreIdentityValue = "IgnoreIdentity";
    public const string IgnoreIdentity = IgnoreIdentityValue;
    private const string IgnoreIdentitySeedIncrementValuesValue = "IgnoreIdentitySeedIncrementValues";
    public const string IgnoreIdentitySeedIncrementValues = IgnoreIdentitySeedIncrementValuesValue;
    /// <summary>
    /// IgnoreIndexes, IgnoreIndexColumnsSortOrder and IgnoreIndexesNames share a leading word but
    /// are distinct strings.
    /// </summary>
    private const string IgnoreIndexesValue = "IgnoreIndexes";
    public const string IgnoreIndexes = IgnoreIndexesValue;
    private const string IgnorePrimaryKeysValue = "IgnorePrimaryKeys";
    public const string IgnorePrimaryKeys = IgnorePrimaryKeysValue;
    private const string IgnoreSignaturesValue = "IgnoreSignatures";
    public const string IgnoreSignatures = IgnoreSignaturesValue;
    private const string IgnoreStatisticsValue = "IgnoreStatistics";
    public const string IgnoreStatistics = IgnoreStatisticsValue;
    private const string IgnoreUniqueKeysValue = "IgnoreUniqueKeys";
    public const string IgnoreUniqueKeys = IgnoreUniqueKeysValue;
    private const string IgnoreIndexColumnsSortOrderValue = "IgnoreIndexColumnsSortOrder";
    public const string IgnoreIndexColumnsSortOrder = IgnoreIndexColumnsSortOrderValue;
    /// <summary>
    /// The literal spells "Fillfactor" with a lower-case f, while the FillFactor key further down
    /// uses an upper-case F. The two are different strings.
    /// </summary>
    private const string IgnorePadIndexAndFillfactorValue = "IgnorePadIndexAndFillfactor";
    public const string IgnorePadIndexAndFillfactor = IgnorePadIndexAndFillfactorValue;
    private const string IgnoreStatisticsNorecomputeValue = "IgnoreStatisticsNorecompute";
    public const string IgnoreStatisticsNorecompute = IgnoreStatisticsNorecomputeValue;
    private const string IgnoreDataCompressionValue = "IgnoreDataCompression";
    public const string IgnoreDataCompression = IgnoreDataCompressionValue;

    private const string IgnoreWithOptionOrderValue = "IgnoreWithOptionOrder";
    public const string IgnoreWithOptionOrder = IgnoreWithOptionOrderValue;
    private const string IgnoreQuotedIdentifierAndANSINullsValue = "IgnoreQuotedIdentifierAndANSINulls";
    public const string IgnoreQuotedIdentifierAndANSINulls = IgnoreQuotedIdentifierAndANSINullsValue;
    private const string IgnoreLoginsValue = "IgnoreLogins";
    public const string IgnoreLogins = IgnoreLoginsValue;
    private const string IgnoreAuthorizationValue = "IgnoreAuthorization";
    public const string IgnoreAuthorization = IgnoreAuthorizationValue;
    private const string IgnoreTriggerFireOrderValue = "IgnoreTriggerFireOrder";
    public const string IgnoreTriggerFireOrder = IgnoreTriggerFireOrderValue;
    private const string IgnoreRowguidColumnsValue = "IgnoreRowguidColumns";
    public const string IgnoreRowguidColumns = IgnoreRowguidColumnsValue;
    private const string IgnoreIdentityColumnsValue = "IgnoreIdentityColumns";
    public const string IgnoreIdentityColumns = IgnoreIdentityColumnsValue;
    private const string IgnoreUserDefaultSchemaValue = "IgnoreUserDefaultSchema";
    public const string IgnoreUserDefaultSchema = IgnoreUserDefaultSchemaValue;
    private const string IgnoreNotForReplicationValue = "IgnoreNotForReplication";
    public const string IgnoreNotForReplication = IgnoreNotForReplicationValue;
    private const string ReseedIdentityColumnsValue = "ReseedIdentityColumns";
    public const string ReseedIdentityColumns = ReseedIdentityColumnsValue;
    private const string IgnoreIndexesNamesValue = "IgnoreIndexesNames";
    public const string IgnoreIndexesNames = IgnoreIndexesNamesValue;
    /// <summary>
    /// IgnoreNocheck and AddWithNocheck are separate keys. Neither is derived from the other.
    /// </summary>
    private const string IgnoreNocheckValue = "IgnoreNocheck";
    public const string IgnoreNocheck = IgnoreNocheckValue;
    private const string AddWithNocheckValue = "AddWithNocheck";
    public const string AddWithNocheck = AddWithNocheckValue;
    /// <summary>
    /// The member is abbreviated but its text is not: CheckObjExistence evaluates to
    /// "CheckObjectExistence". Search for the full text when tracing this key.
    /// </summary>
    private const string CheckObjExistenceValue = "CheckObjectExistence";
    public const string CheckObjExistence = CheckObjExistenceValue;
    private const string IgnoreKeywordReductionValue = "IgnoreKeywordReduction";
    public const string IgnoreKeywordReduction = IgnoreKeywordReductionValue;
    private const string IgnoreIndexPageAndRowLockValue = "IgnoreIndexPageAndRowLock";
    public const string IgnoreIndexPageAndRowLock = IgnoreIndexPageAndRowLockValue;
    private const string IgnoreAutoGeneratedNamesValue = "IgnoreAutoGeneratedNames";
    public const string IgnoreAutoGeneratedNames = IgnoreAutoGeneratedNamesValue;
    private const string UseExecValue = "UseExec";
    public const string UseExec = UseExecValue;
    private const string SynchronizeAsmViaFilesValue = "SynchronizeAsmViaFiles";
    public const string SynchronizeAsmViaFiles = SynchronizeAsmViaFilesValue;
    private const string AssembliesStoragePathValue = "AssembliesStoragePath";
    public const string AssembliesStoragePath = AssembliesStoragePathValue;
    private const string UseSchemaTransferValue = "UseSchemaTransfer";
    public const string UseSchemaTransfer = UseSchemaTransferValue;

    private const string RefreshViewsValue = "RefreshViews";
    public const string RefreshViews = RefreshViewsValue;
    private const string CompareSecurityObjectPrivilegesValue = "CompareSecurityObjectPrivileges";
    public const string CompareSecurityObjectPrivileges = CompareSecurityObjectPrivilegesValue;

    /// <summary>
    /// Many Script keys in this subgroup mirror an Ignore key above, such as ScriptCollations and
    /// IgnoreCollations, or ScriptIndexes and IgnoreIndexes. They are independent strings, and
    /// nothing here links one to its counterpart.
    /// </summary>
    private const string IncludeSystemConstraintNamesValue = "IncludeSystemConstraintNames";
    public const string IncludeSystemConstraintNames = IncludeSystemConstraintNamesValue;
    private const string ScriptCollationsValue = "ScriptCollations";
    public const string ScriptCollations = ScriptCollationsValue;
    private const string ScriptExtendedPropertiesValue = "ScriptExtendedProperties";
    public const string ScriptExtendedProperties = ScriptExtendedPropertiesValue;
    private const string ScriptStatisticsValue = "ScriptStatistics";
    public const string ScriptStatistics = ScriptStatisticsValue;
    private const string ScriptDMLTriggersValue = "ScriptDMLTriggers";
    public const string ScriptDMLTriggers = ScriptDMLTriggersValue;
    private const string ScriptLoginsValue = "ScriptLogins";
    public const string ScriptLogins = ScriptLoginsValue;
    private const string ScriptPermissionsValue = "ScriptPermissions";
    public const string ScriptPermissions = ScriptPermissionsValue;
    private const string ScriptAuthorizationValue = "ScriptAuthorization";
    public const string ScriptAuthorization = ScriptAuthorizationValue;
    private const string ScriptDefaultConstraintsValue = "ScriptDefaultConstraints";
    public const string ScriptDefaultConstraints = ScriptDefaultConstraintsValue;
    private const string ScriptCheckConstraintsValue = "ScriptCheckConstraints";
    public const string ScriptCheckConstraints = ScriptCheckConstraintsValue;
    private const string ScriptChangeTrackingValue = "ScriptChangeTracking";
    public const string ScriptChangeTracking = ScriptChangeTrackingValue;
    private const string ScriptDataCompressionValue = "ScriptDataCompression";
    public const string ScriptDataCompression = ScriptDataCompressionValue;
    private const string ScriptForeignKeysValue = "ScriptForeignKeys";
    public const string ScriptForeignKeys = ScriptForeignKeysValue;
    private const string ScriptFullTextSearchValue = "ScriptFullTextSearch";
    public const string ScriptFullTextSearch = ScriptFullTextSearchValue;
    private const string ScriptIndexesValue = "ScriptIndexes";
    public const string ScriptIndexes = ScriptIndexesValue;
    private const string ScriptPrimaryKeysValue = "ScriptPrimaryKeys";
    public const string ScriptPrimaryKeys = ScriptPrimaryKeysValue;
    private const string ScriptUniqueKeysValue = "ScriptUniqueKeys";
    public const string ScriptUniqueKeys = ScriptUniqueKeysValue;
    private const string IncludeDatabaseNameInScriptValue = "IncludeDatabaseNameInScript";
    public const string IncludeDatabaseNameInScript = IncludeDatabaseNameInScriptValue;
    /// <summary>
    /// IgnoreDefaultCollations and IgnoreCollations are two keys. The first is not a variant of the
    /// second.
    /// </summary>
    private const string IgnoreDefaultCollationsValue = "IgnoreDefaultCollations";
    public const string IgnoreDefaultCollations = IgnoreDefaultCollationsValue;
    private const string AutoRecomputeStatisticsValue = "AutoRecomputeStatistics";
    public const string AutoRecomputeStatistics = AutoRecomputeStatisticsValue;
    private const string IgnoreDuplicateValuesValue = "IgnoreDuplicateValues";
    public const string IgnoreDuplicateValues = IgnoreDuplicateValuesValue;
    private const string AllowRowLocksValue = "AllowRowLocks";
    public const string AllowRowLocks = AllowRowLocksValue;
    private const string AllowPageLocksValue = "AllowPageLocks";
    public const string AllowPageLocks = AllowPageLocksValue;
    private const string FillFactorValue = "FillFactor";
    public const string FillFactor = FillFactorValue;
    /// <summary>
    /// "Filter" is one of the shortest keys in the class. No other constant here holds exactly this
    /// text.
    /// </summary>
    private const string FilterValue = "Filter";
    public const string Filter = FilterValue;
    private const string PadIndexValue = "PadIndex";
    public const string PadIndex = PadIndexValue;
    private const string TessellationSchemeValue = "TessellationScheme";
    public const string TessellationScheme = TessellationSchemeValue;
    private const string CellsPerObjectValue = "CellsPerObject";
    public const string CellsPerObject = CellsPerObjectValue;
    /// <summary>
    /// XMin, YMin, XMax and YMax are short, prefix-free keys. No other constant here holds exactly
    /// these strings, and an addition must keep it so.
    /// </summary>
    private const string XMinValue = "XMin";
    public const string XMin = XMinValue;
    private const string YMinValue = "YMin";
    public const string YMin = YMinValue;
    private const string XMaxValue = "XMax";
    public const string XMax = XMaxValue;
    private const string YMaxValue = "YMax";
    public const string YMax = YMaxValue;
    /// <summary>
    /// Level1 to Level4 are four separate keys, each its own string. Their numbering implies no
    /// ordering or range check in this class.
    /// </summary>
    private const string Level1Value = "Level1";
    public const string Level1 = Level1Value;
    private const string Level2Value = "Level2";
    public const string Level2 = Level2Value;
    private const string Level3Value = "Level3";
    public const string Level3 = Level3Value;
    private const string Level4Value = "Level4";
    public const string Level4 = Level4Value;
    /// <summary>
    /// MaxDop, SortInTempDb and IsOnline close the SQL Server block. Like the rest, they are bare
    /// key names with no value attached here.
    /// </summary>
    private const string MaxDopValue = "MaxDop";
    public const string MaxDop = MaxDopValue;
    private const string SortInTempDbValue = "SortInTempDb";
    public const string SortInTempDb = SortInTempDbValue;
    private const string IsOnlineValue = "IsOnline";
    public const string IsOnline = IsOnlineValue;
    #endregion

    #region Shortcut schemes
    /// <summary>
    /// These three constants contain spaces, read as display text rather than identifier-like keys,
    /// and have no private counterpart. They are independent of the ActiveShortcutScheme key above.
    /// </summary>
    public const string SqlDotConnect = "dotConnect for SQL Server";
    public const string SqlClient = "Microsoft SQL Client";
    public const string OleDbDataProvider = "OLE DB Data Provider";
    #endregion
  }
}

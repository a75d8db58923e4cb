/*
 * Fills a feature container with the names allowed for one product edition, read from the
 * "ProductEditionSite" string of the product info. SetupFeatures picks one of four fixed lists by
 * exact, case-sensitive match, then adds "Analytics" for every accepted edition except "Ru" and
 * "Exp". The lists nest: every Standard name is also in Professional, and every Professional name
 * is also in Enterprise. Express has its own shorter list with several names no other list adds.
 * Any other edition value stops setup with an exception.
 */
using System;
using Devart.Shell;

namespace ProductFeatures
{
	/// <summary>
	/// Contains routines for installing product features.
	/// </summary>
	internal class FeatureSetup
	{
		/// <summary>
		/// Installs features, which are available in the specified product edition.
		/// </summary>
		/// <param name="productInfo">Product information.</param>
		/// <param name="featuresContainer">Collection where the installed features are added.</param>
		/// <exception cref="System.InvalidOperationException">Unsupported edition.</exception>
		public static void SetupFeatures(IProductInfo productInfo, IFeaturesContainer featuresContainer)
		{
			// The value is used unchanged, so a null value matches no case label, reaches the
			// default branch and gives a message that ends right after the colon.
			string edition = productInfo.GetString("ProductEditionSite");
			switch (edition)
			{
				// "Ent" and "Ru" get the same list and differ only in the Analytics step below,
				// which "Ru" skips.
				case "Ent":
				case "Ru":
					AddEnterpriseFeatures(featuresContainer);
					break;
				case "Pro":
					AddProFeatures(featuresContainer);
					break;
				case "Std":
					AddStandardFeatures(featuresContainer);
					break;
				case "Exp":
					AddExpressFeatures(featuresContainer);
					break;
				// Matching is ordinal and case-sensitive, so "ent" or "Ent " throws here before
				// any feature is added.
				default:
					throw new InvalidOperationException("Unsupported edition: " + edition);
			}

			// Enable the Analytics feature
			if (edition != "Ru" && edition != "Exp")
			{
				// Reached only for "Ent", "Pro" and "Std". "Exp" is excluded because
				// AddExpressFeatures already adds Analytics itself, while "Ru" ends up with no
				// Analytics at all, since the Enterprise list does not contain it.
				featuresContainer.AddFeature("Analytics");
			}
		}

		/// <summary>
		/// Installs features for Enterprise edition.
		/// </summary>
		/// <param name="featuresContainer">Collection where the installed features are added.</param>
		private static void AddEnterpriseFeatures(IFeaturesContainer featuresContainer)
		{
			// This is the fullest list. It holds every Professional name in the same order, plus
			// ComparerScriptsFolder, VersionedFolder, RunScriptOnMultipleTargets, Documenter,
			// DocumenterCmd, ExecutionWarnings, ExecutionWarningsIgnoreCodeFragments,
			// FindInvalidObjects, FindInvalidObjectsCommandLine, VersionControl, SourceControl,
			// DevopsSupport and UnitTests, which no other edition adds.
			featuresContainer.AddFeature("UserSettingsWizard");

			featuresContainer.AddFeature("DocumentsCategories");
			featuresContainer.AddFeature("CommonServicesModule");
			featuresContainer.AddFeature("ConnectionCategoryModule");
			featuresContainer.AddFeature("ImportLegacyCategories");
			featuresContainer.AddFeature("Provider");
			featuresContainer.AddFeature("DocumentOutline");
			featuresContainer.AddFeature("QueryProfilerModule");
			featuresContainer.AddFeature("Diagram");
			featuresContainer.AddFeature("Diagramming");
			featuresContainer.AddFeature("VirtualRelationManager");
			featuresContainer.AddFeature("QueryBuilder");
			featuresContainer.AddFeature("QueryBuilderDmlStatements");
			featuresContainer.AddFeature("QueryBuilderSubQueries");
			// This name is Enterprise-only, like VersionedFolder below, and Professional goes
			// straight from DataComparer's neighbours without either.
			featuresContainer.AddFeature("ComparerScriptsFolder");
			featuresContainer.AddFeature("SchemaComparer");
			featuresContainer.AddFeature("SchemaComparerCmd");
			featuresContainer.AddFeature("SchemaComparerSnapshot");
			featuresContainer.AddFeature("VersionedFolder");
			featuresContainer.AddFeature("DataComparer");
			featuresContainer.AddFeature("DataComparerCommandLine");
			featuresContainer.AddFeature("TextCompareModule");
			featuresContainer.AddFeature("DatabaseExplorer");
			featuresContainer.AddFeature("SummaryWindow");
			featuresContainer.AddFeature("Dependencies");
			featuresContainer.AddFeature("DbObjectEditors");
			featuresContainer.AddFeature("OptionsPage");
			featuresContainer.AddFeature("SchemaTools");
			featuresContainer.AddFeature("SchemaToolsCmd");
			featuresContainer.AddFeature("SchemaExportImport");
			featuresContainer.AddFeature("ExecuteScript");
			featuresContainer.AddFeature("ExecuteScriptCmd");
			// This name is Enterprise-only; Professional moves from ExecuteScriptCmd directly to
			// DataExportImportModule.
			featuresContainer.AddFeature("RunScriptOnMultipleTargets");
			featuresContainer.AddFeature("DataExportImportModule");
			featuresContainer.AddFeature("DataExport");
			featuresContainer.AddFeature("DataExportCommandLine");
			featuresContainer.AddFeature("DataImport");
			featuresContainer.AddFeature("DataImportCommandLine");
			featuresContainer.AddFeature("DataEditorGenerateScriptAs");
			featuresContainer.AddFeature("ScriptGeneratorDdlCommands");
			featuresContainer.AddFeature("DataEditorModule");
			featuresContainer.AddFeature("DataGrid");
			featuresContainer.AddFeature("DataEditorGenerateScriptAsInsertTmpTable");
			featuresContainer.AddFeature("GenerateScriptAsBulkInsert");
			featuresContainer.AddFeature("ExtendedDataEditor");
			featuresContainer.AddFeature("KeysChecking");
			featuresContainer.AddFeature("PivotGrid");
			featuresContainer.AddFeature("MasterDetail");
			featuresContainer.AddFeature("DataReport");
			featuresContainer.AddFeature("DataReportCharts");
			featuresContainer.AddFeature("DataReportCmd");
			featuresContainer.AddFeature("DataGenerator");
			featuresContainer.AddFeature("DataGeneratorCmd");
			// Documenter and DocumenterCmd appear only in this list.
			featuresContainer.AddFeature("Documenter");
			featuresContainer.AddFeature("DocumenterCmd");
			featuresContainer.AddFeature("ExecutionHistory");
			featuresContainer.AddFeature("ExtendedDisplayInterval");
			featuresContainer.AddFeature("ExportToCsv");
			featuresContainer.AddFeature("ExecutionListener");
			// ExecutionWarnings and ExecutionWarningsIgnoreCodeFragments are Enterprise-only,
			// while ExecutionWarningsOptionGroup below is added by all four lists.
			featuresContainer.AddFeature("ExecutionWarnings");
			featuresContainer.AddFeature("ExecutionWarningsIgnoreCodeFragments");
			featuresContainer.AddFeature("ExecutionWarningsOptionGroup");
			featuresContainer.AddFeature("Notifications");
			featuresContainer.AddFeature("IndexManager");
			featuresContainer.AddFeature("IndexManagerCommandLine");
			featuresContainer.AddFeature("SecurityManager");
			featuresContainer.AddFeature("Search");
			// The FindInvalidObjects pair exists only here, yet SytaTorApplication calls
			// MenuSetup.RegisterFindInvalidObjectsHandler for every edition.
			featuresContainer.AddFeature("FindInvalidObjects");
			featuresContainer.AddFeature("FindInvalidObjectsCommandLine");
			featuresContainer.AddFeature("Monitor");
			featuresContainer.AddFeature("CodeAnalysis");
			featuresContainer.AddFeature("AdvancedFormatting");
			featuresContainer.AddFeature("AdvancedKeywordCompletion");
			featuresContainer.AddFeature("AutoFormat");
			featuresContainer.AddFeature("CodeSnippets");
			featuresContainer.AddFeature("RelevantKeywordSorting");
			featuresContainer.AddFeature("AliasMapping");
			featuresContainer.AddFeature("IdentifierQuotation");
			featuresContainer.AddFeature("ReverseJoins");
			featuresContainer.AddFeature("InsertingParentheses");
			featuresContainer.AddFeature("AutoRefreshSuggestionsCache");
			featuresContainer.AddFeature("ConvertExecToScript");
			featuresContainer.AddFeature("PhraseCompletion");
			featuresContainer.AddFeature("SmartTag");
			featuresContainer.AddFeature("GoToDefinition");
			featuresContainer.AddFeature("JumpSyntaxPair");
			featuresContainer.AddFeature("RefactorRename");
			featuresContainer.AddFeature("HighlightOccurances");
			featuresContainer.AddFeature("JoinCompletion");
			featuresContainer.AddFeature("AdvancedTreeBuilder");
			featuresContainer.AddFeature("ColumnPicker");
			featuresContainer.AddFeature("SqlCompleteTextEditorAdvanced");
			featuresContainer.AddFeature("IgnoreDatabaseSuggesions");
			featuresContainer.AddFeature("SyntaxCheck");
			featuresContainer.AddFeature("Crud");
			featuresContainer.AddFeature("StatementNavigation");
			featuresContainer.AddFeature("SqlCompleteStandalone");
			featuresContainer.AddFeature("Debugger");
			// VersionControl, SourceControl and DevopsSupport are added by no other edition.
			featuresContainer.AddFeature("VersionControl");
			featuresContainer.AddFeature("SourceControl");
			featuresContainer.AddFeature("DevopsSupport");

			// From here the names match the tail of the Professional list one for one, with
			// UnitTests as the extra last entry.
			featuresContainer.AddFeature("EventsProfiler");
			featuresContainer.AddFeature("TransferDatabase");
			featuresContainer.AddFeature("SqlServerAttachDetach");
			featuresContainer.AddFeature("QueryExecutionOptions");
			featuresContainer.AddFeature("AzureAuthenticationProviderSupport");
			featuresContainer.AddFeature("SqlServerBackupRestoreWizard");
			featuresContainer.AddFeature("SqlServerBackupRestoreEncryption");
			featuresContainer.AddFeature("SqlServerCompareBackup");
			featuresContainer.AddFeature("ScriptEditing");
			featuresContainer.AddFeature("InsertSemicolon");
			featuresContainer.AddFeature("LinkedServersCompletion");
			featuresContainer.AddFeature("SensitivityClassification");
			// UnitTests is Enterprise-only, while MenuSetup.AddUnitTestsMenu is called in
			// SytaTorApplication for all editions.
			featuresContainer.AddFeature("UnitTests");
		}

		/// <summary>
		/// Installs features for Express edition.
		/// </summary>
		/// <param name="featuresContainer">Collection where the installed features are added.</param>
		private static void AddExpressFeatures(IFeaturesContainer featuresContainer)
		{
			// Express adds Analytics itself, which is why SetupFeatures skips the Analytics step
			// for "Exp", and removing this line would leave Express without it.
			featuresContainer.AddFeature("Analytics");

			// Express lacks UserSettingsWizard, DocumentsCategories, ConnectionCategoryModule,
			// ImportLegacyCategories and QueryProfilerModule, which the other three lists add.
			featuresContainer.AddFeature("CommonServicesModule");
			featuresContainer.AddFeature("Provider");
			featuresContainer.AddFeature("DocumentOutline");
			featuresContainer.AddFeature("Diagram");
			featuresContainer.AddFeature("Diagramming");
			featuresContainer.AddFeature("VirtualRelationManager");
			// DatabaseDiagramObjectNumbersLimit and QueryBuilderObjectNumbersLimit below are added
			// only for Express, next to the plain Diagram and QueryBuilder names.
			featuresContainer.AddFeature("DatabaseDiagramObjectNumbersLimit");
			featuresContainer.AddFeature("QueryBuilder");
			featuresContainer.AddFeature("QueryBuilderObjectNumbersLimit");
			featuresContainer.AddFeature("SchemaComparerSnapshot");
			featuresContainer.AddFeature("DatabaseExplorer");
			featuresContainer.AddFeature("SummaryWindow");
			featuresContainer.AddFeature("DbObjectEditors");
			featuresContainer.AddFeature("OptionsPage");
			featuresContainer.AddFeature("SchemaTools");
			featuresContainer.AddFeature("ExecuteScript");
			featuresContainer.AddFeature("DataExportImportModule");
			featuresContainer.AddFeature("DataExport");
			// DataExportLimitedRows and DataImportLimitedRows are Express-only and are added
			// alongside the plain DataExport and DataImport names.
			featuresContainer.AddFeature("DataExportLimitedRows");
			featuresContainer.AddFeature("DataImport");
			featuresContainer.AddFeature("DataImportLimitedRows");
			featuresContainer.AddFeature("ScriptGeneratorDdlCommands");
			featuresContainer.AddFeature("DataEditorModule");
			featuresContainer.AddFeature("DataGrid");
			featuresContainer.AddFeature("ExtendedDataEditor");
			featuresContainer.AddFeature("KeysChecking");
			featuresContainer.AddFeature("ExecutionHistory");
			featuresContainer.AddFeature("ExecutionWarningsOptionGroup");
			featuresContainer.AddFeature("SecurityManager");
			featuresContainer.AddFeature("Monitor");
			featuresContainer.AddFeature("AdvancedTreeBuilder");
			featuresContainer.AddFeature("SqlCompleteTextEditorAdvanced");
			featuresContainer.AddFeature("SqlCompleteStandalone");
			// Advertisement appears in no other list.
			featuresContainer.AddFeature("Advertisement");
			// Express stops after the backup encryption name, so it has none of TransferDatabase,
			// SqlServerAttachDetach, InsertSemicolon, LinkedServersCompletion or
			// SensitivityClassification, which Standard and above add.
			featuresContainer.AddFeature("QueryExecutionOptions");
			featuresContainer.AddFeature("AzureAuthenticationProviderSupport");
			featuresContainer.AddFeature("SqlServerBackupRestoreWizard");
			featuresContainer.AddFeature("SqlServerBackupRestoreEncryption");
		}

		/// <summary>
		/// Installs features for Professional edition.
		/// </summary>
		/// <param name="featuresContainer">Collection where the installed features are added.</param>
		private static void AddProFeatures(IFeaturesContainer featuresContainer)
		{
			// Professional is the Enterprise list with the 13 Enterprise-only names removed. It
			// still holds every Standard name, plus the command-line, comparer, generator, index,
			// code analysis, profiler and backup-compare names that Standard lacks.
			featuresContainer.AddFeature("UserSettingsWizard");

			featuresContainer.AddFeature("DocumentsCategories");
			featuresContainer.AddFeature("CommonServicesModule");
			featuresContainer.AddFeature("ConnectionCategoryModule");
			featuresContainer.AddFeature("ImportLegacyCategories");
			featuresContainer.AddFeature("Provider");
			featuresContainer.AddFeature("DocumentOutline");
			featuresContainer.AddFeature("QueryProfilerModule");
			featuresContainer.AddFeature("Diagram");
			featuresContainer.AddFeature("Diagramming");
			featuresContainer.AddFeature("VirtualRelationManager");
			featuresContainer.AddFeature("QueryBuilder");
			featuresContainer.AddFeature("QueryBuilderDmlStatements");
			featuresContainer.AddFeature("QueryBuilderSubQueries");
			// SchemaComparer, SchemaComparerCmd and the two DataComparer names below are in
			// Professional and Enterprise but not Standard.
			featuresContainer.AddFeature("SchemaComparer");
			featuresContainer.AddFeature("SchemaComparerCmd");
			featuresContainer.AddFeature("SchemaComparerSnapshot");
			featuresContainer.AddFeature("DataComparer");
			featuresContainer.AddFeature("DataComparerCommandLine");
			featuresContainer.AddFeature("TextCompareModule");
			featuresContainer.AddFeature("DatabaseExplorer");
			featuresContainer.AddFeature("SummaryWindow");
			featuresContainer.AddFeature("Dependencies");
			featuresContainer.AddFeature("DbObjectEditors");
			featuresContainer.AddFeature("OptionsPage");
			featuresContainer.AddFeature("SchemaTools");
			// SchemaToolsCmd, ExecuteScriptCmd, DataExportCommandLine and DataImportCommandLine
			// are the command-line names Standard does not get.
			featuresContainer.AddFeature("SchemaToolsCmd");
			featuresContainer.AddFeature("SchemaExportImport");
			featuresContainer.AddFeature("ExecuteScript");
			featuresContainer.AddFeature("ExecuteScriptCmd");
			featuresContainer.AddFeature("DataExportImportModule");
			featuresContainer.AddFeature("DataExport");
			featuresContainer.AddFeature("DataExportCommandLine");
			featuresContainer.AddFeature("DataImport");
			featuresContainer.AddFeature("DataImportCommandLine");
			featuresContainer.AddFeature("DataEditorGenerateScriptAs");
			featuresContainer.AddFeature("ScriptGeneratorDdlCommands");
			featuresContainer.AddFeature("DataEditorModule");
			featuresContainer.AddFeature("DataGrid");
			featuresContainer.AddFeature("DataEditorGenerateScriptAsInsertTmpTable");
			featuresContainer.AddFeature("GenerateScriptAsBulkInsert");
			featuresContainer.AddFeature("ExtendedDataEditor");
			featuresContainer.AddFeature("KeysChecking");
			featuresContainer.AddFeature("PivotGrid");
			featuresContainer.AddFeature("MasterDetail");
			featuresContainer.AddFeature("DataReport");
			featuresContainer.AddFeature("DataReportCharts");
			// DataReportCmd, DataGenerator and DataGeneratorCmd are missing from Standard, which
			// stops at DataReportCharts.
			featuresContainer.AddFeature("DataReportCmd");
			featuresContainer.AddFeature("DataGenerator");
			featuresContainer.AddFeature("DataGeneratorCmd");
			featuresContainer.AddFeature("ExecutionHistory");
			featuresContainer.AddFeature("ExtendedDisplayInterval");
			featuresContainer.AddFeature("ExportToCsv");
			featuresContainer.AddFeature("ExecutionListener");
			featuresContainer.AddFeature("ExecutionWarningsOptionGroup");
			featuresContainer.AddFeature("Notifications");
			// The IndexManager names are Professional and up, though
			// Menus.MenuSetup.AddIndexManagerMenu is called for every edition.
			featuresContainer.AddFeature("IndexManager");
			featuresContainer.AddFeature("IndexManagerCommandLine");
			featuresContainer.AddFeature("SecurityManager");
			featuresContainer.AddFeature("Search");
			featuresContainer.AddFeature("Monitor");
			// CodeAnalysis is left out of Standard and Express.
			featuresContainer.AddFeature("CodeAnalysis");
			featuresContainer.AddFeature("AdvancedFormatting");
			featuresContainer.AddFeature("AdvancedKeywordCompletion");
			featuresContainer.AddFeature("AutoFormat");
			featuresContainer.AddFeature("CodeSnippets");
			featuresContainer.AddFeature("RelevantKeywordSorting");
			featuresContainer.AddFeature("AliasMapping");
			featuresContainer.AddFeature("IdentifierQuotation");
			featuresContainer.AddFeature("ReverseJoins");
			featuresContainer.AddFeature("InsertingParentheses");
			featuresContainer.AddFeature("AutoRefreshSuggestionsCache");
			featuresContainer.AddFeature("ConvertExecToScript");
			featuresContainer.AddFeature("PhraseCompletion");
			featuresContainer.AddFeature("SmartTag");
			featuresContainer.AddFeature("GoToDefinition");
			featuresContainer.AddFeature("JumpSyntaxPair");
			featuresContainer.AddFeature("RefactorRename");
			featuresContainer.AddFeature("HighlightOccurances");
			featuresContainer.AddFeature("JoinCompletion");
			featuresContainer.AddFeature("AdvancedTreeBuilder");
			featuresContainer.AddFeature("ColumnPicker");
			featuresContainer.AddFeature("SqlCompleteTextEditorAdvanced");
			featuresContainer.AddFeature("IgnoreDatabaseSuggesions");
			// SyntaxCheck and Crud are not in Standard.
			featuresContainer.AddFeature("SyntaxCheck");
			featuresContainer.AddFeature("Crud");
			featuresContainer.AddFeature("StatementNavigation");
			featuresContainer.AddFeature("SqlCompleteStandalone");
			featuresContainer.AddFeature("Debugger");
			// EventsProfiler is Professional and up.
			featuresContainer.AddFeature("EventsProfiler");
			featuresContainer.AddFeature("TransferDatabase");
			featuresContainer.AddFeature("SqlServerAttachDetach");
			featuresContainer.AddFeature("QueryExecutionOptions");
			featuresContainer.AddFeature("AzureAuthenticationProviderSupport");
			featuresContainer.AddFeature("SqlServerBackupRestoreWizard");
			featuresContainer.AddFeature("SqlServerBackupRestoreEncryption");
			// SqlServerCompareBackup and ScriptEditing are not in Standard.
			featuresContainer.AddFeature("SqlServerCompareBackup");
			featuresContainer.AddFeature("ScriptEditing");
			featuresContainer.AddFeature("InsertSemicolon");
			featuresContainer.AddFeature("LinkedServersCompletion");
			// Unlike Enterprise, the list ends here without UnitTests.
			featuresContainer.AddFeature("SensitivityClassification");
		}

		/// <summary>
		/// Installs features for Standard edition.
		/// </summary>
		/// <param name="featuresContainer">Collection where the installed features are added.</param>
		private static void AddStandardFeatures(IFeaturesContainer featuresContainer)
		{
			// Standard is the innermost of the nested lists, and every name here is also added by
			// Professional and Enterprise in the same relative order.
			featuresContainer.AddFeature("UserSettingsWizard");

			featuresContainer.AddFeature("DocumentsCategories");
			featuresContainer.AddFeature("CommonServicesModule");
			featuresContainer.AddFeature("ConnectionCategoryModule");
			featuresContainer.AddFeature("ImportLegacyCategories");
			featuresContainer.AddFeature("Provider");
			featuresContainer.AddFeature("DocumentOutline");
			featuresContainer.AddFeature("QueryProfilerModule");
			featuresContainer.AddFeature("Diagram");
			featuresContainer.AddFeature("Diagramming");
			featuresContainer.AddFeature("VirtualRelationManager");
			featuresContainer.AddFeature("QueryBuilder");
			featuresContainer.AddFeature("QueryBuilderDmlStatements");
			featuresContainer.AddFeature("QueryBuilderSubQueries");
			// Only the snapshot name of the comparer group is kept, and SchemaComparer and
			// DataComparer are absent.
			featuresContainer.AddFeature("SchemaComparerSnapshot");
			featuresContainer.AddFeature("TextCompareModule");
			featuresContainer.AddFeature("DatabaseExplorer");
			featuresContainer.AddFeature("SummaryWindow");
			featuresContainer.AddFeature("Dependencies");
			featuresContainer.AddFeature("DbObjectEditors");
			featuresContainer.AddFeature("OptionsPage");
			// No command-line variants follow the schema, script, export or import names in this
			// edition.
			featuresContainer.AddFeature("SchemaTools");
			featuresContainer.AddFeature("SchemaExportImport");
			featuresContainer.AddFeature("ExecuteScript");
			featuresContainer.AddFeature("DataExportImportModule");
			featuresContainer.AddFeature("DataExport");
			featuresContainer.AddFeature("DataImport");
			featuresContainer.AddFeature("DataEditorGenerateScriptAs");
			featuresContainer.AddFeature("ScriptGeneratorDdlCommands");
			featuresContainer.AddFeature("DataEditorModule");
			featuresContainer.AddFeature("DataGrid");
			featuresContainer.AddFeature("DataEditorGenerateScriptAsInsertTmpTable");
			featuresContainer.AddFeature("GenerateScriptAsBulkInsert");
			featuresContainer.AddFeature("ExtendedDataEditor");
			featuresContainer.AddFeature("KeysChecking");
			featuresContainer.AddFeature("PivotGrid");
			featuresContainer.AddFeature("MasterDetail");
			// DataReport and DataReportCharts are kept, but not DataReportCmd or the DataGenerator
			// names.
			featuresContainer.AddFeature("DataReport");
			featuresContainer.AddFeature("DataReportCharts");
			featuresContainer.AddFeature("ExecutionHistory");
			featuresContainer.AddFeature("ExtendedDisplayInterval");
			featuresContainer.AddFeature("ExportToCsv");
			featuresContainer.AddFeature("ExecutionListener");
			featuresContainer.AddFeature("ExecutionWarningsOptionGroup");
			// Unlike Professional, no IndexManager names sit between Notifications and
			// SecurityManager.
			featuresContainer.AddFeature("Notifications");
			featuresContainer.AddFeature("SecurityManager");
			featuresContainer.AddFeature("Search");
			// CodeAnalysis is not added between Monitor and AdvancedFormatting here.
			featuresContainer.AddFeature("Monitor");
			featuresContainer.AddFeature("AdvancedFormatting");
			featuresContainer.AddFeature("AdvancedKeywordCompletion");
			featuresContainer.AddFeature("AutoFormat");
			featuresContainer.AddFeature("CodeSnippets");
			featuresContainer.AddFeature("RelevantKeywordSorting");
			featuresContainer.AddFeature("AliasMapping");
			featuresContainer.AddFeature("IdentifierQuotation");
			featuresContainer.AddFeature("ReverseJoins");
			featuresContainer.AddFeature("InsertingParentheses");
			featuresContainer.AddFeature("AutoRefreshSuggestionsCache");
			featuresContainer.AddFeature("ConvertExecToScript");
			featuresContainer.AddFeature("PhraseCompletion");
			featuresContainer.AddFeature("SmartTag");
			featuresContainer.AddFeature("GoToDefinition");
			featuresContainer.AddFeature("JumpSyntaxPair");
			featuresContainer.AddFeature("RefactorRename");
			featuresContainer.AddFeature("HighlightOccurances");
			featuresContainer.AddFeature("JoinCompletion");
			featuresContainer.AddFeature("AdvancedTreeBuilder");
			featuresContainer.AddFeature("ColumnPicker");
			featuresContainer.AddFeature("SqlCompleteTextEditorAdvanced");
			featuresContainer.AddFeature("IgnoreDatabaseSuggesions");
			featuresContainer.AddFeature("StatementNavigation");
			featuresContainer.AddFeature("SqlCompleteStandalone");
			// Debugger is followed directly by TransferDatabase, since EventsProfiler is
			// Professional and up.
			featuresContainer.AddFeature("Debugger");
			featuresContainer.AddFeature("TransferDatabase");
			featuresContainer.AddFeature("SqlServerAttachDetach");
			featuresContainer.AddFeature("QueryExecutionOptions");
			featuresContainer.AddFeature("AzureAuthenticationProviderSupport");
			featuresContainer.AddFeature("SqlServerBackupRestoreWizard");
			featuresContainer.AddFeature("SqlServerBackupRestoreEncryption");
			// SqlServerCompareBackup and ScriptEditing are skipped before InsertSemicolon.
			featuresContainer.AddFeature("InsertSemicolon");
			featuresContainer.AddFeature("LinkedServersCompletion");
			featuresContainer.AddFeature("SensitivityClassification");
		}
	}
}

using System;

namespace Devart.Shell {
	/// <summary>
	/// Identifiers of standard command bars.
	/// </summary>
	static class CommandBars {
		/// <summary>
		/// Identifier of the main menu.
		/// </summary>
		public const string MenuMain = "CRMainMenu";
		/// <summary>
		/// Identifier of the File menu.
		/// </summary>
		public const string MenuFile = "CRFileMenu";
		/// <summary>
		/// Identifier of the File|New menu.
		/// </summary>
		public const string MenuFileNew = "CRFileNew";

		/// <summary>
		/// Identifier of the recently changed files popup menu.
		/// </summary>
		public const string MenuFileRecentFiles = "CRRecentFilesMenu";

		/// <summary>
		/// Identifier of the Edit menu.
		/// </summary>
		public const string MenuEdit = "CREditMenu";

		/// <summary>
		/// Identifier of the Edit|Find&Replace menu.
		/// </summary>
		public const string MenuEditFindReplace = "CRFindReplaceMenu";

		/// <summary>
		/// Identifier of the Help menu.
		/// </summary>
		public const string MenuHelp = "CRHelpMenu";
		/// <summary>
		/// Identifier of the Tools menu.
		/// </summary>
		public const string MenuTools = "CRToolsMenu";
		/// <summary>
		/// Idnetifier of the View menu.
		/// </summary>
		public const string MenuView = "CRViewMenu";

		/// <summary>
		/// Identifier of the View|Other Windows menu.
		/// </summary>
		public const string MenuViewOtherWindows = "CRViewOtherWindowsMenu";

		/// <summary>
		/// Identifier of the View|Toolbars menu.
		/// </summary>
		public const string MenuViewToolbars = "CRViewToolbarsMenu";

		/// <summary>
		/// Identifier of the Window menu.
		/// </summary>
		public const string MenuWindow = "CRWindowMenu";

		/// <summary>
		/// Identifier of the Skins menu.
		/// </summary>
		public const string MenuSkins = "CRSkinsMenu";

		/// <summary>
		/// Identifier of the popup menu associated with tabs in the document window.
		/// </summary>
		public const string PopupDocumentWindow = "PopupDocumentWindow";

		/// <summary>
		/// Identifier of the popup menu associated with plain text editors.
		/// </summary>
		public const string PopupPlainTextEditor = "PopupPlainTextEditor";


		/// <summary>
		/// Identifier of the popup menu associated with items in the recent files list.
		/// </summary>
		public const string PopupRecentFiles = "PopupRecentFiles";

		/// <summary>
		/// Identifier of the Edit|Redo popup menu.
		/// </summary>
		public const string PopupRedoList = "PopupRedoList";

		/// <summary>
		/// Identifier of the popup menu associated with tabs in the user interface.
		/// </summary>
		public const string PopupToolWindow = "PopupToolWindow";

		/// <summary>
		/// Identifier of the Edit|Undo popup menu.
		/// </summary>
		public const string PopupUndoList = "PopupUndoList";

		/// <summary>
		/// Identifier of the Standard toolbar.
		/// </summary>
		public const string ToolbarStandard = "ToolbarStandard";

		/// <summary>
		/// Identifier of the Connection toolbar.
		/// </summary>
		public const string ToolbarConnection = "Connection";

		/// <summary>
		/// Identifier of the Query toolbar.
		/// </summary>
		public const string ToolbarQuery = "Query";

		/// <summary>
		/// Identifier of the SQL toolbar.
		/// </summary>
		public const string ToolbarSql = "SQL";

		/// <summary>
		/// Identifier of the Compare toolbar.
		/// </summary>
		public const string ToolbarCompare = "Compare";

		///<summary>
		/// Identifier of the parameters toolbar.
		///</summary>
		public const string ToolbarParameters = "Parameters";

		/// <summary>
		/// Identifier of the Tools toolbar; it has the same text as the Tools command category but
		/// is a separate constant.
		/// </summary>
		public const string ToolbarTools = "Tools";
		/// <summary>
		/// Identifier of the popup menu associated with the New Object button in the server explorer toolbar.
		/// </summary>
		public const string PopupNewObject = "PopupNewObject";

		/// <summary>
		/// Identifier of the popup menu associated with the columns list in the designer for tables.
		/// </summary>
		public const string PopupTableColumns = "TableColumnsPopup";

		/// <summary>
		/// Identifier of the popup menu associated with the indexes list in the designer for tables.
		/// </summary>
		public const string PopupTableIndexes = "TableIndexesPopup";

		/// <summary>
		/// Identifier of the popup menu associated with the contraints list in the designer for tables.
		/// </summary>
		public const string PopupTableConstraints = "TableConstraintsPopup";

		/// <summary>
		/// Identifier of the popup menu associated with the triggers list in the designer for tables.
		/// </summary>
		public const string PopupTableTriggers = "TableTriggersGroup";

		/// <summary>
		/// Identifier of the popup menu associated with the statistics list in the designer for tables.
		/// </summary>
		public const string PopupTableStatistics = "TableStatisticsPopup";

		/// <summary>
		/// Identifier of the popup menu associated with the relations list in the designer for tables.
		/// </summary>
		public const string PopupTableRelation = "RelationPopup";

		/// <summary>
		/// Identifier of the popup menu associated with panel in the designer for tables.
		/// </summary>
		public const string PopupTableControl = "TableControlPopup";

		/// <summary>
		/// Identifier of the popup menu associated with title of the designer for tables.
		/// </summary>
		public const string PopupTableTitle = "TitlePopup";

		/// <summary>
		/// Identifier of the popup menu associated with the comparison results window.
		/// </summary>
		public const string PopupDocumentComparison = "PopupDocumentComparison";

		/// <summary>
		/// Identifier of the popup menu associated with the filter toolbar.
		/// </summary>
		public const string PopupToolbarFilter = "PopupToolbarFilter";
		/// <summary>
		/// Identifier of the popup menu associated with the query profiler.
		/// </summary>
		public const string PopupQueryProfiler = "PopupQueryProfiler";
		/// <summary>
		/// Identifier of the popup menu associated with the query profiler.
		/// </summary>
		public const string ProfilerCostBy = "ProfilerCostBy";
		/// <summary>
		/// Identifier of the popup menu associated with the query profiler.
		/// </summary>
		public const string ProfilerLineWidthesBy = "ProfilerLineWidthesBy";
		/// <summary>
		/// Identifier of the popup menu associated with the criteria control toolbar.
		/// </summary>
		public const string PopupToolbarDesignType = "PopupToolbarDesignType";
		/// <summary>
		/// Identifier of the "+" popup menu in the criteria control.
		/// </summary>
		public const string MenuDesignType = "MenuDesignType";
		/// <summary>
		/// Identifier of the "New Index" submenu of the SCOPP.
		/// </summary>
		public const string MenuNewIndexInMenuTable = "MenuNewIndexInMenuTable";
		/// <summary>
		/// Identifier of the "New Index" submenu of the SCOPP.
		/// </summary>
		public const string MenuNewIndexInPopupTableIndexes = "MenuNewIndexInPopupTableIndexes";

		/// <summary>
		/// Identifier of the SCOPP's Database standard menu.
		/// </summary>
		public const string MenuDatabase = "CRDatabaseMenu";

		/// <summary>
		/// Identifier of the SCOPP's SQL standard menu.
		/// </summary>
		public const string MenuSql = "CRSqlMenu";

		/// <summary>
		/// Identifier of the SCOPP's Query standard menu.
		/// </summary>
		public const string MenuQuery = "CRQueryMenu";

		/// <summary>
		/// Identifier of the SCOPP's Table standard menu.
		/// </summary>
		public const string MenuTable = "CRTableMenu";

		/// <summary>
		/// Identifier of the SCOPP Compare Results menu.
		/// </summary>
		public const string MenuCompare = "MenuCompare";

		/// <summary>
		/// Identifier of the SCOPP Filter menu.
		/// </summary>
		public const string MenuCompareFilter = "MenuCompareFilter";

		/// <summary>
		/// Identifier of the SCOPP Compare Results|Group By menu.
		/// </summary>
		public const string MenuPopupCompareGroupBy = "MenuPopupCompareGroupBy";

		/// <summary>
		/// Identifier of the SCOPP Compare Results menu.
		/// </summary>
		public const string MenuPopupCompareFilter = "MenuPopupCompareFilter";


		/// <summary>
		/// Identifier of the SCOPP Edit Object menu.
		/// </summary>
		public const string MenuPopupEditObject = "MenuPopupEditObject";

		/// <summary>
		/// Identifier of the database related items.
		/// </summary>
		public const string MenuDatabaseNew = "CRMenuDatabaseNew";
		/// <summary>
		/// Identifier of the Unit Tests menu.
		/// </summary>
		public const string UnitTests = "UnitTests";
	}

	/// <summary>
	/// Identifiers of standard command categories.
	/// </summary>
	static class CommandCategories {

		/// <summary>
		/// Identifier of the command category associated with commands of the File menu. 
		/// </summary>
		public const string File = "File";
		/// <summary>
		/// Identifier of the command category associated with commands of the Edit menu. 
		/// </summary>
		public const string Edit = "Edit";
		/// <summary>
		/// Identifier of the command category associated with commands of the View menu. 
		/// </summary>
		public const string View = "View";
		/// <summary>
		/// Identifier of the command category associated with commands of the Tools menu. 
		/// </summary>
		public const string Tools = "Tools";
		/// <summary>
		/// Identifier of the command category associated with commands of the Window menu. 
		/// </summary>
		public const string Window = "Window";
		/// <summary>
		/// Identifier of the command category associated with commands of the Help menu. 
		/// </summary>
		public const string Help = "Help";
		/// <summary>
		/// Identifier of the command category associated with commands that activate document windows. 
		/// </summary>
		public const string Document = "Document";
		/// <summary>
		/// Identifier of the command category associated with commands of the SQL menu. 
		/// </summary>
		public const string Sql = "Sql";
		/// <summary>
		/// Identifier of the command category associated with commands of the SQL Object Viewer menu. 
		/// </summary>
		public const string Summary = "ObjectViewer";


		/// <summary>
		/// Identifier of the command category associated with profiler commands.
		/// </summary>
		public const string Profiler = "Profiler";

		/// <summary>
		/// The QueryBuilder and Query categories are separate identifiers, with different text.
		/// </summary>
		public const string QueryBuilder = "QueryBuilder";
		public const string Query = "Query";

		/// <summary>
		/// Database has the same text as CommandGroups.Database, but the two constants are declared
		/// separately.
		/// </summary>
		public const string TableEditor = "TableEditor";
		public const string Compare = "Compare";
		public const string Database = "Database";
	}

	/// <summary>
	/// Identifiers of standard command groups.
	/// </summary>
	static class CommandGroups {
		/// <summary>
		/// Identifier of the command group associated with commands of the main menu.
		/// </summary>
		public const string Standard = "Standard";

		/// <summary>
		/// Identifier of the command group associated with commands that activate document windows. 
		/// </summary>
		public const string Document = "Document";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string AutoTest = "AutoTest";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string SytaTor = "SytaTor";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string DocumentCompare = "DocumentCompare";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string Database = "Database";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string DatabaseCompare = "DatabaseCompare";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string QueryBuilder = "QueryBuilder";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string Summary = "Summary";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string SchemaExport = "SchemaExport";
		/// <summary>
		/// Identifier of the command group associated with commands that use the same category. 
		/// </summary>
		public const string SessionManager = "SessionManager";

		/// <summary>
		/// Identifier of the command group associated with unit test commands.
		/// </summary>
		public const string SqlUnitTest = "SqlUnitTest";
	}
}

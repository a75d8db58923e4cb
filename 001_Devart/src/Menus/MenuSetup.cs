/*
 * Registers menu and toolbar entries with the shell's command bar service, with most entries gated
 * by a ServiceManager.Features availability check and some methods also gated by a numeric flag on
 * Text2.FeatureFlags. Each public static method stands alone: it reads shared services from
 * ServiceManager, and the class keeps no state of its own. Where a toolbar or menu is created with
 * AddCommandBar, it is created before any control names it as parent, and it is bound to a UI
 * context through IUIContextsService. The one command handler registered here maps
 * FindInvalidObjects in the Standard group to a method that looks up and invokes the same-named
 * command in the FindInvalidObjects group.
 */
namespace Menus
{
	#region

	using System;

	using Devart.SytaTor;
	using Devart.SytaTor.SqlServer;
	using Devart.Shell;
	using Devart.Shell.Core.Interfaces.Services.Command;

	#endregion

	/// <summary>
	/// MenuSetup class implementation.
	/// </summary>
	internal class MenuSetup
	{
		/// <summary>
		/// Initializes the code analysis UI.
		/// </summary>
		public static void AddCodeAnalysisMenu()
		{
			// Without the feature nothing is added; with it, the same AnalyzeCode command from the
			// CodeAnalysis group is placed under three different parents.
			if (ServiceManager.Features.IsAvailable("CodeAnalysis"))
			{
				ICommandBarService commandBars = ServiceManager.CommandBars;
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"AnalyzeCode",
					"CodeAnalysis",
					"Text",
					2120,
					(string)null);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"AnalyzeCode",
					"CodeAnalysis",
					"PopupCodeEditor",
					710,
					(string)null);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"AnalyzeCode",
					"CodeAnalysis",
					"CRSqlMenu",
					2010,
					(string)null);
			}
		}

		/// <summary>
		/// Initializes the object editor UI.
		/// </summary>
		public static void AddDatabaseObjectMenus()
		{
			// The whole method does nothing unless flag 52 is enabled; after that, each block
			// checks its own feature independently, so any subset of the entries below can appear.
			if (Text2.FeatureFlags.IsEnabled(52))
			{
				ICommandBarService commandBars = ServiceManager.CommandBars;
				// The eight index commands share the parent MenuNewIndexInPopupTableIndexes, and
				// their numbers 10, 20, 30, 110, 120, 210, 310 and 320 rise in the listed order,
				// with gaps after 30, 120, 210 and 310.
				if (ServiceManager.Features.IsAvailable("DbObjectEditors"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewClusteredIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						10,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewNonClusteredIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						20,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewHashIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						30,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewPrimaryXmlIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						110,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewSecondaryXmlIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						120,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewSpatialIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						210,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewClusteredColumnstoreIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						310,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewNonClusteredColumnstoreIndex",
						"Document",
						"MenuNewIndexInPopupTableIndexes",
						320,
						(string)null);
					// NewDatabaseMenu goes to a different group and parent, but it still depends
					// on the DbObjectEditors gate.
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"NewDatabaseMenu",
						"Database",
						"CRDatabaseMenu",
						125,
						(string)null);
				}

				// If any one of these eight features is available, one notification is raised, no
				// matter how many of the others are present; this block adds no bar control.
				if (ServiceManager.Features.IsAvailable("SchemaComparerSnapshot") ||
					ServiceManager.Features.IsAvailable("SqlServerAttachDetach") ||
					ServiceManager.Features.IsAvailable("TransferDatabase") ||
					ServiceManager.Features.IsAvailable("SqlServerBackupRestoreWizard") ||
					ServiceManager.Features.IsAvailable("FindInvalidObjects") ||
					ServiceManager.Features.IsAvailable("DataExportImportModule") ||
					ServiceManager.Features.IsAvailable("DataExport") ||
					ServiceManager.Features.IsAvailable("SchemaExportImport"))
				{
					ShellApp.Notifications.Notify(126);
				}

				if (ServiceManager.Features.IsAvailable("QueryProfilerModule"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"LiveProfileMode",
						"Document",
						"SQL",
						1511,
						(string)null);
				}

				if (ServiceManager.Features.IsAvailable("SqlServerAttachDetach"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"ShowAttachDatabaseForm",
						"Database",
						"TasksMenu",
						110,
						(string)null);
				}

				if (ServiceManager.Features.IsAvailable("TransferDatabase"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"TransferDatabaseMenu",
						"Database",
						"TasksMenu",
						120,
						(string)null);
				}

				// InsertSemicolons from the SqlComplete group is added twice, once under each of
				// two parents.
				if (ServiceManager.Features.IsAvailable("AdvancedFormatting"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"InsertSemicolons",
						"SqlComplete",
						"EditAdvancedMenu",
						325,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"InsertSemicolons",
						"SqlComplete",
						"MenuPopupRefactoring",
						20,
						(string)null);
				}

				// RestoreDatabaseManu is spelled as the command identifier; StartPageWindow's
				// restore link uses the same name, so the two must stay in step.
				if (ServiceManager.Features.IsAvailable("SqlServerBackupRestoreWizard"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"BackupDatabaseMenu",
						"Database",
						"TasksMenu",
						210,
						(string)null);
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"RestoreDatabaseManu",
						"Database",
						"TasksMenu",
						220,
						(string)null);
				}

				// Either feature alone is enough, and with both present the entry is still added
				// only once.
				if (ServiceManager.Features.IsAvailable("ComparerScriptsFolder") ||
					ServiceManager.Features.IsAvailable("SchemaComparerSnapshot"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"CreateScriptsFolderOrSnapshotMenu",
						"Database",
						"TasksMenu",
						430,
						(string)null);
				}

				// This gate and group name match those used by RegisterFindInvalidObjectsHandler
				// and by the lookup in FindInvalidObjects.
				if (ServiceManager.Features.IsAvailable("FindInvalidObjects"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"FindInvalidObjects",
						"FindInvalidObjects",
						"TasksMenu",
						440,
						(string)null);
				}

				// The same EventsProfiler feature gates AddProfilerToolbar and decides the extra
				// string on the start page's ProfileServerEvents link.
				if (ServiceManager.Features.IsAvailable("EventsProfiler"))
				{
					commandBars.AddBarControl(
						CommandBarControlType.Menu,
						"ProfileServerEvents",
						"ServerEventProfiler",
						"TasksMenu",
						1010,
						(string)null);
				}
			}
		}

		/// <summary>
		/// Initializes the database diagram UI.
		/// </summary>
		public static void AddDbDiagramToolbar()
		{
			// Returns early unless flag 56 is enabled, so the toolbar is not created and nothing
			// below runs.
			if (!Text2.FeatureFlags.IsEnabled(56))
			{
				return;
			}

			// The toolbar, group and UI context names all come from DbDiagramUIConsts, resolved
			// from the container for Constants.SqlProviderId; the toolbar name created below is
			// the parent of every tool control in this method.
			var uiConsts = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<DbDiagramUIConsts>();
			var uiCtxSrv = ServiceManager.GetService<IUIContextsService>();
			var cmdBarService = ServiceManager.CommandBars;
			cmdBarService.AddCommandBar(
				CommandBarType.ToolBar,
				uiConsts.ToolbarDbDiagram,
				uiConsts.ToolbarDisplayNameDbDiagram,
				null,
				65540,
				false,
				null,
				null,
				System.Guid.Empty);
			// Binds the new diagram toolbar to the diagram UI context; CRLayoutMenu and Diagram
			// are bound to the same context at the end of the method.
			uiCtxSrv.BindCommandBar(uiConsts.ToolbarDbDiagram, uiConsts.UIContextDbDiagram);
			// NewDatabaseDiagram is added to CRFileNew and CRDatabaseMenu only when the IDE is
			// SqlStudio; the toolbar tools that follow are added in every IDE.
			if (ServiceManager.Shell.IdeType == IdeType.SqlStudio)
			{
				cmdBarService.AddBarControl(CommandBarControlType.Menu, "NewDatabaseDiagram", uiConsts.GroupDbDiagram, "CRFileNew", 1030, (string)null);
				cmdBarService.AddBarControl(CommandBarControlType.Menu, "NewDatabaseDiagram", uiConsts.GroupDbDiagram, "CRDatabaseMenu", 210, (string)null);
			}

			// The tool numbers run 510, 610 to 690, 750, 850, 910 and 920, rising in the listed
			// order.
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "SelectTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 510, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "TableTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 610, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ViewTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 620, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ProcedureTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 630, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "FunctionTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 640, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "RelationTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 650, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "VirtualRelationTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 655, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ContainerTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 660, (string)null);

			cmdBarService.AddBarControl(CommandBarControlType.Menu, "NoteTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 670, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "StampTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 680, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ImageTool", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 690, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ShowComments", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 750, (string)null);
			// ViewVRManager is the one toolbar entry taken from the Diagram group rather than from
			// uiConsts.GroupDbDiagram.
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "ViewVRManager", "Diagram", uiConsts.ToolbarDbDiagram, 850, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "Refresh", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 910, (string)null);
			cmdBarService.AddBarControl(CommandBarControlType.Menu, "StopRefresh", uiConsts.GroupDbDiagram, uiConsts.ToolbarDbDiagram, 920, (string)null);
			uiCtxSrv.BindCommandBar("CRLayoutMenu", uiConsts.UIContextDbDiagram);
			uiCtxSrv.BindCommandBar("Diagram", uiConsts.UIContextDbDiagram);
		}

		/// <summary>
		/// Initializes the monitor UI.
		/// </summary>
		public static void AddMonitorMenu()
		{
			if (ServiceManager.Features.IsAvailable("Monitor"))
			{
				ServiceManager.CommandBars.AddBarControl(
					CommandBarControlType.Menu,
					"ShowMonitor",
					"Monitor",
					"TasksMenu",
					1020,
					(string)null);
			}
		}

		/// <summary>
		/// Initializes the profiler UI.
		/// </summary>
		public static void AddProfilerToolbar()
		{
			// Returns when flag 60 is enabled, which is the reverse of the flag checks in
			// AddDbDiagramToolbar and AddDatabaseObjectMenus; AddUnitTestsMenu treats its flag 64
			// the same way as this method.
			if (Text2.FeatureFlags.IsEnabled(60))
			{
				return;
			}

			if (ServiceManager.Features.IsAvailable("EventsProfiler"))
			{
				ICommandBarService commandBars = ServiceManager.CommandBars;
				var uICtxSrv = ServiceManager.GetService<IUIContextsService>();
				// The name Profiler is bound to the Profiler context first, then used for the
				// toolbar created next and as the parent of all five controls.
				uICtxSrv.BindCommandBar("Profiler", "Profiler");
				commandBars.AddCommandBar(
					CommandBarType.ToolBar,
					"Profiler",
					SqlTraceSR.ToolbarProfiler,
					null,
					4,
					false,
					null,
					null,
					Guid.Empty);
				// ChangeTraceProperties uses the overload that takes -1 and
				// CommandBarItemFlags.AllowInMenu; the other four controls use the overload with a
				// null string.
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"ChangeTraceProperties",
					"ServerEventProfiler",
					"Profiler",
					110,
					-1,
					CommandBarItemFlags.AllowInMenu);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"StartTrace",
					"ServerEventProfiler",
					"Profiler",
					210,
					(string)null);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"StopTrace",
					"ServerEventProfiler",
					"Profiler",
					230,
					(string)null);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"ClearTraceWindow",
					"ServerEventProfiler",
					"Profiler",
					310,
					(string)null);
				commandBars.AddBarControl(
					CommandBarControlType.Menu,
					"AutoScrollWindow",
					"ServerEventProfiler",
					"Profiler",
					320,
					(string)null);
			}
		}

		/// <summary>
		/// Initializes the index manager UI.
		/// </summary>
		public static void AddIndexManagerMenu()
		{
			if (ServiceManager.Features.IsAvailable("IndexManager"))
			{
				// This entry uses the overload that takes -1 rather than a null string.
				ServiceManager.CommandBars.AddBarControl(
					CommandBarControlType.Menu,
					"ShowIndexManagerDatabaseMenu",
					"IndexManager",
					"TasksMenu",
					710,
					-1);
			}
		}

		/// <summary>
		/// Initializes the unit tests UI.
		/// </summary>
		public static void AddUnitTestsMenu()
		{
			// Skips all unit test UI when flag 64 is enabled, before the feature is even checked.
			if (Text2.FeatureFlags.IsEnabled(64))
			{
				return;
			}

			if (ServiceManager.Features.IsAvailable("UnitTests"))
			{
				ICommandBarService cmdBarTmp = ServiceManager.CommandBars;
				// Creates the UnitTests menu under CRDatabaseMenu, passing UnitTests and
				// SqlUnitTest as further arguments; the four controls below name UnitTests as
				// their parent, so this call must come first.
				cmdBarTmp.AddCommandBar(
					CommandBarType.Menu,
					"UnitTests",
					TestSupportSR.UnitTests,
					"CRDatabaseMenu",
					136,
					true,
					"UnitTests",
					"SqlUnitTest",
					Guid.Empty);
				// The two install entries use the numbers 0 and 1, and the two test entries use
				// 1010 and 1011.
				cmdBarTmp.AddBarControl(
					CommandBarControlType.Menu,
					"InstallTestingFramework",
					"SqlUnitTest",
					"UnitTests",
					0,
					(string)null);
				cmdBarTmp.AddBarControl(
					CommandBarControlType.Menu,
					"InstallSampleDatabase",
					"SqlUnitTest",
					"UnitTests",
					1,
					(string)null);
				cmdBarTmp.AddBarControl(
					CommandBarControlType.Menu,
					"ManageTests",
					"SqlUnitTest",
					"UnitTests",
					1010,
					(string)null);
				cmdBarTmp.AddBarControl(
					CommandBarControlType.Menu,
					"AddTest",
					"SqlUnitTest",
					"UnitTests",
					1011,
					(string)null);
			}
		}

		/// <summary>
		/// Initializes the command handlers.
		/// </summary>
		/// <param name="registrator">The registrator for ICommandHandler instances.</param>
		public static void RegisterFindInvalidObjectsHandler(ICommandHandlerRegistrator registrator)
		{
			// Without the feature no handler is registered, which matches the gate on the
			// FindInvalidObjects menu entry in AddDatabaseObjectMenus.
			if (ServiceManager.Features.IsAvailable("FindInvalidObjects"))
			{
				registrator.RegisterCommandHandlers(
					"FindInvalidObjects",
					"Standard",
					new CommandHandler(FindInvalidObjects),
					null);
			}
		}

		/// <summary>
		/// Finds and invokes the command that searches for invalid objects.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="state">The state.</param>
		/// <param name="arg">The argument.</param>
		private static void FindInvalidObjects(ICommand command, ref CommandStatus state, object arg)
		{
			// The command to run is looked up by name and group, replacing the command passed in;
			// the Standard-group handler therefore forwards to the FindInvalidObjects-group
			// command.
			command = ServiceManager.Commands.FindCommand("FindInvalidObjects", "FindInvalidObjects");
			if (command == null)
			{
				// If the lookup fails, an InvalidOperationException naming the command is thrown,
				// so nothing is invoked.
				throw new InvalidOperationException(string.Format("The command '{0}' was not found.", "FindInvalidObjects"));
			}

			// The command is invoked with a null argument.
			ServiceManager.Commands.InvokeCommand(command, null);
		}
	}
}

/*
 * Shows a tool window whose content is built from a StudioStartPageModel holding two pages of
 * command links: a tasks page and a DevOps page. Task links carry a command group and command
 * name, while DevOps links carry a delegate that calls MiscUtils.OpenLinkNewWindow with a fixed
 * address. Many factories run a feature check as they build the link: when the feature is missing
 * they pass a string such as Pro, Std or Ent in place of null, followed by a second fixed string.
 * The window creates the model in its constructor and disposes of it when disposed.
 */
namespace StartPage
{
	#region

	using System;
	using Devart.SytaTor;
	using Devart.SytaTor.Shell.StartPage.Model;
	using Devart.SytaTor.SqlServer;
	using Devart.Shell;
	using Devart.Shell.Common.Utils;
	using Devart.Shell.Controls;

	#endregion

	/// <summary>
	/// StartPageWindow class implementation.
	/// </summary>
	[ToolWindow(
		Name = "StartPageCaption",
		Resource = typeof(StudioSR),
		Id = "22FAD0BA-CC6D-49EE-9C0C-0A12BA977E93",
		ImageId = 23)]
	[ToolWindowLayout(RestoreVisibility = false, Pinned = true)]
	internal class StartPageWindow : ToolWindowControl
	{
		/// <summary>
		/// These are the fixed targets that the DevOps page delegates hand to
		/// MiscUtils.OpenLinkNewWindow.
		/// </summary>
		private const string PowerShellUrl = @"https://www.powershellgallery.com/packages/Devart.SytaTor.DevOpsAutomation.SqlServer";
		private const string JenkinsUrl = @"https://plugins.jenkins.io/sytator-devops-automation-for-sqlserver";
		private const string TeamCityUrl = " https://plugins.jetbrains.com/plugin/13512-sytator-devops-automation-for-sql-server";

		/// <summary>
		/// https://marketplace.atlassian.com/apps/1222228/sytator-devops-automation-for-sql-server
		/// </summary>
		private const string BambooUrl = @"https://marketplace.atlassian.com/apps/1222228/sytator-devops-automation-for-sql-server";

		private const string AzureDevOpsUrl = @"https://marketplace.visualstudio.com/items?itemName=DevartSoftware.sytator-devOps-Automation-sqlServer-extentions-tools";

		private const string DevOpsUrl = @"https://www.vendor.example/sytator/sql/database-devops";

		/// <summary>
		/// The window owns this model: it is created in the constructor and disposed only in
		/// Dispose(true).
		/// </summary>
		private readonly StudioStartPageModel model;

		/// <summary>
		/// Builds the page's links and its view. Where the view can't load, the Output pane says
		/// so and the page goes on without it.
		/// </summary>
		public StartPageWindow()
		{
			Text = StudioSR.StartPageCaption;
			model = new StudioStartPageModel();
			// Each link factory runs its feature check at this point, so a link's extra strings
			// reflect the features present when the window is constructed; links are passed in
			// argument order.
			model.AddPage(StudioSR.StartPageTasksCaption, BackupDatabase(), RestoreDatabase(), CreateCopyDatabaseLink(), GenerateScript(), AttachDatabase(), ManageIndexFragmentation(), Monitor(), UnitTestCommand(), ProfileServerEvents());
			model.AddPage(StudioSR.StartPageDevOpsCaption, PowerShellCommand(), JenkinsCommand(), TeamCityCommand(), BambooCommand(), AzureDevopsCommand(), DevopsDocumentationCommand());
			try
			{
				Controls.Add(model.CreateView());
			}
			catch (Exception e)
			{
				// Even when the view fails, the model stays assigned and is still disposed along
				// with the window.
				ServiceManager.Output.OutputErrorString(string.Format(StudioSR.StartPageViewError, e.Message) + Environment.NewLine);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The model is released only on an explicit dispose, while the base call runs in both
			// cases.
			if (disposing)
			{
				model.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Static members

		private static CommandLinkModel BackupDatabase()
		{
			// Uses the Database group and the BackupDatabaseMenu command that
			// AddDatabaseObjectMenus places in TasksMenu, with null for both trailing strings.
			return new CommandLinkModel("liBackupDatabase", MsSqlSR.BackupDatabaseCmdText, MsSqlSR.BackupDatabaseCmdTooltip, CommandLinkModel.CreateImage(1301), "Database", "BackupDatabaseMenu", null, null);
		}

		private static CommandLinkModel RestoreDatabase()
		{
			return new CommandLinkModel("liRestoreDatabase", MsSqlSR.RestoreBackupCmdText, MsSqlSR.RestoreBackupCmdToolTip, CommandLinkModel.CreateImage(1302), "Database", "RestoreDatabaseManu", null, null);
		}

		private static CommandLinkModel ManageIndexFragmentation()
		{
			// A missing IndexManager feature gives Pro and otherwise null, and the last string is
			// always Ent; the command here is ShowIndexManager, not the
			// ShowIndexManagerDatabaseMenu entry that MenuSetup adds.
			return new CommandLinkModel(
				"liManageIndexFragmentation",
				SqlIndexManagerSR.ManageIndexFragmentationCommandText,
				SqlIndexManagerSR.ManageIndexFragmentationCommandDescription,
				CommandLinkModel.CreateImage(2900),
				"IndexManager",
				"ShowIndexManager",
				ServiceManager.Features.IsAvailable("IndexManager") ? null : "Pro",
				"Ent");
		}

		private static CommandLinkModel Monitor()
		{
			// Both trailing strings are null whatever the Monitor feature state.
			return new CommandLinkModel(
				"liMonitor",
				SqlMonitorSR.StartPageCommandText,
				SqlMonitorSR.StartPageCommandDescription,
				CommandLinkModel.CreateImage(10002),
				"Monitor",
				"ShowMonitor",
				null,
				null);
		}

		private static CommandLinkModel PowerShellCommand()
		{
			// Here a delegate replaces the group and command names, and a missing DevopsSupport
			// feature gives Ent; the other DevOps links below follow the same pattern with their
			// own constants.
			return new CommandLinkModel("liPowerShell", MsSqlSR.StartPage_PowerShellName, MsSqlSR.StartPage_PowerShellDescription, CommandLinkModel.CreateImage(10701), () => MiscUtils.OpenLinkNewWindow(PowerShellUrl), ServiceManager.Features.IsAvailable("DevopsSupport") ? null : "Ent", "Ent");
		}

		private static CommandLinkModel TeamCityCommand()
		{
			return new CommandLinkModel("liTeamCity", MsSqlSR.StartPage_TeamCityName, MsSqlSR.StartPage_TeamCityDescription, CommandLinkModel.CreateImage(10703), () => MiscUtils.OpenLinkNewWindow(TeamCityUrl), ServiceManager.Features.IsAvailable("DevopsSupport") ? null : "Ent", "Ent");
		}

		private static CommandLinkModel AzureDevopsCommand()
		{
			return new CommandLinkModel("liAzureDevops", MsSqlSR.StartPage_AzureDevopsName, MsSqlSR.StartPage_AzureDevopsDescription, CommandLinkModel.CreateImage(10705), () => MiscUtils.OpenLinkNewWindow(AzureDevOpsUrl), ServiceManager.Features.IsAvailable("DevopsSupport") ? null : "Ent", "Ent");
		}

		private static CommandLinkModel BambooCommand()
		{
			return new CommandLinkModel("liBamboo", MsSqlSR.StartPage_BambooName, MsSqlSR.StartPage_BambooDescription, CommandLinkModel.CreateImage(10704), () => MiscUtils.OpenLinkNewWindow(BambooUrl), ServiceManager.Features.IsAvailable("DevopsSupport") ? null : "Ent", "Ent");
		}

		private static CommandLinkModel JenkinsCommand()
		{
			return new CommandLinkModel("liJenkins", MsSqlSR.StartPage_JenkinsName, MsSqlSR.StartPage_JenkinsDescription, CommandLinkModel.CreateImage(10702), () => MiscUtils.OpenLinkNewWindow(JenkinsUrl), ServiceManager.Features.IsAvailable("DevopsSupport") ? null : "Ent", "Ent");
		}

		private static CommandLinkModel DevopsDocumentationCommand()
		{
			// Passes an extra Features argument to OpenLinkNewWindow, and null for both feature
			// strings.
			return new CommandLinkModel("liDevopsDocumentation", MsSqlSR.StartPage_DevopsDocumentationName, MsSqlSR.StartPage_DevopsDocumentationDescription, CommandLinkModel.CreateImage(10700), () => MiscUtils.OpenLinkNewWindow(DevOpsUrl, "Features"), null, null);
		}

		/// <summary>
		/// This factory is public, unlike the others; it targets TransferDatabaseMenu under the
		/// same TransferDatabase gate that MenuSetup uses, and gives Std when the feature is
		/// missing.
		/// </summary>
		public static CommandLinkModel CreateCopyDatabaseLink()
		{
			return new CommandLinkModel("liCopyDatabase", ProviderSR.CopyDatabaseCmdText, ProviderSR.CopyDatabaseCmdToolTip, CommandLinkModel.CreateImage(4200), "Database", "TransferDatabaseMenu", ServiceManager.Features.IsAvailable("TransferDatabase") ? null : "Std", "Ent");
		}

		private static CommandLinkModel GenerateScript()
		{
			// The command is SchemaExportStartPage, and a missing SchemaExportImport feature gives
			// Std.
			return new CommandLinkModel("liGenerateScript", MsSqlSR.GenerateScriptMenuText, MsSqlSR.GenerateScriptMenuTooltip, CommandLinkModel.CreateImage(1306), "Database", "SchemaExportStartPage", ServiceManager.Features.IsAvailable("SchemaExportImport") ? null : "Std", "Ent");
		}

		private static CommandLinkModel AttachDatabase()
		{
			return new CommandLinkModel("liAttachDatabase", MsSqlSR.AttachDatabaseCmdText, MsSqlSR.AttachDatabaseCmdToolTip, CommandLinkModel.CreateImage(10000), "Database", "ShowAttachDatabaseForm", ServiceManager.Features.IsAvailable("SqlServerAttachDetach") ? null : "Std", "Ent");
		}

		private static CommandLinkModel UnitTestCommand()
		{
			// Runs AddTest from SqlUnitTest, the same command AddUnitTestsMenu places; a missing
			// UnitTests feature gives Ent.
			return new CommandLinkModel("liUnitTest", TestSupportSR.StartPageUnitTestsCmd, TestSupportSR.StartPageUnitTestsDesc, CommandLinkModel.CreateImage(10413), "SqlUnitTest", "AddTest", ServiceManager.Features.IsAvailable("UnitTests") ? null : "Ent", "Ent");
		}

		/// <summary>
		/// A missing EventsProfiler feature gives Pro, and otherwise null.
		/// </summary>
		private static CommandLinkModel ProfileServerEvents()
		{
			// This link runs the profiler's ProfileServerEvents command, the one the tasks menu
			// places too.
			return new CommandLinkModel("liProfileServerEvents", SqlTraceSR.ProfileServerEventsCommandText, SqlTraceSR.ProfileServerEventsCommandDisplayText, CommandLinkModel.CreateImage(10300), "ServerEventProfiler", "ProfileServerEvents", ServiceManager.Features.IsAvailable("EventsProfiler") ? null : "Pro", "Ent");
		}
		#endregion
	}
}

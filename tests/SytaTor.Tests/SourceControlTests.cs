using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActivityUi;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SourceControlUi;
using SourceControlUi3;
using SytaTorDocumentView;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class SourceControlTests
	{
		private const string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL);
GO
CREATE PROCEDURE dbo.ListCustomers
AS
SELECT Name FROM dbo.Customers;
GO";

		/// <summary>Adds the connection "Shop" to a server seeded with the script and makes it the current one.</summary>
		private static IDataConnection Connect(RunningShell shell)
		{
			string script = Path.Combine(shell.ConfigFolder, "seed.sql");
			File.WriteAllText(script, Seed);
			return shell.Ui(() =>
			{
				IDataConnection connection = SytaTorUtils.CreateConnection(Constants.SqlProviderId, Guid.Empty, "Shop", null,
					"Data Source=sc-" + Guid.NewGuid().ToString("N") + ";Initial Catalog=Shop;Seed Script=" + script, null, ConnectionCreationOptions.None, true);
				ServiceManager.Container.Resolve<IExplorerService>().CurrentConnection = connection;
				return connection;
			});
		}

		private static T WaitForForm<T>(RunningShell shell) where T : Form
		{
			return shell.WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
		}

		/// <summary>Runs on the shell's thread without waiting (for what opens a modal dialog).</summary>
		private static void Post(RunningShell shell, Action action)
		{
			shell.Form.BeginInvoke(action);
		}

		/// <summary>Database > Link Database to Source Control, with the Shop database and a new working-folder repository chosen.</summary>
		private static WizardForm OpenLinkWizard(RunningShell shell, string repositoryName, string repositoryFolder)
		{
			Post(shell, () => shell.MenuItem("CRDatabaseMenu", "LinkDatabaseMenu").PerformClick());
			WizardForm wizard = WaitForForm<WizardForm>(shell);
			ImageComboBoxWithActiveItem selector = shell.WaitFor(() => Find<ImageComboBoxWithActiveItem>(wizard, "versionControlSelectorControl"));
			shell.Ui(() => Find<DatabaseComboBox>(wizard).Text = "Shop");
			Post(shell, () => selector.PressButton(ButtonPredefines.Plus));
			RepositoryEditorForm editor = WaitForForm<RepositoryEditorForm>(shell);
			shell.Ui(() =>
			{
				Find<TextEdit>(editor, "edName").Text = repositoryName;
				Find<TextEdit>(editor, "edRepositoryFolder").Text = repositoryFolder;
				Find<SimpleButton>(editor, "btOk").PerformClick();
			});
			shell.WaitFor(() => Application.OpenForms.OfType<RepositoryEditorForm>().Any() ? null : "closed");
			// Next ignores a click until the page has taken the new repository in.
			shell.WaitFor(() => wizard.NextButton.Enabled ? "ready" : null);
			return wizard;
		}

		/// <summary>Links the Shop database to a new repository in the folder; the wizard opens the link's document.</summary>
		private static ActivityView Link(RunningShell shell, string repositoryFolder)
		{
			WizardForm wizard = OpenLinkWizard(shell, "Repo", repositoryFolder);
			Post(shell, () => wizard.NextButton.PerformClick());
			shell.WaitFor(() => wizard.IsDisposed || Find<Label>(wizard, "summary") != null && Find<Label>(wizard, "summary").Visible ? "done" : null);
			Post(shell, () => { if (!wizard.IsDisposed) ((Button)wizard.CancelButton).PerformClick(); });
			return ActivityView(shell, "Source Control: Shop(Shop)");
		}

		private static ActivityView ActivityView(RunningShell shell, string moniker)
		{
			return shell.WaitFor(() =>
			{
				var document = (SourceControlDocument)ServiceManager.Documents.FindDocument(moniker);
				return document == null ? null : (ActivityView)((IDocumentHost)document.Views["Design"].Control).GetViewControl(typeof(ActivityView));
			});
		}

		/// <summary>Waits until the Output pane tells that the count-th job of the action has ended; its line.</summary>
		private static string WaitForJob(RunningShell shell, string action, int count = 1)
		{
			return shell.WaitFor(() =>
			{
				string[] ends = ServiceManager.Output.Text.Split('\n').Where(l => l.Contains(": " + action + " ") && !l.Contains(" started")).ToArray();
				return ends.Length >= count ? ends[count - 1].Trim() : null;
			});
		}

		/// <summary>The rows of one of the lists of the view.</summary>
		private static List<string> Rows(RunningShell shell, ActivityView view, Func<SourceControlCommandTarget, System.Collections.IEnumerable> list)
		{
			return shell.Ui(() => list(view.GetPresenter()).Cast<ComparisonItemRow>().Select(r => r.Type + " " + r.Owner + "." + r.ObjectName + " " + r.ChangeType).OrderBy(r => r).ToList());
		}

		/// <summary>The script of an object of the Shop database, as the program reads it.</summary>
		private static string Script(RunningShell shell, IDataConnection connection, string fullName, string type)
		{
			return shell.Ui(() => connection.ConnectionSupport.CreateObjectByType(fullName, true, true, true, null, type).GetDdlText(null));
		}

		private static void Execute(RunningShell shell, IDataConnection connection, string sql)
		{
			shell.Ui(() =>
			{
				System.Data.IDbConnection database = connection.ConnectionSupport.LockIDbConnection("Shop");
				try
				{
					using (System.Data.IDbCommand command = database.CreateCommand())
					{
						command.CommandText = sql;
						command.ExecuteNonQuery();
					}
				}
				finally
				{
					connection.ConnectionSupport.UnlockIDbConnection(database);
				}
			});
		}

		/// <summary>Clicks the Refresh button at the top of the view's document.</summary>
		private static void ClickRefresh(RunningShell shell, ActivityView view)
		{
			shell.Ui(() => Find<TransparentButton>(view.Parent.Parent, "btnRefresh").PerformClick());
		}

		[Fact]
		public void ALinkedDatabaseOpensItsDocumentWhoseRefreshListsItsObjectsAsLocalChanges()
		{
			using (var shell = new RunningShell())
			{
				Connect(shell);
				string repository = Path.Combine(shell.ConfigFolder, "repository");
				ActivityView view = Link(shell, repository);
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh"));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add", "Table dbo.Customers Add" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Empty(Rows(shell, view, p => p.GetLatestItems()));
				Assert.Empty(Rows(shell, view, p => p.GetConflictItems()));
				IDatabaseToVersionControlLink link = ServiceManager.Container.Resolve<ISourceControlService>().Links.Single();
				Assert.Equal("Shop", link.Database);
				Assert.True(Directory.Exists(Path.Combine(repository, ".revisions")));
			}
		}
	
		[Fact]
		public void ARefreshSortsChangesOfTheRepositoryAsRemoteOfBothSidesAsConflictsAndOfTheDatabaseAsLocal()
		{
			using (var shell = new RunningShell())
			{
				IDataConnection connection = Connect(shell);
				string repository = Path.Combine(shell.ConfigFolder, "repository");
				Directory.CreateDirectory(repository);
				File.WriteAllText(Path.Combine(repository, "Customers.sql"), Script(shell, connection, "[Shop].[dbo].[Customers]", "Table"));
				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), Script(shell, connection, "[Shop].[dbo].[ListCustomers]", "Procedure"));
				ActivityView view = Link(shell, repository);
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh"));
				Assert.Empty(Rows(shell, view, p => p.GetCommitItems()).Concat(Rows(shell, view, p => p.GetLatestItems())).Concat(Rows(shell, view, p => p.GetConflictItems())));

				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), "CREATE PROCEDURE dbo.ListCustomers AS SELECT Name FROM dbo.Customers ORDER BY Name;");
				File.WriteAllText(Path.Combine(repository, "Customers.sql"), "CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL, City NVARCHAR(60) NULL)");
				Execute(shell, connection, "ALTER TABLE dbo.Customers ADD Phone NVARCHAR(20) NULL");
				Execute(shell, connection, "CREATE VIEW dbo.Names AS SELECT Name FROM dbo.Customers");
				ClickRefresh(shell, view);
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 2));

				Assert.Equal(new[] { "View dbo.Names Add" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Modify" }, Rows(shell, view, p => p.GetLatestItems()));
				Assert.Equal(new[] { "Table dbo.Customers Conflict" }, Rows(shell, view, p => p.GetConflictItems()));
				ITextCompareControl diff = shell.Ui(() => view.GetTextCompareHost().CompareControl);
				Assert.Contains("Phone", shell.Ui(() => diff.SourceText));
				Assert.Contains("City", shell.Ui(() => diff.TargetText));
			}
		}

		[Fact]
		public void LinkingALinkedDatabaseIsRefused()
		{
			using (var shell = new RunningShell())
			{
				Connect(shell);
				Link(shell, Path.Combine(shell.ConfigFolder, "repository"));
				WaitForJob(shell, "Refresh");
				WizardForm wizard = OpenLinkWizard(shell, "Other", Path.Combine(shell.ConfigFolder, "other"));
				Post(shell, () => wizard.NextButton.PerformClick());
				Assert.Equal(SourceControlSR.DatabaseAlreadyLinked, shell.WaitForMessage());
				shell.Ui(() => ((Button)wizard.CancelButton).PerformClick());
				Assert.Single(shell.Ui(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.ToList()));
			}
		}

		[Fact]
		public void UnlinkRemovesTheLinkOfTheCurrentDatabase()
		{
			using (var shell = new RunningShell())
			{
				Connect(shell);
				ActivityView view = Link(shell, Path.Combine(shell.ConfigFolder, "repository"));
				WaitForJob(shell, "Refresh");
				shell.Ui(() => ServiceManager.Documents.FindDocument("Source Control: Shop(Shop)").Window.Close());
				shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "NewSourceControlDocument").PerformClick());
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 2));

				Post(shell, () => shell.MenuItem("CRDatabaseMenu", "UnlinkDatabase").PerformClick());
				UnlinkDialogForm dialog = WaitForForm<UnlinkDialogForm>(shell);
				shell.Ui(() => Find<SimpleButton>(dialog, "btYes").PerformClick());
				shell.WaitFor(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.Any() ? null : "unlinked");
				Assert.DoesNotContain("Link", File.ReadAllText(Path.Combine(shell.ConfigFolder, "SourceControl", "Links.xml")).Replace("Links", string.Empty));
			}
		}
	}
}

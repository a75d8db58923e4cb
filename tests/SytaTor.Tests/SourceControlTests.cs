/*
 * End-to-end checks of the source-control feature, driven through a real shell that RunningShell
 * starts on its own UI thread. Each test connects to a private server seeded with the Shop script;
 * all but one then link the database to a folder repository through the link wizard. They go on to
 * use the document's Refresh, Commit, Get Latest, conflict, history, options and unlink actions as
 * a user would. Clicks that open modal dialogs are posted without waiting, and results are awaited
 * by polling for a form, a grid state or an Output line. A finished job is recognised by counting
 * the Output pane's end lines for its action, so each test passes the running count of Refreshes
 * or Commits it expects, and these counts must be kept in step when steps are added.
 */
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
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using CheckDependency;
using SourceControlUi;
using SytaTorDocumentView;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class SourceControlTests
	{
		/// <summary>
		/// The database every server is seeded with: one table and one procedure that reads it.
		/// Against an empty repository a fresh link therefore lists exactly two local Adds,
		/// "Procedure dbo.ListCustomers Add" and "Table dbo.Customers Add".
		/// </summary>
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

		/// <summary>Runs on the shell's thread without waiting (for what opens a modal dialog); what it throws goes where the message loop sends a user's click's.</summary>
		private static void Post(RunningShell shell, Action action)
		{
			// BeginInvoke returns at once. Invoke would block the test thread until a modal dialog
			// opened by the action had closed, so the WaitForForm that follows could never run.
			shell.Form.BeginInvoke((Action)(() =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					// A failure inside the posted delegate goes to the application's
					// thread-exception path, the same way a failing menu click's does, instead of
					// escaping the callback.
					Application.OnThreadException(e);
				}
			}));
		}

		/// <summary>Database > Link Database to Source Control, with the Shop database and a new working-folder repository chosen.</summary>
		private static WizardForm OpenLinkWizard(RunningShell shell, string repositoryName, string repositoryFolder)
		{
			// Posted because the menu item shows the wizard modally.
			Post(shell, () => shell.MenuItem("CRDatabaseMenu", "LinkDatabaseMenu").PerformClick());
			WizardForm wizard = shell.WaitForForm<WizardForm>();
			// The selector only exists once the wizard's first page has been built; the probe
			// returns null until Find locates it.
			ImageComboBoxWithActiveItem selector = shell.WaitFor(() => Find<ImageComboBoxWithActiveItem>(wizard, "versionControlSelectorControl"));
			// Choosing the database by typing its name into the combo box.
			shell.Ui(() => Find<DatabaseComboBox>(wizard).Text = "Shop");
			// The Plus button opens the repository editor as a modal dialog, hence Post rather
			// than Ui.
			Post(shell, () => selector.PressButton(ButtonPredefines.Plus));
			RepositoryEditorForm editor = shell.WaitForForm<RepositoryEditorForm>();
			shell.Ui(() =>
			{
				// The name, the folder and OK happen in one UI call, so the editor never sees a
				// half-filled state between messages.
				Find<TextEdit>(editor, "edName").Text = repositoryName;
				Find<TextEdit>(editor, "edRepositoryFolder").Text = repositoryFolder;
				Find<SimpleButton>(editor, "btOk").PerformClick();
			});
			// The editor must have left OpenForms and finished its modal loop before the wizard is
			// touched again.
			shell.WaitUntilClosed(editor);
			// Next ignores a click until the page has taken the new repository in.
			shell.WaitFor(() => wizard.NextButton.Enabled ? "ready" : null);
			return wizard;
		}

		/// <summary>Links the Shop database to a new repository of the name in the folder (in the shared model when asked); the wizard opens the link's document.</summary>
		private static ActivityView Link(RunningShell shell, string repositoryFolder, bool shared = false, string repositoryName = "Repo")
		{
			WizardForm wizard = OpenLinkWizard(shell, repositoryName, repositoryFolder);
			// The model must be chosen on the first page, before Next starts the link.
			if (shared)
				shell.Ui(() => Find<CheckEdit>(wizard, "rbShared").Checked = true);
			Post(shell, () => wizard.NextButton.PerformClick());
			// The link either closes the wizard itself or shows its summary label. Because &&
			// binds tighter than ||, the probe reads "disposed, or the label exists and is
			// visible".
			shell.WaitFor(() => wizard.IsDisposed || Find<Label>(wizard, "summary") != null && Find<Label>(wizard, "summary").Visible ? "done" : null);
			// Checked again on the UI thread, since the wizard may have closed between the poll
			// and this call; on the summary page Cancel acts as Close.
			Post(shell, () => { if (!wizard.IsDisposed) ((Button)wizard.CancelButton).PerformClick(); });
			return ActivityView(shell, "Source Control: Shop(Shop)");
		}

		/// <summary>
		/// Polls until the document with the moniker exists and its Design view hosts an
		/// ActivityView. Either one missing makes the probe return null, so WaitFor keeps trying.
		/// </summary>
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
			try
			{
				return shell.WaitFor(() =>
				{
					// An end line contains ": <action> " but not " started". The count-th one
					// (1-based) is returned. For example, after the link's own Refresh and one
					// more, count 2 waits for the second end line.
					string[] ends = ServiceManager.Output.Text.Split('\n').Where(l => l.Contains(": " + action + " ") && !l.Contains(" started")).ToArray();
					// Trim drops the '\r' that splitting on '\n' leaves on each line, so EndsWith
					// checks such as "Refresh done" match.
					return ends.Length >= count ? ends[count - 1].Trim() : null;
				});
			}
			catch (TimeoutException e)
			{
				// The whole Output text becomes the message, so a timeout shows which jobs did
				// run.
				throw new TimeoutException(shell.Ui(() => ServiceManager.Output.Text), e);
			}
		}

		/// <summary>The rows of one of the lists of the view.</summary>
		private static List<string> Rows(RunningShell shell, ActivityView view, Func<SourceControlCommandTarget, System.Collections.IEnumerable> list)
		{
			// Each item becomes "Type Owner.Name ChangeType", and the list is sorted so assertions
			// do not depend on grid order (for example "Procedure …" comes before "Table …").
			return shell.Ui(() => list(view.GetPresenter()).Cast<ComparisonItemRow>().Select(r => r.Type + " " + r.Owner + "." + r.ObjectName + " " + r.ChangeType).OrderBy(r => r).ToList());
		}

		/// <summary>The script of an object of the Shop database, as the program reads it.</summary>
		private static string Script(RunningShell shell, IDataConnection connection, string fullName, string type)
		{
			// Reads the object's DDL through the program. The drop test expects this to throw once
			// the procedure is gone.
			return shell.Ui(() => connection.ConnectionSupport.CreateObjectByType(fullName, true, true, true, null, type).GetDdlText(null));
		}

		private static void Execute(RunningShell shell, IDataConnection connection, string sql)
		{
			shell.Ui(() =>
			{
				// The borrowed connection is always handed back in the finally block, even when
				// the statement throws.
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
			// The Refresh button sits on the document's top panel, two parents above the view.
			shell.Ui(() => Find<TransparentButton>(view.Parent.Parent, "btnRefresh").PerformClick());
		}

		/// <summary>Runs the statements on the Shop database, then Refresh; the line of that (count-th) refresh.</summary>
		private static string ChangeAndRefresh(RunningShell shell, ActivityView view, IDataConnection connection, int count, params string[] statements)
		{
			// The count must include the Refresh that ran after linking. The first call after
			// LinkToNewRepository therefore passes 2, the next 3, and so on.
			foreach (string statement in statements)
				Execute(shell, connection, statement);
			ClickRefresh(shell, view);
			return WaitForJob(shell, "Refresh", count);
		}

		/// <summary>Links the Shop database to a new repository in the folder "repository" of the test (which holds the scripts of
		/// its objects as the database has them when asked); its document, once refreshed.</summary>
		private static ActivityView LinkToNewRepository(RunningShell shell, out IDataConnection connection, out string repository, bool shared = false, bool withItsScripts = false)
		{
			connection = shell.Connect(Seed, open: true);
			repository = Path.Combine(shell.ConfigFolder, "repository");
			// The files hold the program's own DDL for both seeded objects. The first Refresh then
			// sees the repository and the database as equal, and later edits to these files show
			// up as remote changes.
			if (withItsScripts)
			{
				Directory.CreateDirectory(repository);
				File.WriteAllText(Path.Combine(repository, "Customers.sql"), Script(shell, connection, "[Shop].[dbo].[Customers]", "Table"));
				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), Script(shell, connection, "[Shop].[dbo].[ListCustomers]", "Procedure"));
			}
			ActivityView view = Link(shell, repository, shared);
			// The link's first Refresh (count 1) must end before anything is read from the view.
			WaitForJob(shell, "Refresh");
			return view;
		}

		[Fact]
		public void ALinkedDatabaseOpensItsDocumentWhoseRefreshListsItsObjectsAsLocalChanges()
		{
			using (var shell = new RunningShell())
			{
				ActivityView view = LinkToNewRepository(shell, out _, out string repository);
				// The same first end line that LinkToNewRepository waited for; it must report
				// success.
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh"));
				// Separator lines of the Output pane must start at the beginning of their line.
				Assert.All(shell.Ui(() => ServiceManager.Output.Text).Split('\n').Where(l => l.Contains("------")), l => Assert.StartsWith("------", l));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add", "Table dbo.Customers Add" }, Rows(shell, view, p => p.GetCommitItems()));
				// The grid must show both rows, not just hold them in the presenter.
				Assert.Equal(2, shell.Ui(() => Find<GridControl>(view, "gridCommit").DisplayedRowCount(false)));
				// The server's name begins with "tests-" because SeededServer builds it that way,
				// so the top panel shows the linked server.
				Assert.StartsWith("tests-", shell.Ui(() => Find<Devart.SytaTor.SourceControl.Views.DocumentTopPanel>(view.Parent.Parent).SourceLine1));
				Assert.Empty(Rows(shell, view, p => p.GetLatestItems()));
				Assert.Empty(Rows(shell, view, p => p.GetConflictItems()));
				IDatabaseToVersionControlLink link = ServiceManager.Container.Resolve<ISourceControlService>().Links.Single();
				Assert.Equal("Shop", link.Database);
				// Linking to a new folder creates its .revisions folder.
				Assert.True(Directory.Exists(Path.Combine(repository, ".revisions")));
			}
		}
	
		[Fact]
		public void ARefreshSortsChangesOfTheRepositoryAsRemoteOfBothSidesAsConflictsAndOfTheDatabaseAsLocal()
		{
			using (var shell = new RunningShell())
			{
				ActivityView view = LinkToNewRepository(shell, out IDataConnection connection, out string repository, withItsScripts: true);
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh"));
				// With the repository holding the database's own scripts, none of the three lists
				// has any rows.
				Assert.Empty(Rows(shell, view, p => p.GetCommitItems()).Concat(Rows(shell, view, p => p.GetLatestItems())).Concat(Rows(shell, view, p => p.GetConflictItems())));

				// Repository side: the procedure gains ORDER BY and the table gains City.
				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), "CREATE PROCEDURE dbo.ListCustomers AS SELECT Name FROM dbo.Customers ORDER BY Name;");
				File.WriteAllText(Path.Combine(repository, "Customers.sql"), "CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL, City NVARCHAR(60) NULL)");
				// Database side: the table gains Phone and a new view appears. This is the second
				// Refresh.
				Assert.EndsWith("Refresh done", ChangeAndRefresh(shell, view, connection, 2, "ALTER TABLE dbo.Customers ADD Phone NVARCHAR(20) NULL", "CREATE VIEW dbo.Names AS SELECT Name FROM dbo.Customers"));

				// Changed only in the database gives a local Add; changed only in the repository
				// gives a remote Modify; changed on both sides gives a Conflict.
				Assert.Equal(new[] { "View dbo.Names Add" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Modify" }, Rows(shell, view, p => p.GetLatestItems()));
				Assert.Equal(new[] { "Table dbo.Customers Conflict" }, Rows(shell, view, p => p.GetConflictItems()));
				// The compare pane shows the database's text (with Phone) as source and the
				// repository's (with City) as target.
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
				LinkToNewRepository(shell, out _, out _);
				// A second wizard for the already linked Shop database, pointing at another
				// folder.
				WizardForm wizard = OpenLinkWizard(shell, "Other", Path.Combine(shell.ConfigFolder, "other"));
				Post(shell, () => wizard.NextButton.PerformClick());
				// Next is refused with a message, which RunningShell answers and records.
				Assert.Equal(SourceControlSR.DatabaseAlreadyLinked, shell.WaitForMessage());
				shell.Ui(() => ((Button)wizard.CancelButton).PerformClick());
				// The refusal adds no second link.
				Assert.Single(shell.Ui(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.ToList()));
			}
		}

		[Fact]
		public void ALinkWhoseRepositoryCannotBeMadeKeepsTheLocalFolderThatWasThereWithItsFiles()
		{
			using (var shell = new RunningShell())
			{
				shell.Connect(Seed, open: true);
				// A file placed beforehand in the folder the link would use as its working copy.
				string kept = Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop", "notes.txt");
				Directory.CreateDirectory(Path.GetDirectoryName(kept));
				File.WriteAllText(kept, "Notes");
				// A file path given as the repository folder, so the repository cannot be created
				// there.
				string notAFolder = Path.Combine(shell.ConfigFolder, "repository.txt");
				File.WriteAllText(notAFolder, "Not a folder");
				WizardForm wizard = OpenLinkWizard(shell, "Repo", notAFolder);
				Post(shell, () => wizard.NextButton.PerformClick());
				// The link fails on its summary page, whose label carries the failure text.
				Label summary = shell.WaitFor(() => Find<Label>(wizard, "summary") != null && Find<Label>(wizard, "summary").Visible ? Find<Label>(wizard, "summary") : null);
				Assert.Equal(SourceControlSR.LinkWizard_FailMsg, shell.Ui(() => summary.Text));
				shell.CloseWizard(wizard);
				Assert.Empty(shell.Ui(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.ToList()));
				// The failed link leaves the pre-existing working-copy file in place.
				Assert.True(File.Exists(kept));
			}
		}

		/// <summary>Clicks a button of the view (Commit, Get Latest, Get Local, Get Remote) as the user does.</summary>
		private static void ClickButton(RunningShell shell, ActivityView view, string name)
		{
			// Posted because a click may open a modal message or dialog, such as the data-loss
			// warning or the dependency check.
			Post(shell, () => Find<SimpleButton>(view, name).PerformClick());
		}

		/// <summary>Clicks the check cell of the rows of the view's grid whose object has the name.</summary>
		private static void Tick(RunningShell shell, ActivityView view, string grid, string name)
		{
			shell.Ui(() =>
			{
				var control = Find<GridControl>(view, grid);
				// Each grid row's Tag is its index in the grid view, so GetRow returns the item
				// behind it. DataGridView's non-public OnCellClick is invoked on the checked
				// column, so the grid's own click handling changes the tick just as a mouse click
				// would. Every row with the name is clicked.
				foreach (DataGridViewRow row in control.Rows.Cast<DataGridViewRow>().Where(r => ((ComparisonItemRow)((DevExpress.XtraGrid.Views.Grid.GridView)control.MainView).GetRow((int)r.Tag)).ObjectName == name))
					typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
						.Invoke(control, new object[] { new DataGridViewCellEventArgs(((DevExpress.XtraGrid.Views.Grid.GridView)control.MainView).Columns.Cast<GridColumn>().First(c => c.FieldName == ComparisonItemRow.CheckedField).Index, row.Index) });
			});
		}

		/// <summary>Presses OK on the progress of the job that has ended, as the document then asks.</summary>
		private static void ConfirmProgress(RunningShell shell, ActivityView view)
		{
			// The progress control's button becomes an enabled, visible "OK" once the job has
			// ended. After this click the tests wait for one more Refresh.
			Button ok = shell.WaitFor(() =>
			{
				Button button = Find<Button>(Find<ProgressUI.ProgressControl>(view.Parent.Parent), "button");
				return button.Visible && button.Enabled && button.Text == "OK" ? button : null;
			});
			shell.Ui(() => ok.PerformClick());
		}

		/// <summary>Commits the ticked local changes of the view with the comment; the Output pane's line of the commit.</summary>
		private static string Commit(RunningShell shell, ActivityView view, string comment, int count = 1)
		{
			// The comment box is filled before the click, since the commit reads it when it
			// starts.
			shell.Ui(() => Find<Control>(view, "edComment").Text = comment);
			ClickButton(shell, view, "btnCommit");
			// A count of 0 skips the wait, for commits expected to stop at a message before any
			// job line is written.
			return count == 0 ? null : WaitForJob(shell, "Commit", count);
		}

		/// <summary>Right-clicks the grid of the view on the row of the object and clicks the item of its menu.</summary>
		private static void PopupItem(RunningShell shell, ActivityView view, string grid, string name, string item)
		{
			shell.Ui(() =>
			{
				var control = (CustomGridControl)Find<GridControl>(view, grid);
				// The first row whose item has the object's name is the one right-clicked.
				DataGridViewRow row = control.Rows.Cast<DataGridViewRow>().First(r => ((ComparisonItemRow)((DevExpress.XtraGrid.Views.Grid.GridView)control.MainView).GetRow((int)r.Tag)).ObjectName == name);
				// The grid is on the screen (its window made) before the user clicks it.
				Assert.NotEqual(IntPtr.Zero, control.Handle);
				// Making a visible cell of the row current points the menu's commands at that row.
				control.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				// The menu is opened at the row's own rectangle, as a right-click there would open
				// it.
				control.PopupMenu.ShowPopup(control, control.GetRowDisplayRectangle(row.Index, false).Location);
				// The ContextMenuStrip behind the popup is read from its non-public "menu" field,
				// so its item can be clicked by its text, mnemonic "&" included.
				var menu = (ContextMenuStrip)typeof(DevExpress.XtraBars.PopupMenu).GetField("menu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control.PopupMenu);
				menu.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick();
				menu.Close();
			});
		}

		[Fact]
		public void CommitWritesTheTickedObjectsScriptsIntoTheRepositoryAsARevisionWithTheCommentThatItsHistoryLists()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository);
				// Second Refresh; the new Orders table is a local Add.
				ChangeAndRefresh(shell, view, connection, 2, "CREATE TABLE dbo.Orders (OrderId INT NOT NULL, CustomerId INT NOT NULL)");
				Tick(shell, view, "gridCommit", "Orders");
				Assert.EndsWith("Commit done", Commit(shell, view, "Orders table"));
				// A committed script is written under its type folder as "Owner.Name.sql". The
				// unticked Customers table gets no file.
				Assert.Contains("CREATE TABLE", File.ReadAllText(Path.Combine(repository, "Table", "dbo.Orders.sql")));
				Assert.False(File.Exists(Path.Combine(repository, "Table", "dbo.Customers.sql")));
				ConfirmProgress(shell, view);
				// Confirming the progress leads to a third Refresh, after which only the two
				// uncommitted seed objects remain.
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 3));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add", "Table dbo.Customers Add" }, Rows(shell, view, p => p.GetCommitItems()));

				// Orders is changed again so that it has a row in the commit grid to open its
				// history from.
				ChangeAndRefresh(shell, view, connection, 4, "ALTER TABLE dbo.Orders ADD Total INT NULL");
				PopupItem(shell, view, "gridCommit", "Orders", "View Changes &History");
				// The history document is awaited until it lists exactly one revision.
				HistoryView history = History(shell, "History: [Shop].[dbo].[Orders](Shop)", 1);
				// The first revision gets id 1 and keeps the commit's comment.
				Assert.Equal(new[] { "1 Orders table" }, shell.Ui(() => history.Revisions.Select(r => r.RevisionId + " " + r.Comment).ToArray()));
			}
		}

		[Fact]
		public void ACommitThatTheRepositoryRefusesRevertsTheScriptsItWroteIntoTheWorkingCopy()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository);
				// Without its .revisions folder the repository refuses the commit.
				Directory.Delete(Path.Combine(repository, ".revisions"), true);
				Tick(shell, view, "gridCommit", "Customers");
				Assert.EndsWith("Commit failed", Commit(shell, view, "Customers"));
				string workingCopy = Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop");
				// The refused commit leaves no file in the working copy or in the repository: the
				// script it wrote has been taken back.
				Assert.Empty(Directory.GetFiles(workingCopy, "*", SearchOption.AllDirectories));
				Assert.Empty(Directory.GetFiles(repository, "*", SearchOption.AllDirectories));
			}
		}

		[Fact]
		public void ACommitThatFailsKeepsTheFilesInTheSubfoldersOfAFolderItsRevertEmpties()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out _, out string repository);
				string workingCopy = Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop");
				// A file in a subfolder of the Table folder, which the commit would write into and
				// its revert empties.
				string kept = Path.Combine(workingCopy, "Table", "Archive", "keep.sql");
				Directory.CreateDirectory(Path.GetDirectoryName(kept));
				File.WriteAllText(kept, "-- kept");
				// Without its folder the repository takes no commit, nor gives its files back.
				Directory.Delete(repository, true);
				Tick(shell, view, "gridCommit", "Customers");
				Assert.EndsWith("Commit failed", Commit(shell, view, "Customers"));
				// The script of the failed commit is gone, while the file in the subfolder stays.
				Assert.False(File.Exists(Path.Combine(workingCopy, "Table", "dbo.Customers.sql")));
				Assert.True(File.Exists(kept));
			}
		}

		[Fact]
		public void ACommitThatFailsRevertsOnlyTheChosenItemsAndKeepsTheOtherLocalFiles()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out _, out string repository);
				// An unrelated file at the root of the working copy.
				string kept = Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop", "keep.sql");
				File.WriteAllText(kept, "-- kept");
				// Without its revisions the repository takes no commit, but still gives its files back.
				Directory.Delete(Path.Combine(repository, ".revisions"), true);
				Tick(shell, view, "gridCommit", "Customers");
				Assert.EndsWith("Commit failed", Commit(shell, view, "Customers"));
				// The revert touches only the ticked item's script, so the unrelated file
				// survives.
				Assert.True(File.Exists(kept));
			}
		}

		[Fact]
		public void InTheSharedModelARefreshComparesTheDatabaseWithTheRepositoryAndACommitChecksInItsChanges()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository, true);
				// Ticking the shared option on the first page gives the link the shared model.
				Assert.Equal(DatabaseDevelopmentModelType.Shared, shell.Ui(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.Single().WorkflowType));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add", "Table dbo.Customers Add" }, Rows(shell, view, p => p.GetCommitItems()));
				Tick(shell, view, "gridCommit", "Customers");
				Assert.EndsWith("Commit done", Commit(shell, view, "Customers"));
				// In the shared model the commit writes the table's script straight into the
				// repository folder.
				Assert.Contains("CREATE TABLE", File.ReadAllText(Path.Combine(repository, "Table", "dbo.Customers.sql")));
				ConfirmProgress(shell, view);
				// The Refresh after confirming is the second, and it leaves only the uncommitted
				// procedure.
				WaitForJob(shell, "Refresh", 2);
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add" }, Rows(shell, view, p => p.GetCommitItems()));
			}
		}

		[Fact]
		public void ACommitWithoutTheCommentThatTheRepositoryAsksForIsRefused()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository);
				Tick(shell, view, "gridCommit", "Customers");
				// An empty comment, set after the tick.
				shell.Ui(() => Find<Control>(view, "edComment").Text = string.Empty);
				ClickButton(shell, view, "btnCommit");
				// The commit stops at this message before any job starts.
				Assert.Equal(SourceControlSR.PleaseEnterComment, shell.WaitForMessage());
				// The repository still holds only its .revisions folder, and that folder is empty.
				Assert.Equal(new[] { ".revisions" }, Directory.GetFileSystemEntries(repository).Select(Path.GetFileName).ToArray());
				Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(repository, ".revisions")));
			}
		}

		[Fact]
		public void GetLatestRunsTheRepositorysScriptsOfAChangedProcedureAndAHandWrittenTableOnTheServerAfterWhichOnlyAChangedLiteralDiffers()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out IDataConnection connection, out string repository, withItsScripts: true);
				// The repository's procedure gains a comment line, a literal "Name: " and ORDER
				// BY.
				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), "CREATE PROCEDURE dbo.ListCustomers AS -- don't count them\r\nSELECT N'Name: ' + Name FROM dbo.Customers ORDER BY Name;");
				// A table script that exists only in the repository.
				File.WriteAllText(Path.Combine(repository, "Orders.sql"), "CREATE TABLE dbo.Orders (OrderId INT NOT NULL, Total INT NULL);");
				ClickRefresh(shell, view);
				// Second Refresh: both objects are now remote changes.
				WaitForJob(shell, "Refresh", 2);
				Tick(shell, view, "gridGetLatest", "ListCustomers");
				Tick(shell, view, "gridGetLatest", "Orders");
				ClickButton(shell, view, "btnGetLatest");
				Assert.EndsWith("Get Latest done", WaitForJob(shell, "Get Latest"));
				// Get Latest ran the repository's procedure script on the server.
				Assert.Contains("ORDER BY Name", Script(shell, connection, "[Shop].[dbo].[ListCustomers]", "Procedure"));
				ConfirmProgress(shell, view);
				// The Refresh after confirming is the third, and it finds no difference in any
				// list.
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 3));
				Assert.Empty(Rows(shell, view, p => p.GetCommitItems()).Concat(Rows(shell, view, p => p.GetLatestItems())).Concat(Rows(shell, view, p => p.GetConflictItems())));
				// The table taken from the repository has exactly one script in the working copy,
				// found in any subfolder.
				Assert.Single(Directory.GetFiles(Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop"), "*Orders.sql", SearchOption.AllDirectories));
				// Only the space after "Name:" in the literal differs from the repository. The
				// change must still show as a local Modify, so literal text counts as a
				// difference.
				ChangeAndRefresh(shell, view, connection, 4, "ALTER PROCEDURE dbo.ListCustomers AS -- don't count them\r\nSELECT N'Name:' + Name FROM dbo.Customers ORDER BY Name;");
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Modify" }, Rows(shell, view, p => p.GetCommitItems()));
			}
		}

		[Fact]
		public void GetLocalMakesAConflictALocalChangeAndGetRemoteARemoteOneThatGetLatestApplies()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out IDataConnection connection, out string repository, withItsScripts: true);
				File.WriteAllText(Path.Combine(repository, "ListCustomers.sql"), "CREATE PROCEDURE dbo.ListCustomers AS SELECT Name FROM dbo.Customers ORDER BY Name;");
				File.WriteAllText(Path.Combine(repository, "Customers.sql"), "CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL, City NVARCHAR(60) NULL)");
				// Both objects now change on both sides: the table gains Phone on the server and
				// City in the repository, and the procedure is recreated differently on each side.
				ChangeAndRefresh(shell, view, connection, 2, "ALTER TABLE dbo.Customers ADD Phone NVARCHAR(20) NULL", "DROP PROCEDURE dbo.ListCustomers", "CREATE PROCEDURE dbo.ListCustomers AS SELECT CustomerId, Name FROM dbo.Customers;");
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Conflict", "Table dbo.Customers Conflict" }, Rows(shell, view, p => p.GetConflictItems()));

				// Each item is ticked just before its button, so Take Mine acts on the procedure
				// only and Take Theirs on the table only.
				Tick(shell, view, "gridConflict", "ListCustomers");
				ClickButton(shell, view, "btnTakeMine");
				Tick(shell, view, "gridConflict", "Customers");
				ClickButton(shell, view, "btnTakeTheirs");
				// The two resolutions run on their own, so the test polls until the conflict list
				// is empty.
				shell.WaitFor(() => view.GetPresenter().GetConflictItems().Count == 0 ? "resolved" : null);
				// Take Mine turns the conflict into a local change, and Take Theirs turns it into
				// a remote one.
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Modify" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Equal(new[] { "Table dbo.Customers Modify" }, Rows(shell, view, p => p.GetLatestItems()));

				Tick(shell, view, "gridGetLatest", "Customers");
				ClickButton(shell, view, "btnGetLatest");
				// Applying the repository's table asks about data loss first; RunningShell answers
				// yes.
				Assert.Equal(SourceControlSR.WarningOperationCanCauseLossOfData, shell.WaitForMessage());
				Assert.EndsWith("Get Latest done", WaitForJob(shell, "Get Latest"));
				// The server's table now matches the repository, with City and without Phone.
				string table = Script(shell, connection, "[Shop].[dbo].[Customers]", "Table");
				Assert.Contains("City", table);
				Assert.DoesNotContain("Phone", table);
			}
		}

		[Fact]
		public void ADropOnTheServerIsALocalRemoveThatCommitTakesOutOfTheRepositoryAndADeletedScriptARemoteOneThatGetLatestDrops()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out IDataConnection connection, out string repository, withItsScripts: true);
				// A script deleted from the repository and a table dropped on the server.
				File.Delete(Path.Combine(repository, "ListCustomers.sql"));
				ChangeAndRefresh(shell, view, connection, 2, "DROP TABLE dbo.Customers");
				// A drop on the server is a local Remove, and a deleted script is a remote Remove.
				Assert.Equal(new[] { "Table dbo.Customers Remove" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Remove" }, Rows(shell, view, p => p.GetLatestItems()));

				Tick(shell, view, "gridCommit", "Customers");
				Assert.EndsWith("Commit done", Commit(shell, view, "No customers"));
				// The commit deletes the table's script from the repository folder, where
				// withItsScripts had written it.
				Assert.False(File.Exists(Path.Combine(repository, "Customers.sql")));
				ConfirmProgress(shell, view);
				// Third Refresh, after the confirmation.
				WaitForJob(shell, "Refresh", 3);
				Tick(shell, view, "gridGetLatest", "ListCustomers");
				ClickButton(shell, view, "btnGetLatest");
				Assert.EndsWith("Get Latest done", WaitForJob(shell, "Get Latest"));
				// Get Latest dropped the procedure, so reading its script fails.
				Assert.ThrowsAny<Exception>(() => Script(shell, connection, "[Shop].[dbo].[ListCustomers]", "Procedure"));
			}
		}

		/// <summary>The history view of the document of the moniker, once it lists the count of revisions.</summary>
		private static HistoryView History(RunningShell shell, string moniker, int count)
		{
			// Polls until the history document exists, contains a HistoryView, and lists exactly
			// count revisions, so a half-filled list is never read.
			return shell.WaitFor(() =>
			{
				IDocument document = ServiceManager.Documents.FindDocument(moniker);
				HistoryView found = document == null ? null : Find<HistoryView>((Control)document.Views["Design"].Control);
				return found != null && found.Revisions.Count == count ? found : null;
			});
		}

		/// <summary>Selects the revisions of the history view, right-clicks them and clicks the item of the menu; the comparison document of the name that it opens, once compared.</summary>
		private static ComparisonDocument CompareRevisions(RunningShell shell, HistoryView history, string item, string name, params string[] revisions)
		{
			shell.Ui(() =>
			{
				var grid = Find<GridControl>(history, "gcRevisions");
				var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
				// The grid's window must exist for the row selection to take.
				Assert.NotEqual(IntPtr.Zero, grid.Handle);
				grid.ClearSelection();
				foreach (DataGridViewRow row in grid.Rows)
					row.Selected = revisions.Contains(((IRevision)view.GetRow((int)row.Tag)).RevisionId);
				// The grid view's PopupMenuShowing handlers are fetched from the event's
				// non-public field and invoked directly with fresh arguments. They fill the menu
				// without showing it.
				var menu = new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs(null, System.Drawing.Point.Empty);
				((MulticastDelegate)typeof(DevExpress.XtraGrid.Views.Grid.GridView).GetField("PopupMenuShowing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view))
					.DynamicInvoke(view, menu);
				// Exactly one visible item may carry the caption.
				menu.Menu.Items.Single(i => i.Visible && i.Caption == item).PerformClick();
			});
			// The comparison document is awaited by name until its result has rows, that is, until
			// the compare has ended.
			return shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ComparisonDocument>().FirstOrDefault(d => d.Name == name && d.Result.Count > 0));
		}

		private static string[] States(RunningShell shell, ComparisonDocument document)
		{
			// An object present on only one side has no Source, so its Target's name is used. The
			// lines are sorted for a fixed order.
			return shell.Ui(() => document.Result.Select(o => (o.Source ?? o.Target).Name + " " + o.State).OrderBy(x => x).ToArray());
		}

		[Fact]
		public void TheHistoryOfTheDatabaseComparesTwoRevisionsAndARevisionWithTheDatabase()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				ActivityView view = LinkToNewRepository(shell, out IDataConnection connection, out _);
				// Commit Changes from the Database menu starts a second Refresh and ticks every
				// local change.
				shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "CommitChanges").PerformClick());
				WaitForJob(shell, "Refresh", 2);
				Assert.True(shell.Ui(() => view.GetPresenter().GetCommitItems().All(i => i.Checked)));
				Assert.EndsWith("Commit done", Commit(shell, view, "First"));
				ConfirmProgress(shell, view);
				WaitForJob(shell, "Refresh", 3);
				// The procedure is recreated with another body (fourth Refresh) and committed
				// alone as the second revision.
				ChangeAndRefresh(shell, view, connection, 4, "DROP PROCEDURE dbo.ListCustomers", "CREATE PROCEDURE dbo.ListCustomers AS SELECT CustomerId, Name FROM dbo.Customers;");
				Tick(shell, view, "gridCommit", "ListCustomers");
				Assert.EndsWith("Commit done", Commit(shell, view, "Second", 2));

				shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "ChangesHistory").PerformClick());
				// The database's history is awaited until both revisions are listed.
				HistoryView history = History(shell, "History: [Shop](Shop)", 2);
				ComparisonDocument revisions = CompareRevisions(shell, history, SourceControlSR.CompareRevisions, "1 vs 2", "1", "2");
				// Between revisions 1 and 2 only the procedure differs, and the target text
				// carries revision 2's new column list.
				Assert.Equal(new[] { "Customers Equal", "ListCustomers Different" }, States(shell, revisions));
				Assert.Contains("CustomerId, Name", shell.Ui(() => Find<TextCompareHostControl>((Control)revisions.Views["Design"].Control).CompareControl.TargetText));

				// The server table changes without a Refresh, so only the comparison with the
				// database can see it.
				Execute(shell, connection, "ALTER TABLE dbo.Customers ADD Phone NVARCHAR(20) NULL");
				ComparisonDocument database = CompareRevisions(shell, history, SourceControlSR.CompareWithDatabase, "2 vs Shop", "2");
				// Revision 2 against the database: the table differs, the procedure is equal.
				Assert.Equal(new[] { "Customers Different", "ListCustomers Equal" }, States(shell, database));
			}
		}

		/// <summary>Types the value into the Value cell of the option of the caption in an options grid, as the user edits it.</summary>
		private static void SetOption(Control grid, string caption, string value)
		{
			var options = (DataGridView)grid;
			// The grid's window must exist before a cell can be edited.
			Assert.NotEqual(IntPtr.Zero, options.Handle);
			// The Value cell (column 1) of the single row whose first column holds the caption.
			options.CurrentCell = options.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == caption).Cells[1];
			// BeginEdit creates the editing control; its text is replaced, and EndEdit commits the
			// value to the cell as typing would.
			options.BeginEdit(true);
			options.EditingControl.Text = value;
			options.EndEdit();
		}

		private static string Option(Control grid, string caption)
		{
			// Reads the Value cell of the row with the caption, as a string.
			return (string)((DataGridView)grid).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == caption).Cells[1].Value;
		}

		[Fact]
		public void TheGlobalOptionsGiveANewLinkItsSettingsWhichItsSettingsDialogChanges()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				shell.Connect(Seed, open: true);
				Form options = shell.OpenOptions();
				shell.Ui(() =>
				{
					ListBox pages = Find<ListBox>(options, "pages");
					// The options dialog shows one page at a time, chosen by its name in the list.
					pages.SelectedItem = pages.Items.Cast<object>().Single(p => p.ToString() == "Source Control");
					SetOption(Find<DataGridView>(Find<SourceControlOptionsPage>(options), "options"), SourceControlSR.Option_IncludeDependencies, "False");
					Find<Button>(options, "close").PerformClick();
				});
				shell.WaitUntilClosed(options);
				// Closing the dialog stores the value as a boolean under the SourceControl group.
				Assert.Equal(false, shell.Ui(() => ServiceManager.Options.GetValue("SourceControl", "IncludeDependencies")));
				// The group, made now, is on its page only.
				options = shell.OpenOptions();
				Assert.Equal(new[] { "Shell", "Source Control", "Code Analysis", "Keyboard" }, shell.Ui(() => Find<ListBox>(options, "pages").Items.Cast<object>().Select(p => p.ToString()).ToArray()));
				shell.Ui(() => options.Close());

				// A link made after the change takes the global setting as its own.
				ActivityView view = Link(shell, Path.Combine(shell.ConfigFolder, "repository"));
				WaitForJob(shell, "Refresh");
				// Posted because the settings dialog is modal.
				Post(shell, () => Find<TransparentButton>(view.Parent.Parent, "btnSettings").PerformClick());
				SourceControlDocumentOptionsForm settings = shell.WaitForForm<SourceControlDocumentOptionsForm>();
				shell.Ui(() =>
				{
					DataGridView grid = Find<DataGridView>(settings, "options");
					Assert.Equal("False", Option(grid, SourceControlSR.Option_IncludeDependencies));
					// A new link's working copy folder is Repositories\Shop\Shop under the config
					// folder.
					Assert.Equal(Path.Combine(shell.ConfigFolder, "Repositories", "Shop", "Shop"), Option(grid, SourceControlSR.Option_SourceFolderPathCaption));
					SetOption(grid, SourceControlSR.Option_IncludeDependencies, "True");
					settings.Close();
				});
				IDatabaseToVersionControlLink link = ServiceManager.Container.Resolve<ISourceControlService>().Links.Single();
				// The link's options are saved in a folder named after its id.
				string saved = Path.Combine(shell.ConfigFolder, "SourceControl", link.Id.ToString("N"), "Options.xml");
				// The file is polled for, since it is written after the dialog closes.
				shell.WaitFor(() => File.Exists(saved) ? saved : null);
				Assert.Contains("<Option Name=\"IncludeDependencies\">True</Option>", File.ReadAllText(saved));
			}
		}

		[Fact]
		public void ACommitOfAnObjectAsksToIncludeTheObjectsItDependsOn()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository);
				// A view that reads a new table, both still uncommitted.
				ChangeAndRefresh(shell, view, connection, 2, "CREATE TABLE dbo.Orders (OrderId INT NOT NULL, Total INT NULL)", "CREATE VIEW dbo.LargeOrders AS SELECT OrderId FROM dbo.Orders WHERE Total > 100");
				// Only the view is ticked, so the commit has to ask about the table it depends on.
				Tick(shell, view, "gridCommit", "LargeOrders");
				shell.Ui(() => Find<Control>(view, "edComment").Text = "Large orders");
				ClickButton(shell, view, "btnCommit");
				CheckDependencyForm dependencies = shell.WaitForForm<CheckDependencyForm>();
				// The dependency dialog lists the table as the one missing object.
				Assert.Equal(new[] { "Table dbo.Orders" }, shell.Ui(() => Find<ListBox>(dependencies, "objects").Items.Cast<string>().ToArray()));
				shell.Ui(() => Find<SimpleButton>(dependencies, "btOk").PerformClick());
				Assert.EndsWith("Commit done", WaitForJob(shell, "Commit"));
				// Accepting the dialog commits the view together with its table, while the
				// unticked Customers table stays out.
				Assert.True(File.Exists(Path.Combine(repository, "View", "dbo.LargeOrders.sql")));
				Assert.True(File.Exists(Path.Combine(repository, "Table", "dbo.Orders.sql")));
				Assert.False(File.Exists(Path.Combine(repository, "Table", "dbo.Customers.sql")));
			}
		}

		[Fact]
		public void WithoutAValidatedLicenceCommitHistoryAndTheLinksSettingsEndAtTheLicenceCheck()
		{
			using (var shell = new RunningShell())
			{
				// The expected refusal is the default message of a licence exception for the
				// product's type.
				string refusal = new System.ComponentModel.LicenseException(typeof(Branding.ProductInfoBranding)).Message;
				IDataConnection connection;
				string repository;
				ActivityView view = LinkToNewRepository(shell, out connection, out repository);
				Tick(shell, view, "gridCommit", "Customers");
				Commit(shell, view, "Customers", 0);
				// The commit, the history and the link's settings each stop with the same message,
				// counted as the first, second and third.
				Assert.Equal(refusal, shell.WaitForMessage());
				Post(shell, () => shell.MenuItem("CRDatabaseMenu", "ChangesHistory").PerformClick());
				Assert.Equal(refusal, shell.WaitForMessage(2));
				Post(shell, () => Find<TransparentButton>(view.Parent.Parent, "btnSettings").PerformClick());
				Assert.Equal(refusal, shell.WaitForMessage(3));
				// No history or settings document has opened beside the source-control one.
				Assert.Equal(new[] { "Source Control: Shop(Shop)" }, shell.Ui(() => ServiceManager.Documents.Documents.Select(d => d.Moniker).ToArray()));
				// The refused commit wrote no file into the repository.
				Assert.Empty(Directory.GetFiles(repository, "*", SearchOption.AllDirectories));
			}
		}

		[Fact]
		public void UnlinkRemovesTheLinkOfTheCurrentDatabaseAndClosesItsDocumentSoThatLinkingAgainOpensANewOne()
		{
			using (var shell = new RunningShell())
			{
				LinkToNewRepository(shell, out _, out _);
				// The link's id, used at the end to find its settings folder.
				Guid removed = shell.Ui(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.Single().Id);
				// The link's document is closed, and the menu item opens it again with a second
				// Refresh.
				shell.Ui(() => ServiceManager.Documents.FindDocument("Source Control: Shop(Shop)").Window.Close());
				shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "NewSourceControlDocument").PerformClick());
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 2));
				ActivityView linked = ActivityView(shell, "Source Control: Shop(Shop)");
				// A row clicked: the document closes while its grid has the focus.
				shell.Ui(() =>
				{
					var grid = Find<GridControl>(linked, "gridCommit");
					grid.Focus();
					grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				});

				// Posted because Unlink asks in a modal dialog.
				Post(shell, () => shell.MenuItem("CRDatabaseMenu", "UnlinkDatabase").PerformClick());
				UnlinkDialogForm dialog = shell.WaitForForm<UnlinkDialogForm>();
				Control no = shell.Ui(() => Find<SimpleButton>(dialog, "btNo"));
				// The No button must lie fully inside the dialog's client area.
				Assert.True(shell.Ui(() => dialog.ClientRectangle.Contains(dialog.RectangleToClient(no.RectangleToScreen(no.ClientRectangle)))), "No is outside the window");
				shell.Ui(() => Find<SimpleButton>(dialog, "btYes").PerformClick());
				// The link is removed in the background, so the test polls until none are left.
				shell.WaitFor(() => ServiceManager.Container.Resolve<ISourceControlService>().Links.Any() ? null : "unlinked");
				// Once the "Links" text is removed, no "Link" remains in the saved list, so no
				// link entry survives.
				Assert.DoesNotContain("Link", File.ReadAllText(Path.Combine(shell.ConfigFolder, "SourceControl", "Links.xml")).Replace("Links", string.Empty));
				// Unlinking closed the document of the removed link.
				Assert.Empty(shell.Ui(() => ServiceManager.Documents.Documents.ToList()));

				// Linking again opens a new document, whose first Refresh is the third in the
				// Output pane.
				Assert.NotSame(linked, Link(shell, Path.Combine(shell.ConfigFolder, "other"), repositoryName: "Other"));
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh", 3));
				// The removed link's settings folder has been deleted.
				Assert.False(Directory.Exists(Path.Combine(shell.ConfigFolder, "SourceControl", removed.ToString("N"))));
			}
		}
	}
}

/*
 * Tests the index fragmentation manager against a server seeded with the Shop database. Seed
 * builds tables of different sizes and sets each index's fragmentation. Open connects, sets the
 * manager's options, opens its document from Database > Tasks and waits for the first analysis.
 * The helpers then click buttons, raise protected event methods by reflection where a control
 * offers no public click, and read the action and no-action grids as "IndexName value" strings.
 * All control access goes through shell.Ui, and every wait goes through WaitFor, which treats a
 * non-null result as done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.IndexManager;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class IndexManagerTests
	{
		/// <summary>
		/// Orders holds 2000 rows and Notes long texts, so their indexes span pages; Tiny's one row fits
		/// one. The fragmentation of each index is what the seed sets in sys.dm_db_index_physical_stats;
		/// Tools's, which it doesn't set, is 0.
		/// </summary>
		private static readonly string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Orders (OrderId INT NOT NULL CONSTRAINT PK_Orders PRIMARY KEY, CustomerId INT NOT NULL, Total INT NOT NULL);
CREATE INDEX IX_Orders_CustomerId ON dbo.Orders (CustomerId);
CREATE INDEX IX_Orders_Total ON dbo.Orders (Total);
CREATE TABLE dbo.Notes (NoteId INT NOT NULL CONSTRAINT PK_Notes PRIMARY KEY, Body NTEXT NOT NULL);
CREATE TABLE dbo.Tiny (Id INT NOT NULL CONSTRAINT PK_Tiny PRIMARY KEY);
CREATE TABLE dbo.Tools (ToolId INT NOT NULL CONSTRAINT PK_Tools PRIMARY KEY);
CREATE TABLE dbo.Digits (d INT NOT NULL);
GO
INSERT INTO dbo.Digits (d) VALUES (0), (1), (2), (3), (4), (5), (6), (7), (8), (9);
INSERT INTO dbo.Orders (OrderId, CustomerId, Total)
  SELECT a.d * 1000 + b.d * 100 + c.d * 10 + e.d, (b.d * 10 + e.d) % 97, c.d * 7 FROM dbo.Digits a CROSS JOIN dbo.Digits b CROSS JOIN dbo.Digits c CROSS JOIN dbo.Digits e WHERE a.d < 2;
INSERT INTO dbo.Notes (NoteId, Body) SELECT d, N'" + new string('x', 3000) + @"' FROM dbo.Digits;
INSERT INTO dbo.Tiny (Id) VALUES (1);
" + Fragmentation("PK_Orders", "45.5") + Fragmentation("IX_Orders_CustomerId", "12.25") + Fragmentation("IX_Orders_Total", "3")
			+ Fragmentation("PK_Notes", "60") + Fragmentation("PK_Tiny", "80") + "GO";

		/// <summary>
		/// Builds one INSERT … SELECT that writes the percent for every sys.indexes row with that
		/// name in the current database. The percent is pasted in as a numeric literal, so "45.5"
		/// goes in unquoted.
		/// </summary>
		private static string Fragmentation(string index, string percent)
		{
			return "INSERT INTO sys.dm_db_index_physical_stats (database_id, object_id, index_id, avg_fragmentation_in_percent)\n"
				+ "  SELECT DB_ID(), object_id, index_id, " + percent + " FROM sys.indexes WHERE name = N'" + index + "';\n";
		}

		/// <summary>
		/// Makes the seeded server's connection the current one, sets the index manager's options (an
		/// index of 2 pages or more is worth fixing, and the rest as given), runs Database > Tasks >
		/// Manage Index Fragmentation and waits for the analysis.
		/// </summary>
		private static IndexManagerView Open(RunningShell shell, Action<IndexManagerOptions> setOptions = null)
		{
			shell.Connect(Seed);
			shell.Ui(() =>
			{
				var options = (IndexManagerOptions)ServiceManager.Options.GetOptionGroup("SqlIndexManagerOptions");
				options.MinimumIndexSize = 2;
				// setOptions runs after MinimumIndexSize is set, so a caller may override that
				// value too. It also runs before the menu click, so the first analysis already
				// uses the options.
				setOptions?.Invoke(options);
				// Each menu level is dropped down in turn before the nested item is clicked.
				shell.MenuItem("CRDatabaseMenu").ShowDropDown();
				shell.MenuItem("CRDatabaseMenu", "TasksMenu").ShowDropDown();
				shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowIndexManagerDatabaseMenu").PerformClick();
			});
			IDocument document = shell.WaitFor(() => ServiceManager.Documents.FindDocument("Index Manager: Shop (Shop)"));
			IndexManagerView view = shell.Ui(() => Find<IndexManagerView>(document.Window.ActiveView.Control));
			WaitForAnalysis(shell, view);
			return view;
		}

		private static void WaitForAnalysis(RunningShell shell, IndexManagerView view, int actionRows = -1)
		{
			// The analysis counts as done when the presenter is idle, Refresh is enabled and
			// either grid has a row. With actionRows at zero or more, the action grid must also
			// hold exactly that many rows. This tells a refresh's results apart from those already
			// shown: after a fix, for example, the test waits for 0 rows where there were 3.
			shell.WaitFor(() => !view.Presenter.IsBusy && Find<Button>(view, "btRefresh").Enabled && view.Presenter.ActionItemsCount + view.Presenter.NoActionItemsCount > 0
				&& (actionRows < 0 || view.Presenter.ActionItemsCount == actionRows) ? view : null);
		}

		private static void Click(RunningShell shell, IndexManagerView view, string button)
		{
			shell.Ui(() => Find<Button>(view, button).PerformClick());
		}

		/// <summary>Raises a protected event method of a control, as the user's click or double-click does.</summary>
		private static void Raise(Control control, string method)
		{
			// Looks up a non-public instance method by name and calls it with EventArgs.Empty.
			// When no such method exists, GetMethod returns null and the call throws
			// NullReferenceException.
			control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>Clicks the "Action required" box, which checks every index that needs action.</summary>
		private static void CheckAll(RunningShell shell, IndexManagerView view)
		{
			// CheckBox has no PerformClick, so its OnClick is raised directly.
			shell.Ui(() => Raise(Find<CheckBox>(view, "chkIncludeAllAction"), "OnClick"));
		}

		/// <summary>Checks every index that needs action and clicks Fix; returns when the fix ends.</summary>
		private static void FixAll(RunningShell shell, IndexManagerView view)
		{
			CheckAll(shell, view);
			Click(shell, view, "btFix");
			// The fix counts as ended once the presenter is idle and the Fix button shows its
			// resource text again.
			shell.WaitFor(() => !view.Presenter.IsBusy && Find<Button>(view, "btFix").Text == Devart.SytaTor.SqlServer.SqlIndexManagerRes.IndexManagerView_btFix_Text ? view : null);
		}

		private static DataRow[] Rows(RunningShell shell, IndexManagerView view, string grid)
		{
			return shell.Ui(() => ((DataTable)Find<DevExpress.XtraGrid.GridControl>(view, grid).DataSource).Rows.Cast<DataRow>().ToArray());
		}

		/// <summary>Index name and one column of each row of the grid.</summary>
		private static string[] Rows(RunningShell shell, IndexManagerView view, string grid, string column)
		{
			// Action type and result are cast to their enums so rows read "PK_Notes Rebuild" or
			// "PK_Notes Completed". The object cast gives the nested conditional branches a common
			// type, and any other column prints as stored.
			return Rows(shell, view, grid).Select(r => r[IndexManagerPresenter.ColIndexName] + " " + (column == IndexManagerPresenter.ColActionType ? (IndexActionType)r[column]
				: column == IndexManagerPresenter.ColResult ? (object)(OperationStatus)r[column] : r[column])).ToArray();
		}

		[Fact]
		public void TheAnalysisSortsTheIndexesByTheThresholdsAndLeavesSmallOnesAlone()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				// With the thresholds seen here (10% to reorganize, 30% to rebuild), PK_Notes at
				// 60 and PK_Orders at 45.5 are rebuilt and IX_Orders_CustomerId at 12.25 is
				// reorganized. IX_Orders_Total at 3 stays below 10, and PK_Tiny's 80 is ignored
				// because the index is under 2 pages.
				Assert.Equal(new[] { "PK_Notes Rebuild", "IX_Orders_CustomerId Reorganize", "PK_Orders Rebuild" }, Rows(shell, view, "gcAction", IndexManagerPresenter.ColActionType));
				Assert.Equal(new[] { "IX_Orders_Total Fragmentation < 10%", "PK_Tiny Size < 2 pages", "PK_Tools Size < 2 pages" }, Rows(shell, view, "gcNoAction", IndexManagerPresenter.ColReason));
				// Orders has 2000 rows because the filter lets only a.d of 0 and 1 through: 2 × 10
				// × 10 × 10, with OrderId running from 0 to 1999 without repeats. Notes has one
				// row per digit, so 10.
				Assert.Equal(new[] { "PK_Notes 10", "IX_Orders_CustomerId 2000", "PK_Orders 2000" }, Rows(shell, view, "gcAction", IndexManagerPresenter.ColPartitionRowCount));
			}
		}

		[Fact]
		public void OpeningTheDatabaseListStartsNoAnalysisAndKeepsTheDocumentsName()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				// Dropping down the database list must neither start an analysis nor open a second
				// Index Manager document.
				shell.Ui(() => Raise(Find<Devart.SytaTor.Controls.DatabaseComboBox>(view, "cbDatabase"), "OnDropDown"));
				Assert.False(shell.Ui(() => view.Presenter.IsBusy));
				Assert.Equal(new[] { "Index Manager: Shop (Shop)" }, shell.Ui(() => ServiceManager.Documents.Select(d => d.Moniker).Where(m => m.StartsWith("Index Manager")).ToArray()));
			}
		}

		[Fact]
		public void AFixRebuildsOrReorganizesTheCheckedIndexesOnTheServer()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				FixAll(shell, view);
				Assert.All(Rows(shell, view, "gcAction", IndexManagerPresenter.ColResult), row => Assert.EndsWith(" " + OperationStatus.Completed, row));

				// The server's figures for the fixed indexes are gone; the others are as they were.
				Click(shell, view, "btRefresh");
				// Waiting for 0 action rows tells the refreshed analysis apart from the three rows
				// shown before the fix.
				WaitForAnalysis(shell, view, 0);
				Assert.Equal(new[] { "PK_Notes 0", "IX_Orders_CustomerId 0", "IX_Orders_Total 3", "PK_Orders 0", "PK_Tiny 80", "PK_Tools 0" }, Rows(shell, view, "gcNoAction", IndexManagerPresenter.ColFragmentation));
			}
		}

		[Fact]
		public void TheScriptRebuildsWithTheOptionsAndOnlineOnlyWhereTheIndexAllowsIt()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell, options => options.SortInTempdb = options.Online = true);
				CheckAll(shell, view);
				// Only PK_Orders gets ONLINE = ON. PK_Notes, whose table holds the NTEXT column,
				// gets SORT_IN_TEMPDB alone, and the reorganize takes neither option. The
				// statements follow the action-grid order, each followed by GO.
				string script = "ALTER INDEX [PK_Notes] ON [dbo].[Notes] REBUILD WITH (SORT_IN_TEMPDB = ON);" + Environment.NewLine + "GO" + Environment.NewLine
					+ "ALTER INDEX [IX_Orders_CustomerId] ON [dbo].[Orders] REORGANIZE;" + Environment.NewLine + "GO" + Environment.NewLine
					+ "ALTER INDEX [PK_Orders] ON [dbo].[Orders] REBUILD WITH (SORT_IN_TEMPDB = ON, ONLINE = ON);" + Environment.NewLine + "GO" + Environment.NewLine;

				Click(shell, view, "btScriptChanges");
				ISqlDocument document = shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ISqlDocument>().FirstOrDefault());
				Assert.Equal(script, shell.Ui(() => document.Text));

				// The second entry of the Script Changes drop-down is expected to put the same
				// script on the clipboard, so the test waits until the clipboard holds text.
				var toClipboard = shell.Ui(() => Find<DevExpress.XtraEditors.DropDownButton>(view, "btScriptChanges").DropDownControl.ItemLinks[1]);
				shell.Ui(() => toClipboard.PerformClick());
				Assert.Equal(script, shell.WaitFor(() => Clipboard.ContainsText() ? Clipboard.GetText() : null));
			}
		}

		[Fact]
		public void ExportToCsvWritesTheIndexesThatNeedActionWithTheirReasons()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				string file = Path.Combine(shell.ConfigFolder, "indexes.csv");
				shell.Form.BeginInvoke((Action)Find<Button>(view, "btExportToCsv").PerformClick);
				Form dialog = shell.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != shell.Form));
				shell.Ui(() =>
				{
					// The dialog's file name box holds the name the program proposes: "Shop <date> <time>.csv".
					ComboBox name = dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown);
					Assert.StartsWith("Shop ", name.Text);
					name.Text = file;
					((Button)dialog.AcceptButton).PerformClick();
				});
				// The file may appear before the export ends, so the presenter must also be idle
				// before the file is read.
				shell.WaitFor(() => File.Exists(file) && !view.Presenter.IsBusy ? file : null);
				// Only the three rows that need action are written. The comparison splits each
				// data row on commas, which works because only the header quotes its fields, and
				// drops zero-based fields 4 and 5.
				string[] lines = File.ReadAllLines(file);
				Assert.Equal("Fix Type,Index Name,Owner Object,Index Type,\"Size, Pages\",\"Size, MB\",\"Fragmentation, %\",Partition,Rows in Partition,Reason", lines[0]);
				// The sizes (fields 5 and 6) are those of the stand-in's storage.
				Assert.Equal(new[]
				{
					"Rebuild,PK_Notes,dbo.Notes,CLUSTERED,60,1,10,Fragmentation >= 30%",
					"Reorganize,IX_Orders_CustomerId,dbo.Orders,NONCLUSTERED,12.25,1,2000,Fragmentation >= 10%",
					"Rebuild,PK_Orders,dbo.Orders,CLUSTERED,45.5,1,2000,Fragmentation >= 30%"
				}, lines.Skip(1).Select(line => string.Join(",", line.Split(',').Where((field, i) => i != 4 && i != 5))));
			}
		}

		[Fact]
		public void TheOptionsDialogSetsTheThresholdsOfTheNextAnalysisOnly()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				shell.Form.BeginInvoke((Action)Find<Button>(view, "btOptions").PerformClick);
				var dialog = shell.WaitForForm<SqlIndexManagerOptionsForm>();
				shell.Ui(() =>
				{
					// A reorganize threshold at the rebuild threshold pushes that one up.
					Find<NumericUpDown>(dialog, "spReorganizeThreshold").Value = 30;
					Assert.Equal(31, Find<NumericUpDown>(dialog, "spRebuildThreshold").Value);
					// With rebuild at 12 and reorganize at 5, all of 60, 12.25 and 45.5 reach 12,
					// so every action row gives the 12% reason, while IX_Orders_Total's 3 falls
					// under 5.
					Find<NumericUpDown>(dialog, "spRebuildThreshold").Value = 12;
					Find<NumericUpDown>(dialog, "spReorganizeThreshold").Value = 5;
					Find<Button>(dialog, "btOk").PerformClick();
				});
				shell.WaitUntilClosed(dialog);

				Click(shell, view, "btRefresh");
				WaitForAnalysis(shell, view, 3);
				Assert.Equal(new[] { "PK_Notes Fragmentation >= 12%", "IX_Orders_CustomerId Fragmentation >= 12%", "PK_Orders Fragmentation >= 12%" },
					Rows(shell, view, "gcAction", IndexManagerPresenter.ColReason));
				Assert.Equal(new[] { "IX_Orders_Total Fragmentation < 5%", "PK_Tiny Size < 2 pages", "PK_Tools Size < 2 pages" }, Rows(shell, view, "gcNoAction", IndexManagerPresenter.ColReason));
				// The option group still holds a rebuild threshold of 30, so the dialog's values
				// reached only this view's analysis.
				Assert.Equal(30, ((IndexManagerOptions)ServiceManager.Options.GetOptionGroup("SqlIndexManagerOptions")).RebuildThreshold);
			}
		}

		[Fact]
		public void AStatementThatFailsLandsInTheErrorListWhichLeadsBackToItsIndex()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				// The index is dropped on the server behind the view's back, so its fix statement
				// fails while the other two complete.
				shell.Ui(() => QueryHelper.ExecuteNonQuery(SytaTorUtils.GetCurrentConnection(true).ConnectionSupport.CreateCommand(string.Empty), "DROP INDEX IX_Orders_CustomerId ON Shop.dbo.Orders"));
				FixAll(shell, view);
				Assert.Equal(new[] { "PK_Notes " + OperationStatus.Completed, "IX_Orders_CustomerId " + OperationStatus.Failed, "PK_Orders " + OperationStatus.Completed },
					Rows(shell, view, "gcAction", IndexManagerPresenter.ColResult));

				DataGridView errors = shell.Ui(() => Find<DataGridView>(ServiceManager.ErrorList.Window.HostedControl, "errors"));
				Assert.Equal(new[] { "Cannot find index 'IX_Orders_CustomerId'." }, shell.Ui(() => errors.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Description"].Value).ToArray()));
				shell.Ui(() =>
				{
					// A cell of the first error row is made current and its double-click is
					// raised. This is expected to select the failing index in the action grid: Tag
					// 1 is IX_Orders_CustomerId's place among the action rows, counted from zero.
					errors.CurrentCell = errors.Rows[0].Cells[1];
					Raise(errors, "OnDoubleClick");
				});
				DataGridViewRow selected = shell.Ui(() => Find<DevExpress.XtraGrid.GridControl>(view, "gcAction").SelectedRows.Cast<DataGridViewRow>().Single());
				Assert.Equal(1, (int)selected.Tag);
			}
		}

		[Fact]
		public void ChoosingTheDatabaseAgainWhileAnExportRunsAnalysesItAfresh()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				// Dropping IX_Orders_Total makes a fresh analysis visible, because its no-action
				// row must be gone at the end.
				shell.Ui(() => QueryHelper.ExecuteNonQuery(SytaTorUtils.GetCurrentConnection(true).ConnectionSupport.CreateCommand(string.Empty), "DROP INDEX IX_Orders_Total ON Shop.dbo.Orders"));
				var database = shell.Ui(() => Find<Devart.SytaTor.Controls.DatabaseComboBox>(view, "cbDatabase"));
				shell.Ui(() => Raise(database, "OnDropDown"));

				// The export goes to a pipe, so it runs until the test reads the pipe.
				string pipe = Path.Combine(shell.ConfigFolder, "indexes.csv");
				shell.Form.BeginInvoke((Action)Find<Button>(view, "btExportToCsv").PerformClick);
				Form dialog = shell.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != shell.Form));
				shell.Ui(() =>
				{
					dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = pipe;
					((Button)dialog.AcceptButton).PerformClick();
					System.Diagnostics.Process.Start("mkfifo", "\"" + pipe + "\"").WaitForExit();
				});
				// The database is chosen again only once the export has made the presenter busy.
				shell.WaitFor(() => view.Presenter.IsBusy ? view : null);

				// The database is chosen again from the program's loop, as the user does. The program may wait there for the
				// export, which ends only once the pipe is read, so the choice gets two seconds before the test reads it.
				var chosen = new System.Threading.ManualResetEventSlim();
				shell.Form.BeginInvoke((Action)(() =>
				{
					try
					{
						// Clearing the choice first makes selecting Shop a change even though Shop
						// is already selected.
						database.SelectedIndex = -1;
						database.SelectedItem = "Shop";
					}
					catch (Exception e)
					{
						// An exception is handed to the application's thread-exception handling
						// instead of being lost in the queued call. chosen is set either way, so
						// the test thread is always released.
						Application.OnThreadException(e);
					}
					chosen.Set();
				}));
				// After at most two seconds the test reads the pipe whether or not the choice has
				// returned, and that read lets the export end.
				chosen.Wait(TimeSpan.FromSeconds(2));
				File.ReadAllText(pipe);

				// The wait ends on a shown message as well as on an idle, enabled view, so an
				// error fails the next assertion instead of running into a timeout.
				shell.WaitFor(() => shell.Messages.Count > 0 || !view.Presenter.IsBusy && Find<Control>(view, "tlpHeader").Enabled ? view : null);
				Assert.Empty(shell.Messages);
				Assert.Equal(new[] { "PK_Tiny Size < 2 pages", "PK_Tools Size < 2 pages" }, Rows(shell, view, "gcNoAction", IndexManagerPresenter.ColReason));
				Assert.Equal(new[] { "PK_Notes Rebuild", "IX_Orders_CustomerId Reorganize", "PK_Orders Rebuild" }, Rows(shell, view, "gcAction", IndexManagerPresenter.ColActionType));
			}
		}

		[Fact]
		public void WithoutAValidatedLicenceTheMenuEntryAndTheStartPageLinkEndAtTheLicenceCheck()
		{
			using (var shell = new RunningShell())
			{
				// The expected refusal is the message of a LicenseException made for TrialChecks.
				string refusal = new System.ComponentModel.LicenseException(typeof(TrialChecks)).Message;
				shell.Connect(string.Empty, database: null);
				shell.Ui(() =>
				{
					shell.MenuItem("CRDatabaseMenu").ShowDropDown();
					shell.MenuItem("CRDatabaseMenu", "TasksMenu").ShowDropDown();
					shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowIndexManagerDatabaseMenu").PerformClick();
				});
				Assert.Equal(refusal, shell.WaitForMessage());

				var startPage = StartPageTests.Model(shell);
				// The link runs the same command; the start page leaves its error to whoever clicked.
				Exception failure = Assert.ThrowsAny<Exception>(() => shell.Ui(() => startPage.FindLink("liManageIndexFragmentation").Execute()));
				// GetBaseException unwraps the exceptions around the refusal, whose type and
				// message must match those the menu entry showed.
				Assert.Equal(refusal, Assert.IsType<System.ComponentModel.LicenseException>(failure.GetBaseException()).Message);
				Assert.Empty(shell.Ui(() => ServiceManager.Documents.Documents.ToList()));
			}
		}
	}
}

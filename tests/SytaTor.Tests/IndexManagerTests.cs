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

namespace SytaTor.Tests
{
	public class IndexManagerTests
	{
		/// <summary>
		/// Orders holds 2000 rows, so its indexes span several pages; Tiny's one row fits a page. The
		/// fragmentation of each index is what the seed sets in sys.dm_db_index_physical_stats.
		/// </summary>
		private const string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Orders (OrderId INT NOT NULL CONSTRAINT PK_Orders PRIMARY KEY, CustomerId INT NOT NULL, Total INT NOT NULL);
CREATE INDEX IX_Orders_CustomerId ON dbo.Orders (CustomerId);
CREATE INDEX IX_Orders_Total ON dbo.Orders (Total);
CREATE TABLE dbo.Tiny (Id INT NOT NULL CONSTRAINT PK_Tiny PRIMARY KEY);
GO
CREATE TABLE dbo.Digits (d INT NOT NULL);
INSERT INTO dbo.Digits (d) VALUES (0), (1), (2), (3), (4), (5), (6), (7), (8), (9);
INSERT INTO dbo.Orders (OrderId, CustomerId, Total)
  SELECT a.d * 1000 + b.d * 100 + c.d * 10 + e.d, (b.d * 10 + e.d) % 97, c.d * 7 FROM dbo.Digits a CROSS JOIN dbo.Digits b CROSS JOIN dbo.Digits c CROSS JOIN dbo.Digits e WHERE a.d < 2;
INSERT INTO dbo.Tiny (Id) VALUES (1);
INSERT INTO sys.dm_db_index_physical_stats (database_id, object_id, index_id, avg_fragmentation_in_percent)
  SELECT DB_ID(), object_id, index_id, 45.5 FROM sys.indexes WHERE name = N'PK_Orders';
INSERT INTO sys.dm_db_index_physical_stats (database_id, object_id, index_id, avg_fragmentation_in_percent)
  SELECT DB_ID(), object_id, index_id, 12.25 FROM sys.indexes WHERE name = N'IX_Orders_CustomerId';
INSERT INTO sys.dm_db_index_physical_stats (database_id, object_id, index_id, avg_fragmentation_in_percent)
  SELECT DB_ID(), object_id, index_id, 3 FROM sys.indexes WHERE name = N'IX_Orders_Total';
INSERT INTO sys.dm_db_index_physical_stats (database_id, object_id, index_id, avg_fragmentation_in_percent)
  SELECT DB_ID(), object_id, index_id, 80 FROM sys.indexes WHERE name = N'PK_Tiny';
GO";

		private static T Find<T>(Control root, string name = null) where T : Control
		{
			return root is T && (name == null || root.Name == name) ? (T)root : root.Controls.Cast<Control>().Select(c => Find<T>(c, name)).FirstOrDefault(c => c != null);
		}

		/// <summary>
		/// Makes the seeded server's connection the current one, sets the index manager's options (an
		/// index of 2 pages or more is worth fixing), runs Database > Tasks > Manage Index Fragmentation
		/// and waits for the analysis.
		/// </summary>
		private static IndexManagerView Open(RunningShell shell)
		{
			string script = Path.Combine(shell.ConfigFolder, "seed.sql");
			File.WriteAllText(script, Seed);
			shell.Ui(() =>
			{
				IDataConnection connection = SytaTorUtils.CreateConnection(Constants.SqlProviderId, Guid.Empty, "Shop", null,
					"Data Source=indexes-" + Guid.NewGuid().ToString("N") + ";Initial Catalog=Shop;Seed Script=" + script, null, ConnectionCreationOptions.None, false);
				ServiceManager.GetService<IExplorerService>().CurrentConnection = connection;
				var options = (IndexManagerOptions)ServiceManager.Options.GetOptionGroup("SqlIndexManagerOptions");
				options.MinimumIndexSize = 2;
				shell.MenuItem("CRDatabaseMenu").ShowDropDown();
				shell.MenuItem("CRDatabaseMenu", "TasksMenu").ShowDropDown();
				shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowIndexManagerDatabaseMenu").PerformClick();
			});
			IDocument document;
			try { document = shell.WaitFor(() => ServiceManager.Documents.FindDocument("Index Manager: Shop (Shop)")); }
			catch (TimeoutException) { throw new Exception("DEBUG " + string.Join(" | ", shell.Messages) + " docs: " + string.Join(",", shell.Ui(() => ServiceManager.Documents.Documents.Select(d => d.Moniker).ToList()))); }
			IndexManagerView view = shell.Ui(() => Find<IndexManagerView>(document.Window.ActiveView.Control));
			WaitForAnalysis(shell, view);
			return view;
		}

		private static void WaitForAnalysis(RunningShell shell, IndexManagerView view)
		{
			try {
			shell.WaitFor(() => !view.Presenter.IsBusy && Find<Button>(view, "btRefresh").Enabled && view.Presenter.ActionItemsCount + view.Presenter.NoActionItemsCount > 0 ? view : null);
			} catch (TimeoutException) { throw new Exception("DEBUG " + string.Join(" | ", shell.Messages) + " busy " + shell.Ui(() => view.Presenter.IsBusy) + " refresh " + shell.Ui(() => Find<Button>(view, "btRefresh").Enabled) + " n " + shell.Ui(() => view.Presenter.ActionItemsCount + view.Presenter.NoActionItemsCount) + " errors " + shell.Ui(() => string.Join(";", ((DataGridView)ServiceManager.ErrorList.Window.HostedControl.Controls[0]).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value)))); }
		}

		/// <summary>Index name and action of each row of the grid, the action shown as its text.</summary>
		private static string[] Rows(RunningShell shell, IndexManagerView view, string grid)
		{
			return shell.Ui(() => ((DataTable)Find<DevExpress.XtraGrid.GridControl>(view, grid).DataSource).Rows.Cast<DataRow>()
				.Select(r => r[IndexManagerPresenter.ColIndexName] + " " + (IndexActionType)r[IndexManagerPresenter.ColActionType]).ToArray());
		}

		[Fact]
		public void TheAnalysisSortsTheIndexesByTheThresholdsAndLeavesSmallOnesAlone()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IndexManagerView view = Open(shell);
				Assert.Equal(new[] { "IX_Orders_CustomerId Reorganize", "PK_Orders Rebuild" }, Rows(shell, view, "gcAction"));
				Assert.Equal(new[] { "IX_Orders_Total None", "PK_Tiny None" }, Rows(shell, view, "gcNoAction"));
			}
		}
	}
}

/*
 * Drives the object search tool window end to end against a server seeded with a small shop
 * database. Each test opens the window through the View menu, runs searches from its toolbar and
 * checks the result model, the results grid, the status label and the detail viewers. Open
 * connects and shows the window. Search sets the mode and the text, clicks Search and polls until
 * the button is enabled again, so results are read only after a search has finished. Names turns
 * results into sorted "Type Name" strings, so assertions don't depend on result order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Devart.ObjectSearch.Caching;
using Devart.ObjectSearch.Results;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.SqlSearch;
using SearchHistoryModel;
using SearchResults;
using SqlSearchViews;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class ObjectSearchTests
	{
		/// <summary>
		/// GO separates the batches. The procedure's comment line gives the source search a text
		/// that no object name holds. Berlin appears in two Customers rows, so a data search for it
		/// has exactly two matches.
		/// </summary>
		internal const string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL, City NVARCHAR(60) NULL);
INSERT INTO dbo.Customers VALUES (1, N'Alice', N'Berlin'), (2, N'Bob', N'Paris'), (3, N'Carol', N'Berlin');
CREATE TABLE dbo.Orders (OrderId INT NOT NULL, CustomerId INT NOT NULL, Total DECIMAL(10, 2) NOT NULL);
GO
CREATE VIEW dbo.BigOrders AS SELECT OrderId, Total FROM dbo.Orders WHERE Total > 100;
GO
CREATE PROCEDURE dbo.ListCustomers
AS
-- audit: who reads the customers
SELECT Name FROM dbo.Customers;
GO";

		/// <summary>Adds a connection to a server seeded with the script, then opens the search window from the View menu.</summary>
		private static SqlSearchToolWindow Open(RunningShell shell)
		{
			// The connection is added but not made the current one.
			shell.Connect(Seed, current: false);
			return shell.Ui(() =>
			{
				// The window is opened through its menu item, which also exercises the command. It
				// is then looked up through the window service and must already be visible.
				shell.MenuItem("CRViewMenu", "ObjectSearch").PerformClick();
				IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch);
				Assert.True(window.Visible);
				return (SqlSearchToolWindow)window.HostedControl;
			});
		}

		/// <summary>Types the text, picks the mode, clicks Search and waits for the results.</summary>
		private static List<object> Search(RunningShell shell, SqlSearchToolWindow window, string text, ObjectSearchMode mode)
		{
			// The toolbar's item collection is fetched once on the UI thread and reused by the
			// wait below.
			ToolStripItemCollection items = shell.Ui(() => Find<ToolStrip>(window, "toolBar").Items);
			shell.Ui(() =>
			{
				((ToolStripComboBox)items["modeBox"]).SelectedIndex = (int)mode;
				items["searchBox"].Text = text;
				items["searchButton"].PerformClick();
			});
			// WaitFor polls until the lambda returns non-null. Returning the items only once
			// Search is enabled again treats that as the end of the search.
			shell.WaitFor(() => items["searchButton"].Enabled ? items : null);
			return shell.Ui(() => Find<SearchResultView>(window).Model.Items.Cast<object>().ToList());
		}

		private static IEnumerable<string> Names(IEnumerable<object> results)
		{
			// The cast fails on any result that isn't a LiveSearchResult, so this helper suits
			// name and source searches only. Duplicates are kept and sorted ordinally, as with the
			// two "Column OrderId" entries from Orders and BigOrders.
			return results.Cast<LiveSearchResult>().Select(r => r.ObjectType + " " + r.Name).OrderBy(n => n);
		}

		[Fact]
		public void ASearchByNameListsTheObjectsWhoseNamesHoldTheTextGroupedByType()
		{
			using (var shell = new RunningShell())
			{
				SqlSearchToolWindow window = Open(shell);
				// "order" matches regardless of case: the Orders table, the BigOrders view and the
				// OrderId column of each. CustomerId doesn't hold the text.
				Assert.Equal(new[] { "Column OrderId", "Column OrderId", "Table Orders", "View BigOrders" }, Names(Search(shell, window, "order", ObjectSearchMode.ByName)));
				// Three group rows (columns, tables, views) above the four results, and the count.
				Assert.Equal(7, shell.Ui(() => Find<DevExpress.XtraGrid.GridControl>(window).Rows.Count));
				// The label counts the 4 results, not the 7 grid rows.
				Assert.Equal(string.Format(CommonServicesSR.SqlSearchFoundMatchesPattern, 4), shell.Ui(() => Find<DevExpress.XtraEditors.LabelControl>(window).Text));

				// "audit" occurs only in the procedure's comment, so a name search finds nothing.
				// The view then shows the no-matches text in place of the search text.
				Assert.Empty(Search(shell, window, "audit", ObjectSearchMode.ByName));
				Assert.Equal(CommonServicesSR.SqlSearchNoMatchesFound, shell.Ui(() => Find<SearchResultView>(window).SearchText));
			}
		}

		[Fact]
		public void ASearchBySourceListsTheModulesWhoseScriptHoldsTheTextWithTheLines()
		{
			using (var shell = new RunningShell())
			{
				SqlSearchToolWindow window = Open(shell);
				LiveSearchResult found = Assert.IsType<LiveSearchResult>(Assert.Single(Search(shell, window, "audit", ObjectSearchMode.BySource)));
				Assert.Equal("Procedure ListCustomers", found.ObjectType + " " + found.Name);
				Assert.Equal(CommonServicesSR.SqlSearchBody, found.FoundIn);
				Assert.Equal(new[] { Tuple.Create(3, "-- audit: who reads the customers") }, found.GetDdlMatches());

				// Only module scripts are searched, so the Orders table gives no result, and the
				// procedure's script doesn't mention Orders. That leaves the view as the only
				// match.
				Assert.Equal(new[] { "View BigOrders" }, Names(Search(shell, window, "Orders", ObjectSearchMode.BySource)));
			}
		}

		[Fact]
		public void ASearchByDataListsTheTablesWhoseRowsHoldTheTextAndShowsThoseRows()
		{
			using (var shell = new RunningShell())
			{
				SqlSearchToolWindow window = Open(shell);
				// A data search yields a cached result. Its count is 2, for Alice's and Carol's
				// rows with City Berlin, found although the search text is lowercase.
				CachedSearchResult found = Assert.IsType<CachedSearchResult>(Assert.Single(Search(shell, window, "berlin", ObjectSearchMode.ByData)));
				Assert.Equal("Customers", found.Name.Value);
				Assert.Equal(2, found.MatchesCount);

				// Selecting the result loads its matching rows into the data viewer's grid.
				shell.Ui(() => Find<SearchResultView>(window).Model.SelectedItem = found);
				DataGridView rows = shell.Ui(() => Find<DataGridView>(Find<DataGridViewer>(window)));
				Assert.Equal(new[] { "Alice", "Carol" }, shell.Ui(() => rows.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value).ToArray()));
			}
		}

		[Fact]
		public void AnEmptySearchTextListsEveryObjectAndIsNotKeptInTheHistory()
		{
			using (var shell = new RunningShell())
			{
				SqlSearchToolWindow window = Open(shell);
				IEnumerable<string> names = Names(Search(shell, window, string.Empty, ObjectSearchMode.ByName));
				// Subset lets the list hold more objects than these. The column and the schema
				// show that an empty text lists every kind of object.
				Assert.Subset(new HashSet<string>(names), new HashSet<string> { "Table Customers", "Table Orders", "View BigOrders", "Procedure ListCustomers", "Column City", "Schema dbo" });
				// The empty text was the only search made, so no history file is written at all.
				Assert.False(File.Exists(Path.Combine(shell.ConfigFolder, "ObjectSearchHistory.xml")));
			}
		}

		[Fact]
		public void TheSearchHistoryKeepsTheHundredMostUsedTexts()
		{
			using (var shell = new RunningShell())
			{
				string path = Path.Combine(shell.ConfigFolder, "ObjectSearchHistory.xml");
				var serializer = new XmlSerializer(typeof(List<SuggestInfo>));
				// 120 entries from a day ago, each used once, are written in the format the window
				// reads back.
				using (var file = File.Create(path))
					serializer.Serialize(file, Enumerable.Range(0, 120).Select(i => new SuggestInfo { Value = "text" + i, Count = 1, TimeStamp = DateTime.Now.AddDays(-1) }).ToList());
				SqlSearchToolWindow window = Open(shell);

				Search(shell, window, "order", ObjectSearchMode.ByName);
				List<SuggestInfo> history;
				using (var file = File.OpenRead(path))
					history = (List<SuggestInfo>)serializer.Deserialize(file);
				// One search adds "order" and trims the 120 old entries so that 100 remain in all,
				// the new text first.
				Assert.Equal(100, history.Count);
				Assert.Equal("order", history[0].Value);
				// The search box's drop-down lists the same 100 texts.
				Assert.Equal(100, shell.Ui(() => ((ToolStripComboBox)Find<ToolStrip>(window, "toolBar").Items["searchBox"]).Items.Count));
			}
		}

		[Fact]
		public void AResultShowsItsScriptAndDroppingItAsksAndDropsTheObject()
		{
			using (var shell = new RunningShell())
			{
				SqlSearchToolWindow window = Open(shell);
				SearchResultView view = shell.Ui(() => Find<SearchResultView>(window));
				LiveSearchResult procedure = Assert.IsType<LiveSearchResult>(Assert.Single(Search(shell, window, "ListCustomers", ObjectSearchMode.ByName)));
				shell.Ui(() => view.Model.SelectedItem = procedure);
				// Selecting the procedure shows its script in the query viewer's text box.
				Assert.StartsWith("CREATE PROCEDURE dbo.ListCustomers", shell.Ui(() => Find<TextBox>(Find<QueryTextViewer>(window)).Text));

				// Delete, as the results' popup menu runs it.
				shell.Ui(() => view.Model.DeleteObjects(new[] { procedure.CreateDbObject() }));
				// DeleteObjects asks for confirmation first. The dropped procedure then leaves
				// both the current list and a fresh search.
				Assert.Equal(DbStringsRes.ConfirmDeleteObjects, shell.WaitForMessage());
				Assert.Empty(shell.Ui(() => view.Model.Items.Cast<object>().ToList()));
				Assert.Empty(Search(shell, window, "ListCustomers", ObjectSearchMode.ByName));

				LiveSearchResult bigOrders = Assert.IsType<LiveSearchResult>(Assert.Single(Search(shell, window, "BigOrders", ObjectSearchMode.ByName)));
				// Drop on a single result asks with the object's full bracketed name, database
				// included, and returns true once the object is dropped.
				Assert.True(shell.Ui(() => bigOrders.Drop()));
				Assert.Equal(string.Format(DbStringsRes.ConfirmDropObject, "[Shop].[dbo].[BigOrders]"), shell.WaitForMessage(2));
				Assert.Empty(Search(shell, window, "BigOrders", ObjectSearchMode.ByName));
			}
		}
	}
}

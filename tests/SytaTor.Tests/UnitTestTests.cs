/*
 * Drives the unit-test features end to end. Each test starts a RunningShell, connects it to a
 * server seeded by a SQL script, then works the Database > Unit Tests menu, its wizards, the Test
 * Manager tree and the Test Results grid as a user would. The helpers read the database on
 * connections of their own. They wait on the UI by giving shell.WaitFor functions that return null
 * until the awaited state appears. Each helper returns only once the UI holds what it waited for,
 * so later calls can read the controls directly, and result rows are compared as pipe-joined cell
 * texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.TestSupport.SqlServer;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class UnitTestTests
	{
		/// <summary>
		/// Shop alone, with no framework, so the install and add-test wizards find none there;
		/// Orders starts without rows.
		/// </summary>
		private const string Shop = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Orders (OrderId INT NOT NULL, Total DECIMAL(10, 2) NOT NULL);
GO
";

		/// <summary>Shop with the shipped framework, two test classes and their tests.</summary>
		private static string ShopWithTests
		{
			get
			{
				// Appends the framework script the product ships, then two classes. In OrderTests
				// one test passes; one fails through tSQLt.Fail because it inserts a zero total;
				// and one raises an error of severity 16, which the results show as an error
				// rather than a failure. CustomerTests holds one test that passes.
				return Shop + FrameworkScript() + @"
EXEC tSQLt.NewTestClass 'OrderTests';
GO
EXEC tSQLt.NewTestClass 'CustomerTests';
GO
CREATE PROCEDURE OrderTests.[test an order keeps its total]
AS
BEGIN
  INSERT INTO dbo.Orders VALUES (1, 10);
  IF (SELECT Total FROM dbo.Orders WHERE OrderId = 1) <> 10
    EXEC tSQLt.Fail 'The total was not kept.';
END;
GO
CREATE PROCEDURE OrderTests.[test no order is free]
AS
BEGIN
  INSERT INTO dbo.Orders VALUES (2, 0);
  IF EXISTS (SELECT 1 FROM dbo.Orders WHERE Total = 0)
    EXEC tSQLt.Fail 'An order is free.';
END;
GO
CREATE PROCEDURE OrderTests.[test orders can be locked]
AS
  RAISERROR('Orders are locked.', 16, 1);
GO
CREATE PROCEDURE CustomerTests.[test a customer is kept]
AS
  SELECT 1;
GO
";
			}
		}

		private static string FrameworkScript()
		{
			// The reader disposes the stream that GetFrameworkScript returns once the script has
			// been read.
			using (var reader = new StreamReader(FrameworkUtils.GetFrameworkScript()))
				return reader.ReadToEnd();
		}

		/// <summary>The names of the objects of the schema.</summary>
		private static List<string> SchemaObjects(IDataConnection connection, string schema)
		{
			// Lets tests check installs and uninstalls by what sys.objects holds rather than by
			// what the UI shows; the schema name is passed as @p0.
			return Query(connection, "SELECT o.name FROM sys.objects o JOIN sys.schemas s ON s.schema_id = o.schema_id WHERE s.name = @p0", schema);
		}

		/// <summary>The first column of the rows of a query (whose values are @p0, @p1 ...), read in Shop on a connection of its own.</summary>
		private static List<string> Query(IDataConnection connection, string sql, params object[] values)
		{
			// Each call opens and closes its own connection, so these reads share no state with
			// the shell's connection.
			using (IDbConnection db = connection.ConnectionSupport.CreateIDbConnection())
			{
				db.Open();
				return Devart.SytaTor.DbObjects.DbObject.Rows(db, sql, values).Select(row => Convert.ToString(row[0])).ToList();
			}
		}

		/// <summary>Clicks the entry of Database > Unit Tests and waits for the wizard it opens.</summary>
		private static WizardForm OpenWizard(RunningShell shell, string entry)
		{
			// BeginInvoke posts the click without waiting for it, so this thread is free to wait
			// for the wizard even if the click blocks until the wizard closes.
			shell.Form.BeginInvoke((Action)shell.MenuItem("CRDatabaseMenu", "UnitTests", entry).PerformClick);
			return shell.WaitForForm<WizardForm>();
		}

		/// <summary>Clicks the wizard's action and waits for the result on its finish page.</summary>
		private static string Finish(RunningShell shell, WizardForm wizard)
		{
			shell.Ui(() => wizard.FinishButton.PerformClick());
			// The finish page counts as reached once the summary label has text. The result is
			// that text, a space, then the description label's text, and the install tests build
			// their expectations the same way.
			string result = shell.WaitFor(() => Find<Label>(wizard, "summary") is Label summary && summary.Text.Length > 0 ? summary.Text + " " + Find<Label>(wizard, "description").Text : null);
			shell.CloseWizard(wizard);
			return result;
		}

		/// <summary>Opens the Test Manager from the menu and waits for its databases.</summary>
		private static TreeView OpenManager(RunningShell shell)
		{
			shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "UnitTests", "ManageTests").PerformClick());
			// The tool window's control may not exist right after the click, so it is awaited
			// before its tests tree is looked up. The tree is then awaited until it holds at least
			// one database node.
			Control manager = shell.WaitFor(() => ServiceManager.Windows.FindToolWindow(ToolWindows.TestManager).HostedControl);
			TreeView tree = shell.Ui(() => Find<TreeView>(manager, "tests"));
			shell.WaitFor(() => tree.Nodes.Count > 0 ? tree : null);
			return tree;
		}

		/// <summary>Expands the node at the path of texts and returns it once its members are read.</summary>
		private static TreeNode Node(RunningShell shell, TreeView tree, params string[] path)
		{
			// Retried as a whole: each attempt walks the path from the root by exact node text,
			// expanding every node it passes, and yields null if a text is not there yet.
			return shell.WaitFor(() =>
			{
				TreeNodeCollection nodes = tree.Nodes;
				TreeNode node = null;
				foreach (string text in path)
				{
					node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
					if (node == null)
						return null;
					node.Expand();
					nodes = node.Nodes;
				}
				// A first child with empty text is taken as members not yet read, so the wait goes
				// on. For the path Shop, OrderTests this waits until the three test names appear.
				return nodes.Count == 0 || nodes[0].Text.Length > 0 ? node : null;
			});
		}

		private static string[] Texts(RunningShell shell, TreeNode node)
		{
			return shell.Ui(() => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
		}

		/// <summary>Runs the entry of the node's context menu in the Test Manager.</summary>
		private static void RunFromMenu(RunningShell shell, TreeView tree, TreeNode node, string entry)
		{
			shell.Ui(() =>
			{
				tree.SelectedNode = node;
				// The menu is shown for the selected node and closed again before the entry is
				// clicked, as a right click followed by a choice would do.
				tree.ContextMenuStrip.Show(tree, Point.Empty);
				ToolStripItem item = tree.ContextMenuStrip.Items[entry];
				tree.ContextMenuStrip.Close();
				item.PerformClick();
			});
		}

		/// <summary>The rows of the Test Results window once the run has ended: checked, status, test, class, message.</summary>
		private static string[] Results(RunningShell shell)
		{
			var executor = ServiceManager.GetService<ITestExecutorService>();
			Control results = shell.WaitFor(() => ServiceManager.Windows.FindToolWindow(ToolWindows.TestResults).HostedControl);
			DataGridView grid = shell.Ui(() => Find<DataGridView>(results));
			// Rows are sorted by their text from the pipe after the status cell, which the search
			// from index 4 reaches by skipping the pipe that follows the three-character check
			// cell. For "[x]|status| no order is free|OrderTests|..." the key starts "| no order
			// is free", so the expected arrays list tests by name.
			return shell.WaitFor(() =>
			{
				string[] rows = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))).ToArray();
				// The run counts as ended only when the grid has rows, the executor reports no
				// run, and no row still reads pending or executing.
				return rows.Length > 0 && !executor.IsRunning && !rows.Any(r => r.Contains(TestSupportSR.StatusPending) || r.Contains(TestSupportSR.StatusExecuting)) ? rows : null;
			}).OrderBy(r => r.Substring(r.IndexOf('|', 4))).ToArray();
		}

		[Fact]
		public void TheTestManagerListsTheDatabasesWithTheFrameworkTheirClassesAndTests()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// Plain has no framework, so the manager lists only Shop; the ampersands in the
				// expected texts mark the menu mnemonics.
				shell.Connect(ShopWithTests + "CREATE DATABASE Plain;\nGO\n");
				Assert.Equal(new[] { "&Install tSQLt Framework...", "Install &Sample Database...", "&Manage Tests", "&Add New Test..." },
					shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "UnitTests").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
				TreeView tree = OpenManager(shell);

				Assert.Equal(new[] { "Shop" }, shell.Ui(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
				Assert.Equal(new[] { "CustomerTests", "OrderTests" }, Texts(shell, Node(shell, tree, "Shop")));
				Assert.Equal(new[] { "test an order keeps its total", "test no order is free", "test orders can be locked" }, Texts(shell, Node(shell, tree, "Shop", "OrderTests")));
			}
		}

		[Fact]
		public void RunningADatabasesTestsShowsWhatTheirBodiesDecideAndChecksTheTestsThatDidNotPass()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = shell.Connect(ShopWithTests);
				TreeView tree = OpenManager(shell);
				shell.Ui(() =>
				{
					// Selecting the database node and clicking the toolbar's run button runs every
					// test in Shop.
					tree.SelectedNode = tree.Nodes[0];
					((ToolStrip)tree.Parent.Controls["toolBar"]).Items["run"].PerformClick();
				});

				// Tests that failed or raised an error are checked in the first column, with the
				// text given to tSQLt.Fail or RAISERROR as their message. The name drops its
				// "test" prefix and keeps the leading space.
				Assert.Equal(new[]
				{
					"[ ]|" + TestSupportSR.StatusSucceded + "| a customer is kept|CustomerTests|",
					"[ ]|" + TestSupportSR.StatusSucceded + "| an order keeps its total|OrderTests|",
					"[x]|" + TestSupportSR.StatusFailed + "| no order is free|OrderTests|An order is free.",
					"[x]|" + TestSupportSR.StatusError + "| orders can be locked|OrderTests|Orders are locked."
				}, Results(shell));
				Assert.Equal("Test Results", ServiceManager.Windows.FindToolWindow(ToolWindows.TestResults).Caption);
				// Each test ran in a transaction that was rolled back.
				Assert.Empty(Query(connection, "SELECT OrderId FROM dbo.Orders"));

				// Run Checked Tests runs again the two that did not pass.
				Control results = ServiceManager.Windows.FindToolWindow(ToolWindows.TestResults).HostedControl;
				shell.Ui(() => Find<ToolStrip>(results).Items.Cast<ToolStripItem>().First(i => i.Text == TestSupportRes.TestResultsControl_btRunCheckedTests_Caption).PerformClick());
				// Field 2 of each row is the test name, so only the two checked tests appear in
				// the new results.
				Assert.Equal(new[] { "no order is free", "orders can be locked" }, Results(shell).Select(r => r.Split('|')[2].Trim()));
			}
		}

		[Fact]
		public void RunningAClassRunsOnlyItsTestsAndRunningATestOnlyIt()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				shell.Connect(ShopWithTests);
				TreeView tree = OpenManager(shell);
				TreeNode orders = Node(shell, tree, "Shop", "OrderTests");

				RunFromMenu(shell, tree, Node(shell, tree, "Shop", "CustomerTests"), "RunTestClass");
				Assert.Equal(new[] { "[ ]|" + TestSupportSR.StatusSucceded + "| a customer is kept|CustomerTests|" }, Results(shell));

				// orders.Nodes[1] is the second test in the tree's name order, test no order is
				// free, so only its failure is shown.
				RunFromMenu(shell, tree, shell.Ui(() => orders.Nodes[1]), "RunTest");
				Assert.Equal(new[] { "[x]|" + TestSupportSR.StatusFailed + "| no order is free|OrderTests|An order is free." }, Results(shell));
			}
		}

		[Fact]
		public void ATestDividesAsSqlServerDoes()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// These tests see Orders with no rows, as each test's rollback leaves it. 100 /
				// COUNT(*) divides by zero; SUM over no rows is NULL, so the average is NULL and
				// the check passes; 4.00 / 5 stays decimal and equals 0.8; and the dynamic SQL
				// lacks the END of its CASE.
				shell.Connect(ShopWithTests + @"CREATE PROCEDURE CustomerTests.[test the average order]
AS
  SELECT 100 / COUNT(*) FROM dbo.Orders;
GO
CREATE PROCEDURE CustomerTests.[test no orders have no average total]
AS
  IF (SELECT SUM(Total) / COUNT(*) FROM dbo.Orders) IS NOT NULL
    EXEC tSQLt.Fail 'No orders have an average total.';
GO
CREATE PROCEDURE CustomerTests.[test a fifth of a total]
AS
BEGIN
  INSERT INTO dbo.Orders VALUES (1, 4);
  IF (SELECT Total / 5 FROM dbo.Orders) <> 0.8
    EXEC tSQLt.Fail 'A fifth of 4.00 is not 0.8.';
END;
GO
CREATE PROCEDURE CustomerTests.[test an unfinished division]
AS
  EXEC ('SELECT 1 / CASE WHEN 1 = 1 THEN 0');
GO
");
				TreeView tree = OpenManager(shell);
				RunFromMenu(shell, tree, Node(shell, tree, "Shop", "CustomerTests"), "RunTestClass");

				// The two error rows carry the message of the statement that failed; the
				// unfinished CASE is reported as incomplete input.
				Assert.Equal(new[]
				{
					"[ ]|" + TestSupportSR.StatusSucceded + "| a customer is kept|CustomerTests|",
					"[ ]|" + TestSupportSR.StatusSucceded + "| a fifth of a total|CustomerTests|",
					"[x]|" + TestSupportSR.StatusError + "| an unfinished division|CustomerTests|incomplete input",
					"[ ]|" + TestSupportSR.StatusSucceded + "| no orders have no average total|CustomerTests|",
					"[x]|" + TestSupportSR.StatusError + "| the average order|CustomerTests|Divide by zero error encountered."
				}, Results(shell));
			}
		}

		[Fact]
		public void InstallingTheFrameworkPutsItsObjectsInTheChosenDatabase()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = shell.Connect(Shop);
				WizardForm wizard = OpenWizard(shell, "InstallTestingFramework");
				// Typing the name into the database combo chooses where the framework goes.
				shell.Ui(() => Find<ComboBox>(wizard, "database").Text = "Shop");

				Assert.Equal(TestSupportSR.InstallTestFrameworkSucceded + " " + string.Format(TestSupportSR.InstallTestFrameworkDescription, "1.0.5873.27393"), Finish(shell, wizard));
				// Subset lets the framework hold more objects than the ones listed here.
				Assert.Subset(new HashSet<string>(SchemaObjects(connection, "tSQLt")),
					new HashSet<string> { "Info", "TestClasses", "Tests", "NewTestClass", "DropClass", "Fail", "RunWithXmlResults" });
				TreeView tree = OpenManager(shell);
				Assert.Equal(new[] { "Shop" }, shell.Ui(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
			}
		}

		[Fact]
		public void TheInstallWizardTellsOfAFrameworkThatIsThereOrOfAnotherVersion()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// Legacy gets a tSQLt schema whose Info reports other version strings, while Shop
				// already holds the shipped framework, so the wizard should show a different
				// message for each choice.
				shell.Connect(ShopWithTests + @"CREATE DATABASE Legacy;
GO
USE Legacy;
GO
CREATE SCHEMA tSQLt;
GO
CREATE FUNCTION tSQLt.Info() RETURNS TABLE AS RETURN SELECT '1.0.4504.21220' AS Version, '1.0.4504.21220' AS ClrVersion;
GO
");
				WizardForm wizard = OpenWizard(shell, "InstallTestingFramework");
				Label message = shell.Ui(() => Find<Label>(wizard, "errorMessage"));

				shell.Ui(() => Find<ComboBox>(wizard, "database").Text = "Shop");
				// The error label changes with the chosen database, so each expected message is
				// awaited rather than read at once.
				shell.WaitFor(() => message.Visible && message.Text == TestSupportSR.FrameworkAlreadyInstalled ? message : null);
				shell.Ui(() => Find<ComboBox>(wizard, "database").Text = "Legacy");
				shell.WaitFor(() => message.Visible && message.Text == TestSupportSR.VersionConflict ? message : null);
				shell.CloseWizard(wizard);
			}
		}

		[Fact]
		public void AddingATestInstallsTheFrameworkWhenAskedCreatesTheClassAndTestAndOpensIt()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = shell.Connect(Shop);
				WizardForm wizard = OpenWizard(shell, "AddTest");
				shell.Ui(() =>
				{
					Find<ComboBox>(wizard, "database").Text = "Shop";
					// The class and test name boxes are DevExpress editors, found by name just
					// like the WinForms controls.
					Find<DevExpress.XtraEditors.ComboBoxEdit>(wizard, "cbClassName").Text = "SalesTests";
					Find<DevExpress.XtraEditors.TextEdit>(wizard, "teTestName").Text = "TotalIsSum";
					wizard.FinishButton.PerformClick();
				});

				// Shop has no framework, so adding a test first asks to install it; the opened SQL
				// document is awaited, then that question.
				ISqlDocument document = shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ISqlDocument>().FirstOrDefault());
				Assert.Equal(TestSupportSR.AskInstallFramework, shell.WaitForMessage());
				Assert.Contains("CREATE PROCEDURE [SalesTests].[test TotalIsSum]", shell.Ui(() => document.Text));
				Assert.Equal(new[] { "SalesTests.test TotalIsSum" }, Query(connection, "SELECT TestClassName + '.' + Name FROM tSQLt.Tests"));

				TreeView tree = OpenManager(shell);
				Assert.Equal(new[] { "test TotalIsSum" }, Texts(shell, Node(shell, tree, "Shop", "SalesTests")));
				RunFromMenu(shell, tree, Node(shell, tree, "Shop", "SalesTests"), "RunTestClass");
				// The generated test body fails with its placeholder message until someone writes
				// it.
				Assert.Equal(new[] { "[x]|" + TestSupportSR.StatusFailed + "| TotalIsSum|SalesTests|TODO:Implement this test." }, Results(shell));
			}
		}

		[Fact]
		public void TheSampleDatabaseIsInstalledWithTestsThatPass()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = shell.Connect(Shop);
				WizardForm wizard = OpenWizard(shell, "InstallSampleDatabase");

				// The sample goes into its own database, tSQLt_Example, which the manager then
				// lists.
				Assert.Equal(TestSupportSR.SampleDatabaseInstalled + " " + string.Format(TestSupportSR.SampleDatabaseInstalledDescription, "tSQLt_Example"), Finish(shell, wizard));
				TreeView tree = OpenManager(shell);
				RunFromMenu(shell, tree, Node(shell, tree, "tSQLt_Example"), "RunAllTests");
				Assert.Equal(new[]
				{
					"[ ]|" + TestSupportSR.StatusSucceded + "| ParticleCount counts the particles|AcceleratorTests|",
					"[ ]|" + TestSupportSR.StatusSucceded + "| ParticleCount is 0 when the accelerator is empty|AcceleratorTests|"
				}, Results(shell));
				// The sample's tests keep the lines of its script, as Open Test shows them.
				Assert.Contains("BEGIN\n  DELETE FROM dbo.Accelerator;\n", string.Concat(Query(connection, "SELECT definition FROM tSQLt_Example.sys.sql_modules")));
			}
		}

		[Fact]
		public void UninstallingRemovesTheFrameworkAndKeepsTheTests()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = shell.Connect(ShopWithTests);
				TreeView tree = OpenManager(shell);
				// Queued with BeginInvoke because the uninstall asks for confirmation, which this
				// thread reads with WaitForMessage while the click is still running.
				shell.Form.BeginInvoke((Action)(() => RunFromMenu(shell, tree, tree.Nodes[0], "UninstallTestingFramework")));

				Assert.Equal(string.Format(TestSupportSR.ConfirmUninstall, "1.0.5873.27393"), shell.WaitForMessage());
				// Removal is awaited by querying sys.objects for the tSQLt schema. CustomerTests
				// keeps its one procedure, and the tree empties because no database has the
				// framework left.
				shell.WaitFor(() => SchemaObjects(connection, "tSQLt").Count == 0 ? tree : null);
				Assert.Equal(new[] { "test a customer is kept" }, SchemaObjects(connection, "CustomerTests"));
				shell.WaitFor(() => tree.Nodes.Count == 0 ? tree : null);
			}
		}

		[Fact]
		public void WithoutAValidatedLicenceTheUnitTestsAreNotLoaded()
		{
			using (var shell = new RunningShell())
			{
				shell.Connect(ShopWithTests);
				// Without licensed: true the shell runs without the unit-test module, and the
				// output says so. The Manage Tests entry still exists but opens no Test Manager.
				Assert.Contains("The module TestSupportModule was not loaded", ServiceManager.Output.Text);

				shell.Ui(() => shell.MenuItem("CRDatabaseMenu", "UnitTests", "ManageTests").PerformClick());
				Assert.Null(shell.Ui(() => ServiceManager.Windows.FindToolWindow(ToolWindows.TestManager)));
			}
		}
	}
}

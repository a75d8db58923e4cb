/*
 * End-to-end tests of the SQL Server Security Manager window. Each test seeds a server with the
 * Shop database, the login and user clerk, the role auditors and the schema sales. It then opens
 * the manager and drives its tree, editor pages, grids and toolbar as a user would. Next it
 * compares the SQL that Script Changes produces and checks the catalog views after Apply Changes.
 * The nested Manager class owns one RunningShell per test and routes every UI access through
 * Shell.Ui. The static helpers take that shell to switch pages, click grid cells and set texts,
 * and protected handlers and private menus are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.SqlServer;
using Devart.SytaTor.SqlServer;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using SqlServerSecurityManagement;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	/// <summary>
	/// Every fact builds its own Manager in a using block, so each test starts from a freshly
	/// seeded server and disposes its shell at the end.
	/// </summary>
	public class SecurityManagerTests
	{
		/// <summary>
		/// GO splits the seed into batches, so USE Shop takes effect before the table, user, role
		/// and schema are created. CHECK_POLICY = OFF lets the short password be accepted. The
		/// names clerk, auditors, sales and Orders are the ones the tests later look up.
		/// </summary>
		private const string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Orders (OrderId INT NOT NULL, Total DECIMAL(10, 2) NOT NULL);
CREATE LOGIN clerk WITH PASSWORD = N'Clerk#1', CHECK_POLICY = OFF;
GO
CREATE USER clerk FOR LOGIN clerk;
CREATE ROLE auditors;
CREATE SCHEMA sales AUTHORIZATION dbo;
GO";

		/// <summary>A shell with a connection to a server seeded with the script, and its Security Manager opened from the Database menu.</summary>
		private sealed class Manager : IDisposable
		{
			/// <summary>
			/// Owned by this Manager and disposed with it; tests also use it directly for Ui,
			/// WaitForMessage and Messages.
			/// </summary>
			public readonly RunningShell Shell = new RunningShell();
			/// <summary>
			/// The control hosted by the Security Manager tool window, cast once when the window is
			/// opened.
			/// </summary>
			public readonly SqlServerSecurityManager Window;
			/// <summary>
			/// The connection made from the seed, used by Query to read the server's catalog views
			/// behind the UI's back.
			/// </summary>
			public readonly IDataConnectionSupport Connection;

			/// <summary>
			/// The order matters: the connection must exist before the menu command can open the
			/// manager, and the tree must be filled before any test walks it.
			/// </summary>
			public Manager()
			{
				// The seed script is run through the shell's Connect, and only the
				// connection-support object of the result is kept.
				Connection = Shell.Connect(Seed, current: false).ConnectionSupport;
				Window = Shell.Ui(() =>
				{
					// The window is opened through the Database menu item, as a user would, rather
					// than by creating the control directly.
					Shell.MenuItem("CRDatabaseMenu", "SecurityManager").PerformClick();
					// The tool window is found by its fixed id, and its Visible flag proves the
					// menu command actually showed it.
					IToolWindow window = ServiceManager.Windows.FindToolWindow(Devart.Shell.Constants.SqlSecurityManagerToolWindowId);
					Assert.True(window.Visible);
					return (SqlServerSecurityManager)window.HostedControl;
				});
				// The probe returns null while the tree has no nodes and the tree once it has
				// some, so the constructor returns only after the first load has produced nodes.
				Shell.WaitFor(() => Tree.Nodes.Count > 0 ? Tree : null);
			}

			/// <summary>
			/// Looked up again on every access instead of being cached in a field.
			/// </summary>
			public TreeView Tree => Find<TreeView>(Window, "securityTree");

			/// <summary>Selects the node of the path (node texts), as a click does, and returns the editor or viewer shown.</summary>
			public Control Select(params string[] path)
			{
				// Each step of the path narrows to the children of the node just matched. For
				// example ("Databases", "Shop", "Users") goes from the root to Databases, then
				// Shop, then its Users node.
				return Shell.Ui(() =>
				{
					TreeNodeCollection nodes = Tree.Nodes;
					TreeNode node = null;
					foreach (string text in path)
					{
						// Single throws when no node or more than one node has the text, so a
						// missing or duplicated name fails the test here. With an empty path the
						// loop does not run, node stays null and the selection is cleared.
						node = nodes.Cast<TreeNode>().Single(n => n.Text == text);
						nodes = node.Nodes;
					}
					// Setting SelectedNode stands in for the click. The detail panel is read only
					// after that, so it reflects the new selection.
					Tree.SelectedNode = node;
					// SingleOrDefault yields null when the panel shows nothing for the node and
					// throws when it holds more than one control.
					return Find<Panel>(Window, "detailPanel").Controls.Cast<Control>().SingleOrDefault();
				});
			}

			/// <summary>The names under the node of the path.</summary>
			public string[] Children(params string[] path)
			{
				// Walks the path like Select but changes no selection, so it can be called while
				// an editor has unapplied changes.
				return Shell.Ui(() =>
				{
					TreeNodeCollection nodes = Tree.Nodes;
					foreach (string text in path)
						nodes = nodes.Cast<TreeNode>().Single(n => n.Text == text).Nodes;
					// An empty path returns the texts of the root nodes, in tree order.
					return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
				});
			}

			/// <summary>Clicks an item of the "New ..." button's menu.</summary>
			public Control New(string caption)
			{
				// The item is matched by caption in the drop-down of the btnCreate button.
				return Shell.Ui(() =>
				{
					var button = Find<DropDownButton>(Window, "btnCreate");
					button.DropDownControl.ItemLinks.Single(i => i.Caption == caption).PerformClick();
					// Single here, unlike SingleOrDefault in Select: a New command must leave
					// exactly one editor in the detail panel.
					return Find<Panel>(Window, "detailPanel").Controls.Cast<Control>().Single();
				});
			}

			/// <summary>Clicks a button of the toolbar.</summary>
			public void Click(string caption)
			{
				// The toolbar is the ToolStrip inside the barDock control, and buttons are matched
				// by their exact text.
				Shell.Ui(() => Find<ToolStrip>(Find<Control>(Window, "barDock")).Items.Cast<ToolStripItem>().Single(i => i.Text == caption).PerformClick());
			}

			/// <summary>The text of the SQL document the last script button opened.</summary>
			public string LastDocument => Shell.Ui(() => ((ISqlDocument)ServiceManager.Documents.Documents.Last()).Text);

			/// <summary>
			/// Returns one object array per row, holding the row's values in column order. The list
			/// is filled inside the reader callback and returned once the call through Shell.Ui has
			/// finished.
			/// </summary>
			public List<object[]> Query(string sql)
			{
				var rows = new List<object[]>();
				Shell.Ui(() => QueryHelper.ExecuteReader(Connection, sql, reader =>
				{
					while (reader.Read())
					{
						// A new array per row, since GetValues overwrites the array it is given.
						var row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(row);
					}
				}));
				return rows;
			}

			/// <summary>
			/// Only the shell is disposed; the connection and window are reached through it and are
			/// not released separately.
			/// </summary>
			public void Dispose()
			{
				Shell.Dispose();
			}
		}

		/// <summary>Shows the editor's page (by its tab, or by its button when the tabs have no headers) and returns it.</summary>
		private static Control SelectTab(RunningShell shell, Control editor, string text)
		{
			// Works on both kinds of editor: one that shows tab headers is switched by setting
			// SelectedTab, and one that hides them is switched through the matching button of its
			// pageBar.
			return shell.Ui(() =>
			{
				var tabs = Find<DevExpress.XtraTab.XtraTabControl>(editor, "tabControl");
				if (tabs.ShowTabHeader == DevExpress.Utils.DefaultBoolean.False)
					Find<ToolStrip>(editor, "pageBar").Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
				else
					tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == text);
				// Checks that the button click really changed the tab, so a later Find does not
				// search the wrong page.
				Assert.Equal(text, tabs.SelectedTab.Text);
				// The page must hold exactly one top-level control, which is the page editor the
				// tests search in.
				return tabs.SelectedTab.Controls.Cast<Control>().Single();
			});
		}

		/// <summary>Clicks the cell of the grid's row whose column holds the value, in the column, as the user does.</summary>
		private static void ClickCell(RunningShell shell, GridControl grid, string keyColumn, string key, string column)
		{
			shell.Ui(() =>
			{
				var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
				// Finds the row handle by comparing each row's keyColumn value with key through
				// object.Equals. Single fails when the key is missing or appears twice, as with
				// two grid rows both named SHUTDOWN.
				int handle = Enumerable.Range(0, view.RowCount).Single(h => Equals(view.GetRowCellValue(h, keyColumn), key));
				// The row is matched by the handle stored in its Tag, so the event below gets the
				// row's display index and not the handle.
				DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Tag == handle);
				int index = view.Columns[column].Index;
				// The protected OnCellClick is invoked by reflection, so the grid's own cell-click
				// handling runs exactly as for a mouse click on that cell.
				typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(grid, new object[] { new DataGridViewCellEventArgs(index, row.Index) });
			});
		}

		/// <summary>
		/// Builds the expected script text. A trailing empty string yields a final newline:
		/// Lines("GO", "") gives "GO" followed by Environment.NewLine.
		/// </summary>
		private static string Lines(params string[] lines)
		{
			return string.Join(Environment.NewLine, lines);
		}

		private static void SetText(RunningShell shell, Control page, string name, string text)
		{
			// Sets the Text of the named control on the page, so the editor sees the same change
			// typing would make.
			shell.Ui(() => Find<Control>(page, name).Text = text);
		}

		[Fact]
		public void TheSecurityManagerListsTheLoginsAndEachDatabasesPrincipalsAndSchemas()
		{
			using (var manager = new Manager())
			{
				// Assert.Equal on the arrays also checks the order and that the root has no other
				// nodes.
				Assert.Equal(new[] { "Logins", "Databases" }, manager.Children());
				Assert.Contains("clerk", manager.Children("Logins"));
				Assert.Contains("Shop", manager.Children("Databases"));
				// The four collections under a database must appear in exactly this order.
				Assert.Equal(new[] { "Users", "Database Roles", "Application Roles", "Schemas" }, manager.Children("Databases", "Shop"));
				Assert.Contains("clerk", manager.Children("Databases", "Shop", "Users"));
				Assert.Contains("auditors", manager.Children("Databases", "Shop", "Database Roles"));
				Assert.Contains("sales", manager.Children("Databases", "Shop", "Schemas"));
			}
		}

		[Fact]
		public void ANewLoginMappedToAUserOfADatabaseWithARoleIsScriptedAndCreated()
		{
			// Builds a login on three pages: General for the name and password, User Mapping for
			// the Shop user and its role, and Server Roles.
			using (var manager = new Manager())
			{
				Control editor = manager.New("New Login");
				Control general = SelectTab(manager.Shell, editor, "General");
				SetText(manager.Shell, general, "edPrivilegeGroupName", "alice");
				SetText(manager.Shell, general, "edPassword", "Secret#1");
				SetText(manager.Shell, general, "edConfirmPassword", "Secret#1");
				Control mapping = SelectTab(manager.Shell, editor, "User Mapping");
				// Checking the Shop row on User Mapping makes the role-membership page inside the
				// mapping page offer Shop's roles, which the next click uses.
				ClickCell(manager.Shell, Find<GridControl>(mapping, "userMappingGridControl"), "databaseColumn", "Shop", "checkColumn");
				ClickCell(manager.Shell, Find<GridControl>(Find<SqlUserRoleMembershipPage>(mapping)), "NameColumn", "db_datareader", "CheckColumn");
				ClickCell(manager.Shell, Find<GridControl>(SelectTab(manager.Shell, editor, "Server Roles")), "NameColumn", "dbcreator", "CheckColumn");

				manager.Click("Script Changes");
				// The expected script has two batches: the login and its server role under master,
				// then the mapped user and its database role under Shop, separated by two blank
				// lines.
				Assert.Equal(@"SET TRANSACTION ISOLATION LEVEL REPEATABLE READ
GO
USE [master]
GO
CREATE LOGIN [alice] WITH PASSWORD = N'Secret#1', DEFAULT_DATABASE = [master], CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF
GO
ALTER SERVER ROLE [dbcreator] ADD MEMBER [alice]
GO


SET TRANSACTION ISOLATION LEVEL REPEATABLE READ
GO
USE [Shop]
GO
CREATE USER [alice] FOR LOGIN [alice]
GO
ALTER ROLE [db_datareader] ADD MEMBER [alice]
GO
", manager.LastDocument);

				manager.Click("Apply Changes");
				Assert.Single(manager.Query("SELECT name FROM sys.server_principals WHERE name = 'alice'"));
				Assert.Single(manager.Query("SELECT 1 FROM sys.server_role_members m JOIN sys.server_principals r ON r.principal_id = m.role_principal_id JOIN sys.server_principals l ON l.principal_id = m.member_principal_id WHERE r.name = 'dbcreator' AND l.name = 'alice'"));
				// Joining on sid proves that the new user belongs to the new login, not just that
				// both names exist.
				Assert.Single(manager.Query("SELECT u.name FROM sys.database_principals u JOIN sys.server_principals l ON l.sid = u.sid WHERE u.name = 'alice' AND l.name = 'alice'"));
				Assert.Single(manager.Query("SELECT 1 FROM sys.database_role_members m JOIN sys.database_principals r ON r.principal_id = m.role_principal_id JOIN sys.database_principals u ON u.principal_id = m.member_principal_id WHERE r.name = 'db_datareader' AND u.name = 'alice'"));
				// The tree is refreshed after Apply Changes, so the new login and user show up
				// without reopening the window.
				Assert.Contains("alice", manager.Children("Logins"));
				Assert.Contains("alice", manager.Children("Databases", "Shop", "Users"));
			}
		}

		[Fact]
		public void ANewSqlLoginWithoutAPasswordIsRefused()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.New("New Login");
				SetText(manager.Shell, SelectTab(manager.Shell, editor, "General"), "edPrivilegeGroupName", "bob");
				// Only a name is set, so the apply must stop at the missing-password check before
				// any SQL reaches the server.
				manager.Click("Apply Changes");
				Assert.Equal(DbErrorsRes.ErrorNoUserPassword, manager.Shell.WaitForMessage());
				// The refused apply must leave nothing behind on the server.
				Assert.Empty(manager.Query("SELECT name FROM sys.server_principals WHERE name = 'bob'"));
			}
		}

		[Fact]
		public void ASchemasOwnerIsChangedOnItsGeneralPage()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Databases", "Shop", "Schemas", "sales");
				Control general = SelectTab(manager.Shell, editor, "General");
				// The owner is picked by setting the combo box's SelectedItem to the user name.
				manager.Shell.Ui(() => Find<ComboBoxEdit>(general, "cbOwner").SelectedItem = "clerk");
				manager.Click("Script Changes");
				// Changing only the owner scripts a single ALTER AUTHORIZATION, with no
				// isolation-level line.
				Assert.Equal(Lines("USE [Shop]", "GO", "ALTER AUTHORIZATION ON SCHEMA::[sales] TO [clerk]", "GO", ""), manager.LastDocument);
				manager.Click("Apply Changes");
				// The query returns one row, and its first column is the owner's name.
				Assert.Equal("clerk", manager.Query("SELECT p.name FROM sys.schemas s JOIN sys.database_principals p ON p.principal_id = s.principal_id WHERE s.name = 'sales'").Single()[0]);
			}
		}

		[Fact]
		public void ALoginIsRenamedOnItsGeneralPageAndKeepsItsMappedUser()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Logins", "clerk");
				Control general = SelectTab(manager.Shell, editor, "General");
				// Confirms the editor loaded the existing login's name before anything is changed.
				Assert.Equal("clerk", manager.Shell.Ui(() => Find<Control>(general, "edPrivilegeGroupName").Text));
				// The User Mapping page is opened first and the name is changed afterwards, so the
				// rename is applied while that page has loaded its mapping data.
				SelectTab(manager.Shell, editor, "User Mapping");
				SetText(manager.Shell, general, "edPrivilegeGroupName", "cashier");
				manager.Click("Apply Changes");
				// No message means the rename and the mapping data together produced nothing the
				// server refused.
				Assert.Empty(manager.Shell.Messages);
				// The database user keeps the name clerk but now hangs on the renamed login,
				// matched by sid.
				Assert.Single(manager.Query("SELECT u.name FROM sys.database_principals u JOIN sys.server_principals l ON l.sid = u.sid WHERE u.name = 'clerk' AND l.name = 'cashier'"));
			}
		}

		[Fact]
		public void TheServerPermissionsGridGrantsAndDenies()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Logins", "clerk");
				Control permissions = SelectTab(manager.Shell, editor, "Server Permissions");
				var grid = Find<GridControl>(permissions, "privilegesGrid");
				// Grant and deny are set in different columns of the same grid, found by
				// permission name.
				ClickCell(manager.Shell, grid, "Name", "VIEW SERVER STATE", "Granted");
				ClickCell(manager.Shell, grid, "Name", "SHUTDOWN", "Deny");
				manager.Click("Script Changes");
				Assert.Contains("GRANT VIEW SERVER STATE TO [clerk]", manager.LastDocument);
				Assert.Contains("DENY SHUTDOWN TO [clerk]", manager.LastDocument);
				manager.Click("Apply Changes");
				// In sys.server_permissions the state is G for grant and D for deny. ORDER BY
				// permission_name puts SHUTDOWN before VIEW SERVER STATE.
				Assert.Equal(new[] { "SHUTDOWN D", "VIEW SERVER STATE G" }, manager.Query("SELECT p.permission_name, p.state FROM sys.server_permissions p JOIN sys.server_principals l ON l.principal_id = p.grantee_principal_id WHERE l.name = 'clerk' ORDER BY p.permission_name")
					.Select(r => r[0] + " " + r[1]).ToArray());
			}
		}

		[Fact]
		public void ANewUserGetsItsRolesOwnedSchemasAndObjectPermissions()
		{
			using (var manager = new Manager())
			{
				// The Shop node is selected first, so the New User command creates the user in
				// that database, as USE [Shop] in the script shows.
				manager.Select("Databases", "Shop");
				Control editor = manager.New("New User");
				SetText(manager.Shell, SelectTab(manager.Shell, editor, "General"), "edPrivilegeGroupName", "reporter");
				ClickCell(manager.Shell, Find<GridControl>(SelectTab(manager.Shell, editor, "Role Membership")), "NameColumn", "auditors", "CheckColumn");
				ClickCell(manager.Shell, Find<GridControl>(SelectTab(manager.Shell, editor, "Owned Schemas")), "NameColumn", "sales", "CheckColumn");
				Control permissions = SelectTab(manager.Shell, editor, "Object Permissions");
				manager.Shell.Ui(() =>
				{
					TreeView objects = Find<TreeView>(permissions, "objectTree");
					// The object tree is walked as first root node, then schema dbo, then table
					// Orders, and selecting Orders loads its permissions into the list.
					objects.SelectedNode = objects.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "dbo").Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders");
					var available = Find<CheckedListBoxControl>(permissions, "clbAvailablePrivileges");
					// Checking SELECT and INSERT in the available list adds them as granted rows;
					// the next click switches INSERT to Deny.
					available.Items.Single(i => (string)i.Value == "SELECT").CheckState = CheckState.Checked;
					available.Items.Single(i => (string)i.Value == "INSERT").CheckState = CheckState.Checked;
				});
				ClickCell(manager.Shell, Find<GridControl>(permissions, "privilegesGrid"), "Privilege", "INSERT", "Deny");

				manager.Click("Script Changes");
				// No login was picked, so the user is scripted WITHOUT LOGIN. Object permissions
				// come before role membership, and schema ownership comes last.
				Assert.Equal(Lines("SET TRANSACTION ISOLATION LEVEL REPEATABLE READ", "GO", "USE [Shop]", "GO", "CREATE USER [reporter] WITHOUT LOGIN", "GO",
					"GRANT SELECT ON [dbo].[Orders] TO [reporter]", "GO", "DENY INSERT ON [dbo].[Orders] TO [reporter]", "GO", "ALTER ROLE [auditors] ADD MEMBER [reporter]", "GO",
					"ALTER AUTHORIZATION ON SCHEMA::[sales] TO [reporter]", "GO", ""), manager.LastDocument);
				manager.Click("Apply Changes");
				Assert.Single(manager.Query("SELECT 1 FROM sys.database_role_members m JOIN sys.database_principals r ON r.principal_id = m.role_principal_id JOIN sys.database_principals u ON u.principal_id = m.member_principal_id WHERE r.name = 'auditors' AND u.name = 'reporter'"));
				Assert.Equal("reporter", manager.Query("SELECT p.name FROM sys.schemas s JOIN sys.database_principals p ON p.principal_id = s.principal_id WHERE s.name = 'sales'").Single()[0]);
				// Each row is joined with spaces as permission, state and object name; ordering by
				// permission name makes INSERT come first.
				Assert.Equal(new[] { "INSERT D Orders", "SELECT G Orders" }, manager.Query("SELECT p.permission_name, p.state, o.name FROM sys.database_permissions p JOIN sys.objects o ON o.object_id = p.major_id JOIN sys.database_principals u ON u.principal_id = p.grantee_principal_id WHERE u.name = 'reporter' ORDER BY p.permission_name")
					.Select(r => string.Join(" ", r)).ToArray());
			}
		}

		[Fact]
		public void ANewWindowsUserIsCreatedWithoutAPassword()
		{
			using (var manager = new Manager())
			{
				manager.Select("Databases", "Shop");
				// The user gets a domain-style name and the Windows user type, with no password
				// fields set.
				Control general = SelectTab(manager.Shell, manager.New("New User"), "General");
				SetText(manager.Shell, general, "edPrivilegeGroupName", @"SHOP\reporter");
				manager.Shell.Ui(() =>
				{
					var type = Find<LookUpEdit>(general, "cbType");
					type.SelectedIndex = type.Items.IndexOf("Windows user");
				});
				manager.Click("Script Changes");
				// A Windows user is scripted as a plain CREATE USER, with neither FOR LOGIN nor
				// WITHOUT LOGIN.
				Assert.Equal(Lines("SET TRANSACTION ISOLATION LEVEL REPEATABLE READ", "GO", "USE [Shop]", "GO", @"CREATE USER [SHOP\reporter]", "GO", ""), manager.LastDocument);
				manager.Click("Apply Changes");
				Assert.Empty(manager.Shell.Messages);
				// Only principals whose names start with SHOP\ are kept, so the seeded and
				// built-in principals don't affect the comparison.
				Assert.Equal(new[] { @"SHOP\reporter WINDOWS_USER" }, manager.Query("SELECT name, type_desc FROM sys.database_principals").Select(r => r[0] + " " + r[1]).Where(r => r.StartsWith(@"SHOP\")).ToArray());
			}
		}

		[Fact]
		public void DenyAllOnTheObjectPermissionsPageDeniesEveryPermissionOnTheObject()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Databases", "Shop", "Users", "clerk");
				// The page editor is found inside the control that the Object Permissions tab
				// returns.
				var page = manager.Shell.Ui(() => Find<DbObjectPrivilegeEditorPage>(SelectTab(manager.Shell, editor, "Object Permissions")));
				string[] available = manager.Shell.Ui(() =>
				{
					TreeView objects = Find<TreeView>(page, "objectTree");
					objects.SelectedNode = objects.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "dbo").Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders");
					// The page fills its menu as the right button comes up on the list of permissions.
					var list = Find<CheckedListBoxControl>(page, "clbAvailablePrivileges");
					// The protected OnMouseUp is invoked by reflection with the right button at
					// point (5, 5), which runs the page's menu-filling code.
					typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
						.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
					// The popup and its strip are private fields, read by reflection to reach the
					// Deny All item by its resource caption.
					var popup = (PopupMenu)typeof(DbObjectPrivilegeEditorPage).GetField("contextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
					var menu = (ContextMenuStrip)typeof(PopupMenu).GetField("menu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);
					menu.Items.Cast<ToolStripItem>().Single(i => i.Text == SqlObjectEditorsRes.SqlObjectPrivilegeEditorPage_miDenyAll_Caption).PerformClick();
					// The menu is closed after the click so it does not stay open for the rest of
					// the test.
					menu.Close();
					// The permissions the list offers become the expected set, so the test does
					// not depend on a fixed list.
					return list.Items.Select(i => (string)i.Value).ToArray();
				});
				Assert.Contains("SELECT", available);

				manager.Click("Script Changes");
				// The expected script gives every listed permission one DENY line on
				// [dbo].[Orders] and one GO, in list order, after the USE header.
				Assert.Equal(Lines(new[] { "SET TRANSACTION ISOLATION LEVEL REPEATABLE READ", "GO", "USE [Shop]", "GO" }.Concat(available.SelectMany(p => new[] { "DENY " + p + " ON [dbo].[Orders] TO [clerk]", "GO" })).Concat(new[] { "" }).ToArray()), manager.LastDocument);
				manager.Click("Apply Changes");
				// The query is ordered by permission name, so the expected list is sorted too.
				// Rows are then filtered to clerk on Orders, and each must have state D.
				Assert.Equal(available.OrderBy(p => p).Select(p => p + " D").ToArray(), manager.Query("SELECT u.name, o.name, p.permission_name, p.state FROM sys.database_permissions p JOIN sys.objects o ON o.object_id = p.major_id JOIN sys.database_principals u ON u.principal_id = p.grantee_principal_id ORDER BY p.permission_name")
					.Where(r => Equals(r[0], "clerk") && Equals(r[1], "Orders")).Select(r => r[2] + " " + r[3]).ToArray());
			}
		}

		[Fact]
		public void RolesWithMembersApplicationRolesAndSchemasAreCreated()
		{
			using (var manager = new Manager())
			{
				// All three objects are created under the Shop node selected here.
				manager.Select("Databases", "Shop");
				Control role = manager.New("New Role");
				SetText(manager.Shell, SelectTab(manager.Shell, role, "General"), "edPrivilegeGroupName", "editors");
				ClickCell(manager.Shell, Find<GridControl>(SelectTab(manager.Shell, role, "Role Members")), "NameColumn", "clerk", "CheckColumn");
				// Each new object is applied before the next New command is used.
				manager.Click("Apply Changes");

				Control appRole = manager.New("New Application Role");
				Control general = SelectTab(manager.Shell, appRole, "General");
				SetText(manager.Shell, general, "edPrivilegeGroupName", "billing");
				SetText(manager.Shell, general, "edPassword", "App#1");
				SetText(manager.Shell, general, "edConfirmPassword", "App#1");
				// The default schema is set through the combo box's text, not by choosing an item.
				SetText(manager.Shell, general, "cbDefaultSchema", "sales");
				manager.Click("Script Changes");
				Assert.Contains("CREATE APPLICATION ROLE [billing] WITH PASSWORD = N'App#1', DEFAULT_SCHEMA = [sales]", manager.LastDocument);
				manager.Click("Apply Changes");

				Control schema = manager.New("New Schema");
				SetText(manager.Shell, SelectTab(manager.Shell, schema, "General"), "edPrivilegeGroupName", "archive");
				manager.Click("Apply Changes");

				Assert.Single(manager.Query("SELECT 1 FROM sys.database_role_members m JOIN sys.database_principals r ON r.principal_id = m.role_principal_id JOIN sys.database_principals u ON u.principal_id = m.member_principal_id WHERE r.name = 'editors' AND u.name = 'clerk'"));
				Assert.Equal("sales", manager.Query("SELECT default_schema_name FROM sys.database_principals WHERE name = 'billing' AND type = 'A'").Single()[0]);
				// The schema was created without picking an owner and ends up owned by dbo.
				Assert.Equal("dbo", manager.Query("SELECT p.name FROM sys.schemas s JOIN sys.database_principals p ON p.principal_id = s.principal_id WHERE s.name = 'archive'").Single()[0]);
				Assert.Contains("editors", manager.Children("Databases", "Shop", "Database Roles"));
				Assert.Contains("billing", manager.Children("Databases", "Shop", "Application Roles"));
				Assert.Contains("archive", manager.Children("Databases", "Shop", "Schemas"));
			}
		}

		[Fact]
		public void ADatabaseShowsItsCollectionsAndACollectionItsSummaryGrid()
		{
			using (var manager = new Manager())
			{
				Control database = manager.Select("Databases", "Shop");
				// The first grid on the database viewer lists the database's collections.
				GridControl collections = manager.Shell.Ui(() => Find<GridControl>(database));
				// Columns 1 and 2 of each row are joined with a space, and the asserts below match
				// on that joined text.
				string[] counts = manager.Shell.Ui(() => ((DataTable)collections.DataSource).Rows.Cast<DataRow>().Select(r => r[1] + " " + r[2]).ToArray());
				Assert.Contains("Schemas 5", counts);
				Assert.Contains("Database Roles 11", counts);

				// Selecting a collection node shows a DbObjectCollectionViewer, whose Table backs
				// its summary grid.
				var logins = (DbObjectCollectionViewer)manager.Select("Logins");
				string[] rows = manager.Shell.Ui(() => logins.Table.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["Type"] + " " + r["IsDisabled"]).ToArray());
				Assert.Contains("clerk Sql False", rows);
				var users = (DbObjectCollectionViewer)manager.Select("Databases", "Shop", "Users");
				// A user row joins name, login name and default schema, so clerk shows its login
				// clerk and the default schema dbo.
				Assert.Contains("clerk clerk dbo", manager.Shell.Ui(() => users.Table.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["LoginName"] + " " + r["DefaultSchema"]).ToArray()));
			}
		}

		/// <summary>Whether the system principals and schemas are shown, and the "Show all objects" button.</summary>
		private static Func<bool> ShowAll(Manager manager, out ToolStripButton button)
		{
			// The button is found by its text on the toolbar, as Click does, and handed back
			// through the out parameter so the test can read Checked and click it.
			button = manager.Shell.Ui(() => Find<ToolStrip>(Find<Control>(manager.Window, "barDock")).Items.OfType<ToolStripButton>().Single(i => i.Text == "Show all objects"));
			// The login sa and the user dbo serve as markers: both lists must hold them for the
			// system objects to count as shown.
			return () => manager.Children("Logins").Contains("sa") && manager.Children("Databases", "Shop", "Users").Contains("dbo");
		}

		[Fact]
		public void ShowAllObjectsShowsTheSystemPrincipalsAndSchemasAndIsKeptWhenTheProgramCloses()
		{
			ToolStripButton showAll;
			bool before;
			using (var manager = new Manager())
			{
				Func<bool> shown = ShowAll(manager, out showAll);
				// The starting state is read rather than assumed, so the test works whichever way
				// the setting was left.
				before = shown();
				Assert.Equal(before, manager.Shell.Ui(() => showAll.Checked));
				// One click must flip the lists and the button's Checked state while ordinary
				// logins such as clerk stay listed.
				manager.Shell.Ui(() => showAll.PerformClick());
				Assert.Equal(!before, shown());
				Assert.Contains("clerk", manager.Children("Logins"));
				Assert.Equal(!before, manager.Shell.Ui(() => showAll.Checked));
			}
			// A second Manager starts a new shell, which must come up with the flipped setting.
			using (var manager = new Manager())
			{
				Func<bool> shown = ShowAll(manager, out showAll);
				Assert.Equal(!before, shown());
				Assert.Equal(!before, manager.Shell.Ui(() => showAll.Checked));
				// Clicking again returns the setting to its starting value for tests that follow.
				manager.Shell.Ui(() => showAll.PerformClick());
				Assert.Equal(before, shown());
			}
		}

		[Fact]
		public void DeleteAsksAndDropsTheSelectedPrincipal()
		{
			using (var manager = new Manager())
			{
				manager.Select("Databases", "Shop", "Database Roles", "auditors");
				// Delete is the window's btnDelete button, not a toolbar item.
				manager.Shell.Ui(() => Find<SimpleButton>(manager.Window, "btnDelete").PerformClick());
				// The confirmation must name the selected role. After it, the role is gone from
				// both the server and the tree.
				Assert.Equal(string.Format(DbStringsRes.ConfirmDropObject, "auditors"), manager.Shell.WaitForMessage());
				Assert.Empty(manager.Query("SELECT name FROM sys.database_principals WHERE name = 'auditors'"));
				Assert.DoesNotContain("auditors", manager.Children("Databases", "Shop", "Database Roles"));
			}
		}

		[Fact]
		public void AChangeTheServerRefusesIsReportedAndKeptInTheEditor()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Databases", "Shop", "Users", "clerk");
				// guest is a user that every SQL Server database already has, so the server
				// refuses the rename.
				SetText(manager.Shell, SelectTab(manager.Shell, editor, "General"), "edPrivilegeGroupName", "guest");
				manager.Click("Apply Changes");
				Assert.Contains("already exists", manager.Shell.WaitForMessage());
				// clerk still exists on the server, so the refused rename changed nothing.
				Assert.Single(manager.Query("SELECT name FROM sys.database_principals WHERE name = 'clerk'"));
				// The editor's local object keeps the refused name, so the user's edit is not
				// lost.
				Assert.Equal("guest", manager.Shell.Ui(() => ((SqlUserSecurityEditorControl)editor).DbObjectEditor.LocalObject.Name));
			}
		}

		[Fact]
		public void ARoleWithoutANameIsRefusedByTheServer()
		{
			using (var manager = new Manager())
			{
				manager.Select("Databases", "Shop");
				// The name is cleared explicitly, so the CREATE reaches the server with an empty
				// name.
				SetText(manager.Shell, SelectTab(manager.Shell, manager.New("New Role"), "General"), "edPrivilegeGroupName", "");
				manager.Click("Apply Changes");
				Assert.Contains("name is missing or empty", manager.Shell.WaitForMessage());
				// The failed role must not appear in the tree as an empty-named node.
				Assert.DoesNotContain("", manager.Children("Databases", "Shop", "Database Roles"));
			}
		}

		[Fact]
		public void LeavingAnObjectWithChangesAsksToApplyThem()
		{
			using (var manager = new Manager())
			{
				Control editor = manager.Select("Databases", "Shop", "Users", "clerk");
				// The default schema is changed on the user editor without applying it.
				SetText(manager.Shell, SelectTab(manager.Shell, editor, "General"), "cbDefaultSchema", "sales");
				manager.Select("Databases", "Shop", "Schemas", "sales");
				// Moving to another node shows the save question, naming the object as database
				// and user: Shop.clerk.
				Assert.Equal(string.Format(SqlSecurityManagerRes.DbSecurityManager_SaveChanges, "Shop.clerk"), manager.Shell.WaitForMessage());
				// After that question, the server's default schema for clerk is sales.
				Assert.Equal("sales", manager.Query("SELECT default_schema_name FROM sys.database_principals WHERE name = 'clerk'").Single()[0]);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer
{
	/// <summary>
	/// The Test Manager: the databases of a connection that hold the tSQLt framework, their test
	/// classes and their tests, read through the test repository. The connection is that of the
	/// object the window was opened for, else the current one. The buttons and the context menu run
	/// the unit test commands on the selected node.
	/// </summary>
	public class TestManagerControl : ToolWindowControl
	{
		private const string CommandGroup = "SqlUnitTest";
		private readonly ToolStrip toolBar = new ToolStrip { Name = "toolBar", GripStyle = ToolStripGripStyle.Hidden };
		private readonly TreeView tree = new TreeView { Name = "tests", Dock = DockStyle.Fill, HideSelection = false };
		private readonly ContextMenuStrip nodeMenu = new ContextMenuStrip();
		private readonly ITestRepository repository;
		private IDataConnectionSupport connection;

		public TestManagerControl()
		{
			Text = TestSupportRes.TestManagerControl_Caption;
			repository = ServiceManager.GetService<ITestRepository>();
			toolBar.Items.Add(new ToolStripButton(TestSupportRes.TestManagerControl_Refresh, null, (s, e) => LoadDatabases(true)) { Name = "refresh" });
			toolBar.Items.Add(new ToolStripButton(TestSupportRes.TestManagerControl_AddTest, null, (s, e) => Run("AddTest", SelectedNode)) { Name = "AddTest" });
			toolBar.Items.Add(new ToolStripButton(TestSupportRes.TestManagerControl_Run, null, (s, e) => RunSelected()) { Name = "run" });
			Controls.Add(tree);
			Controls.Add(toolBar);
			tree.BeforeExpand += (s, e) => LoadMembers((TestNode)e.Node);
			tree.MouseDown += (s, e) =>
			{
				TreeNode node = tree.GetNodeAt(e.Location);
				if (node != null)
					tree.SelectedNode = node;
			};
			tree.ContextMenuStrip = nodeMenu;
			nodeMenu.Opening += (s, e) => e.Cancel = !FillNodeMenu(SelectedNode);
			repository.Updated += result =>
			{
				if (IsHandleCreated)
					BeginInvoke((Action)(() => LoadDatabases(false)));
			};
			ServiceManager.GetService<IExplorerService>().CurrentConnectionChanged += (s, e) =>
			{
				if (Visible)
					LoadDatabases(false);
			};
			VisibleChanged += (s, e) =>
			{
				if (Visible)
					LoadDatabases(true);
			};
		}

		private TestNode SelectedNode
		{
			get { return tree.SelectedNode as TestNode; }
		}

		/// <summary>The connection of the object the window was opened for, else the current connection.</summary>
		private IDataConnectionSupport Connection
		{
			get
			{
				var dbObject = Window == null ? null : Window.SelectedObject as IDbObject;
				if (dbObject != null)
					return dbObject.ConnectionSupport;
				IDataConnection current = ServiceManager.GetService<IExplorerService>().CurrentConnection;
				return current == null ? null : current.ConnectionSupport;
			}
		}

		/// <summary>Lists the databases with the framework; force reads them from the server again.</summary>
		private async void LoadDatabases(bool force)
		{
			connection = Connection;
			tree.Nodes.Clear();
			if (connection == null)
				return;
			IList<IDbObjectModel> databases = await repository.GetDatabases(connection, force);
			tree.Nodes.Clear();
			foreach (IDbObjectModel database in databases.OrderBy(d => d.Name))
				tree.Nodes.Add(new TestNode(database, true));
		}

		/// <summary>Reads the classes of a database or the tests of a class when its node is first expanded.</summary>
		private async void LoadMembers(TestNode node)
		{
			if (!node.Pending)
				return;
			node.Pending = false;
			string database = node.Model.GetDatabaseName();
			IList<IDbObjectModel> members = node.Model.Type == DbObjectType.Database
				? await repository.GetClasses(connection, database)
				: await repository.GetTests(connection, database, node.Model.Name);
			node.Nodes.Clear();
			foreach (IDbObjectModel member in members.OrderBy(m => m.Name))
				node.Nodes.Add(new TestNode(member, member.Type == DbObjectType.Schema));
			node.Expand();
		}

		/// <summary>Runs the tests of the selected node: a test, a class's or a database's.</summary>
		private void RunSelected()
		{
			TestNode node = SelectedNode;
			if (node == null)
				return;
			if (node.Model.Type == DbObjectType.Procedure)
				Run("RunTest", node.NodeObject);
			else if (node.Model.Type == DbObjectType.Schema)
				Run("RunTestClass", node.NodeObject);
			else
				Run("RunAllTests", node);
		}

		/// <summary>The commands of the node's kind; false when no node is selected.</summary>
		private bool FillNodeMenu(TestNode node)
		{
			nodeMenu.Items.Clear();
			if (node == null)
				return false;
			if (node.Model.Type == DbObjectType.Procedure)
				AddMenuItem("RunTest", TestSupportRes.TestManagerControl_RunTest, node.NodeObject);
			if (node.Model.Type == DbObjectType.Schema)
				AddMenuItem("RunTestClass", TestSupportRes.TestManagerControl_RunTestClass, node.NodeObject);
			if (node.Model.Type == DbObjectType.Database)
				AddMenuItem("RunAllTests", TestSupportRes.TestManagerControl_RunAllTests, node);
			if (node.Model.Type != DbObjectType.Procedure)
				AddMenuItem("AddTest", TestSupportRes.TestManagerControl_AddTest, node);
			if (node.Model.Type == DbObjectType.Database)
				AddMenuItem("UninstallTestingFramework", TestSupportRes.TestManagerControl_Uninstall, node.NodeObject);
			return true;
		}

		private void AddMenuItem(string commandName, string text, object instance)
		{
			nodeMenu.Items.Add(new ToolStripMenuItem(text, null, (s, e) => Run(commandName, instance)) { Name = commandName });
		}

		/// <summary>Runs the unit test command on the instance through the shell's commands.</summary>
		private static void Run(string commandName, object instance)
		{
			ServiceManager.Commands.InvokeCommand(commandName, CommandGroup, instance);
		}

		/// <summary>A database, test class or test; its object is the one its connection makes for the model.</summary>
		private sealed class TestNode : TreeNode, INode
		{
			public TestNode(IDbObjectModel model, bool hasMembers)
				: base(model.Name)
			{
				Model = model;
				IIocContainer container = ServiceManager.GetContainer(Devart.Shell.Constants.SqlProviderId);
				IDataConnectionSupport support = ((IServerLocation)model.Location).Connection;
				NodeObject = container.Resolve<IDbObjectTransformer>().ToDbObjectFromModel(container, model, support.ServerInformation);
				Pending = hasMembers;
				if (hasMembers)
					Nodes.Add(new TreeNode());
			}

			public IDbObjectModel Model { get; private set; }
			/// <summary>True until the members are read.</summary>
			public bool Pending { get; set; }
			public object NodeObject { get; private set; }
			public INode ParentNode => Parent as INode;
			public IHierarchy ParentHierarchy => ((IDbObject)NodeObject).ConnectionSupport.Hierarchy;
		}
	}
}

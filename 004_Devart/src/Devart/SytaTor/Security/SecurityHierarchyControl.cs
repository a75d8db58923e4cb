/*
 * Shows a connection's security objects in a WinForms TreeView and lets shell code select, expand,
 * find and drop them through INode handles. SetConnection creates a private SecurityHierarchy
 * bound to the connection, and RefreshSecurity has it rebuild every node from the SqlSecurity
 * object the connection exposes: first the server logins, then a container node with one node per
 * database and that database's child collections. Every TreeNode carries its SecurityNode in Tag,
 * and the methods taking an INode cast it back to SecurityNode to reach the TreeNode, so they
 * accept only nodes made here. A nesting counter both batches repaints and silences the selection
 * events while nodes are rebuilt or selected from code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The tree of a Security Manager: the logins of the server, then each database with its users, database roles,
  /// application roles and schemas. A node's path is the texts of its nodes joined by \u0001.
  /// </summary>
  public class SecurityHierarchyControl : UserControl
  {
    /// <summary>
    /// The TreeView's PathSeparator is set from this character, so FullPath joins node texts with
    /// it, and ExpandPath splits on it; both must stay the same character for GetNodePath results
    /// to be found again.
    /// </summary>
    internal const char PathSeparator = '\u0001';
    /// <summary>
    /// HideSelection is false so the selected node stays highlighted after the tree loses focus.
    /// </summary>
    private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = "securityTree" };
    private SecurityHierarchy hierarchy;
    /// <summary>
    /// Nesting depth of BeginUpdate/EndUpdate and of code-driven SelectNode calls; while it is
    /// above zero, neither selection event is raised.
    /// </summary>
    private int updating;

    public SecurityHierarchyControl()
    {
      tree.PathSeparator = PathSeparator.ToString();
      // Without an image service the tree has no ImageList, and SetImage also checks for null, so
      // nodes are then shown without icons.
      if (ServiceManager.Images != null)
        tree.ImageList = ServiceManager.Images.ImageList;
      Controls.Add(tree);
      // AfterSelect is forwarded only outside updates, so selection changes caused by Nodes.Clear
      // during a rebuild or by SelectNode do not notify listeners.
      tree.AfterSelect += (s, e) => { if (updating == 0) SelectionChanged?.Invoke(this, EventArgs.Empty); };
      tree.BeforeSelect += (s, e) =>
      {
        // Selections made from code are never offered for veto; only user selections reach
        // SelectionChanging.
        if (updating > 0)
          return;
        var args = new System.ComponentModel.CancelEventArgs();
        SelectionChanging?.Invoke(this, args);
        // A handler that sets Cancel keeps the old node selected, for example while an editor
        // still holds unsaved changes.
        e.Cancel = args.Cancel;
      };
    }

    /// <summary>Raised before another node is selected by the user; a handler may refuse it.</summary>
    public event System.ComponentModel.CancelEventHandler SelectionChanging;
    public event EventHandler SelectionChanged;

    internal TreeView Tree => tree;

    public ISecurityDataConnectionHierarchy Hierarchy => hierarchy;

    public IList<INode> SelectedNodes
    {
      // The TreeView allows a single selection, so the result is always a new list with zero or
      // one node. The Tag cast relies on every node having been made by AddNode.
      get { return tree.SelectedNode == null ? new List<INode>() : new List<INode> { (INode)tree.SelectedNode.Tag }; }
    }

    /// <summary>Shows the security of the connection (none when null).</summary>
    public void SetConnection(IDataConnectionSupport connectionSupport)
    {
      // The old tree is cleared first, so a null connection leaves an empty tree with no
      // hierarchy. A new hierarchy shows nothing until RefreshSecurity builds it.
      ClearHierarchies();
      if (connectionSupport != null)
        hierarchy = new SecurityHierarchy(this, connectionSupport);
    }

    public void ClearHierarchies()
    {
      tree.Nodes.Clear();
      hierarchy = null;
    }

    /// <summary>Reads the security of the connection again and shows the objects that the schema type shows.</summary>
    public void RefreshSecurity(SchemaType schemaType)
    {
      // Without a connection there is nothing to read, so the tree is left as it is.
      if (hierarchy == null)
        return;
      // Wrapping Build keeps the tree from repainting per node and mutes selection events while
      // nodes are cleared. The finally block restores the counter even when reading the catalog
      // throws.
      BeginUpdate();
      try
      {
        hierarchy.Build(schemaType);
      }
      finally
      {
        EndUpdate();
      }
    }

    public void BeginUpdate()
    {
      // Only the outermost call suspends drawing. For example, two nested BeginUpdate calls raise
      // the counter to 2, and tree.EndUpdate runs only when the second EndUpdate brings it back to
      // 0, so the calls must be paired.
      if (updating++ == 0)
        tree.BeginUpdate();
    }

    public void EndUpdate()
    {
      if (--updating == 0)
        tree.EndUpdate();
    }

    /// <summary>Selects the node; a selection made here asks nobody, but tells of it when notify is true.</summary>
    public void SelectNode(INode node, bool notify)
    {
      // The node must be a SecurityNode made by this control; any other INode fails the cast.
      var treeNode = ((SecurityNode)node).TreeNode;
      // The raised counter suppresses both the BeforeSelect veto and AfterSelect, so the only
      // notification is the single one sent below when notify is true, after the counter is
      // restored.
      updating++;
      try
      {
        tree.SelectedNode = treeNode;
        // EnsureVisible expands the ancestors and scrolls so the selected node can be seen.
        treeNode.EnsureVisible();
      }
      finally
      {
        updating--;
      }
      if (notify)
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public void SetTopNode(INode node)
    {
      // Scrolls the tree so that this node becomes the first visible row.
      tree.TopNode = ((SecurityNode)node).TreeNode;
    }

    public string GetNodePath(INode node)
    {
      // FullPath joins the texts from the root down with PathSeparator. For example, node "dbo"
      // under "Users" under database "master" gives those texts joined in that order beneath the
      // databases node's text; ExpandPath accepts this string back.
      return ((SecurityNode)node).TreeNode.FullPath;
    }

    /// <summary>The nodes of the collection and all their descendants, each before its children.</summary>
    internal static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
    {
      // The walk is depth-first and lazy, yielding each node before its subtree, so a caller that
      // stops early does not visit the rest of the tree.
      foreach (TreeNode node in nodes)
      {
        yield return node;
        foreach (TreeNode child in Nodes(node.Nodes))
          yield return child;
      }
    }

    internal SecurityNode AddNode(TreeNodeCollection nodes, string text, object nodeObject, SecurityNode parent)
    {
      // The SecurityNode is stored in Tag before the TreeNode is added, so every node in the tree
      // already carries its handle. The node takes the current hierarchy field, so it is meant to
      // be called while a hierarchy is set, as Build does; parent is null for top-level nodes.
      var treeNode = new TreeNode(text);
      var node = new SecurityNode(hierarchy, parent, nodeObject, treeNode);
      treeNode.Tag = node;
      nodes.Add(treeNode);
      return node;
    }

    /// <summary>A node of the security tree.</summary>
    internal sealed class SecurityNode : INode
    {
      /// <summary>
      /// Ties a TreeNode to the object it shows; the properties are set only here.
      /// </summary>
      public SecurityNode(IHierarchy hierarchy, INode parent, object nodeObject, TreeNode treeNode)
      {
        ParentHierarchy = hierarchy;
        ParentNode = parent;
        NodeObject = nodeObject;
        TreeNode = treeNode;
      }

      public IHierarchy ParentHierarchy { get; private set; }
      public INode ParentNode { get; private set; }
      public object NodeObject { get; private set; }
      public TreeNode TreeNode { get; private set; }
    }

    /// <summary>The security tree of one connection, built from its SqlSecurity.</summary>
    private sealed class SecurityHierarchy : ISecurityDataConnectionHierarchy, IHierarchyWindow
    {
      /// <summary>
      /// The owning control, whose tree and AddNode are used to build nodes.
      /// </summary>
      private readonly SecurityHierarchyControl control;

      public SecurityHierarchy(SecurityHierarchyControl control, IDataConnectionSupport connectionSupport)
      {
        this.control = control;
        ConnectionSupport = connectionSupport;
      }

      public IDataConnectionSupport ConnectionSupport { get; private set; }
      public bool IsRefreshing { get; private set; }
      public IHierarchyWindow HierarchyWindow => this;

      /// <summary>Rebuilds the tree from the catalog.</summary>
      public void Build(SchemaType schemaType)
      {
        // IsRefreshing is true for the whole rebuild and is reset in finally, even when opening
        // the connection or reading the catalog fails.
        IsRefreshing = true;
        try
        {
          TreeView tree = control.tree;
          tree.Nodes.Clear();
          // The connection is opened before its SecurityObject property is read.
          ConnectionSupport.Open();
          var security = (SqlSecurity)ConnectionSupport.GetProperty("SecurityObject");
          security.Reset();
          // Logins form the first top-level node, with no parent node.
          AddCollection(tree.Nodes, security.ServerSecurity.Logins, null, schemaType);
          // The databases container holds no object, so FindFirstObject never returns it.
          SecurityNode databases = control.AddNode(tree.Nodes, SytaTorUtils.GetStringResourceByType("Database", true), null, null);
          foreach (SqlDatabaseSecurity database in security.DatabaseSecurity)
          {
            SecurityNode databaseNode = control.AddNode(databases.TreeNode.Nodes, database.Name, database, databases);
            var collections = new ArrayList();
            // CreateChildren fills the list with the database's collections, and each collection
            // becomes one node under the database node.
            database.CreateChildren(collections, null, false, schemaType, null);
            foreach (DbObjectCollection collection in collections)
              AddCollection(databaseNode.TreeNode.Nodes, collection, databaseNode, schemaType);
          }
          // The container is expanded, and of its children only the database that the connection
          // currently uses, matched ignoring case, is opened.
          databases.TreeNode.Expand();
          foreach (TreeNode node in databases.TreeNode.Nodes)
            if (string.Equals(node.Text, ConnectionSupport.Database, StringComparison.OrdinalIgnoreCase))
              node.Expand();
        }
        finally
        {
          IsRefreshing = false;
        }
      }

      private void AddCollection(TreeNodeCollection nodes, DbObjectCollection collection, SecurityNode parent, SchemaType schemaType)
      {
        // One node for the collection, titled by its item type, and then one node per object. Only
        // these two levels are added; objects' own children are not shown.
        SecurityNode node = control.AddNode(nodes, SytaTorUtils.GetStringResourceByType(collection.ItemType, true), collection, parent);
        SetImage(node.TreeNode, collection.ItemType);
        var children = new List<DbObject>();
        collection.CreateChildren(children, null, false, schemaType, null);
        foreach (DbObject child in children)
          SetImage(control.AddNode(node.TreeNode.Nodes, child.Name, child, node).TreeNode, child.ObjectType);
      }

      private static void SetImage(TreeNode node, string objectType)
      {
        // Both indexes get the same icon, so a node's image does not change when it is selected.
        if (ServiceManager.Images != null)
          node.ImageIndex = node.SelectedImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(objectType));
      }

      public INode FindFirstObject()
      {
        // The first node in display order whose object is a DbObject, or null when the tree holds
        // none.
        return Nodes(control.tree.Nodes).Select(n => (INode)n.Tag).FirstOrDefault(n => n.NodeObject is DbObject);
      }

      public INode ExpandPath(string path, bool select, bool expand, bool load)
      {
        TreeNodeCollection nodes = control.tree.Nodes;
        TreeNode found = null;
        // Each segment is matched, ignoring case, only among the children of the previous match,
        // starting from the root nodes. The first segment without a match returns null. Expanding
        // each match's parent opens the whole path down to the found node; for example, "A" then
        // "b" finds root A, then b under A, and expands A.
        foreach (string text in path.Split(PathSeparator))
        {
          found = nodes.Cast<TreeNode>().FirstOrDefault(n => string.Equals(n.Text, text, StringComparison.OrdinalIgnoreCase));
          if (found == null)
            return null;
          if (found.Parent != null)
            found.Parent.Expand();
          nodes = found.Nodes;
        }
        if (found == null)
          return null;
        if (expand)
          found.Expand();
        // Selecting here notifies SelectionChanged, unlike the IHierarchyWindow SelectNode below.
        if (select)
          control.SelectNode((INode)found.Tag, true);
        return (INode)found.Tag;
      }

      /// <summary>The tree shows no state of its nodes to update.</summary>
      public void UpdateNodeStatus(INode node)
      {
      }

      /// <summary>Drops the object on the server, after asking when confirm is true.</summary>
      public bool DeleteObject(object value, bool confirm)
      {
        // The value must implement IDbObject.
        var dbObject = (IDbObject)value;
        // Returns false without touching the server when the user declines.
        if (confirm && !ServiceManager.Messages.AskQuestion(control, string.Format(DbStringsRes.ConfirmDropObject, dbObject.Name)))
          return false;
        // The drop script for the single object is produced by ComparisonService and run on a
        // connection borrowed from the connection support.
        string script = ComparisonService.Script(null, new[] { dbObject }, null, true);
        IDbScript dbScript = ConnectionSupport.CreateScript(script);
        System.Data.IDbConnection connection = ConnectionSupport.LockIDbConnection();
        try
        {
          dbScript.Connection = connection;
          dbScript.Execute();
        }
        finally
        {
          // The connection is unlocked in finally, so it is released even when Execute throws. No
          // node is removed here, so the tree still shows the object until it is rebuilt.
          ConnectionSupport.UnlockIDbConnection(connection);
        }
        return true;
      }

      public void SelectNode(INode node, bool activate)
      {
        // Selects without raising SelectionChanged.
        control.SelectNode(node, false);
      }

      public void ExpandNode(INode node)
      {
        ((SecurityNode)node).TreeNode.Expand();
      }
    }
  }
}

/*
 * Provides a WinForms page for editing the object permissions of a principal. On first load it
 * builds a tree of the database's securables through ObjectHierarchy.Fill, fills a grid row for
 * each held privilege, and lists the permissions of the selected node. Checking or clearing a
 * listed permission first removes any matching privilege, then, when checked, adds one made by the
 * subclass's CreatePrivilege. This keeps the principal's PrivilegeCollection and the grid rows in
 * step. The filling flag and Loading stop the page's own fills from counting as edits. Subclasses
 * supply CreatePrivilege and GetAvailablePrivileges and may override the grid and menu hooks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The object permissions of a principal. On the left the securables of its database (the database, its schemas,
  /// their objects and columns) and, for the chosen one, the permissions it can have, checked when the principal
  /// holds them; on the right a row for each permission the principal holds. Checking a permission grants it,
  /// clearing it revokes it.
  /// </summary>
  public abstract class DbObjectPrivilegeEditorPage : SecurityEditorPage
  {
    /// <summary>
    /// These images are drawn once when the type loads and are shared by every page. tick marks
    /// each held privilege's row.
    /// </summary>
    protected static readonly Image tick = PlaceholderImage(Color.Green);
    protected static readonly Image exclamation = PlaceholderImage(Color.Orange);

    /// <summary>
    /// These indexes follow the column order the constructor adds: image, privilege, owner, object,
    /// grant option, privilege object. GetPrivilegeRow and InitGrid both rely on this order.
    /// </summary>
    protected int columnImageIndex = 0;
    protected int columnGrantOptionIndex = 4;
    protected int columnPrivilegeObjectIndex = 5;
    protected LabelControl lbUsers;
    protected CheckedListBoxControl clbAvailablePrivileges;
    protected CheckEdit chkShowAll;
    protected BarButtonItem miGrantAll;
    protected PopupMenu contextMenu;
    protected DataTable dtPrivileges;
    protected CustomGridControl gridControl;
    protected CustomGridView dgPrivilegesView;
    /// <summary>
    /// This shows the grant option cell as a check box whose value is a CheckState.
    /// </summary>
    private readonly RepositoryItemCheckEdit rieGrantOption = new RepositoryItemCheckEdit();
    private readonly TreeView objectTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = "objectTree" };
    private IHierarchy hierarchy;
    /// <summary>
    /// This is true while FillAvailablePrivileges rebuilds the list, so the check events it raises
    /// are ignored.
    /// </summary>
    private bool filling;

    protected DbObjectPrivilegeEditorPage()
    {
      dtPrivileges = new DataTable("Privileges");
      dtPrivileges.Columns.Add(new DataColumn("Image", typeof(Image)));
      dtPrivileges.Columns.Add(new DataColumn("Privilege", typeof(string)));
      dtPrivileges.Columns.Add(new DataColumn("Owner", typeof(string)));
      dtPrivileges.Columns.Add(new DataColumn("Object", typeof(string)));
      dtPrivileges.Columns.Add(new DataColumn("GrantOption", typeof(CheckState)) { Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbPrivilegeEditorPage_colWithGrantOption_Caption });
      // This column holds the Privilege itself, so a row can be matched back to it by reference.
      // InitGrid hides it.
      dtPrivileges.Columns.Add(new DataColumn("PrivilegeObject", typeof(object)));
      // Both query handlers keep the cell value a CheckState rather than a bool.
      rieGrantOption.QueryCheckStateByValue += QueryCheckStateByValue;
      rieGrantOption.QueryValueByCheckState += QueryValueByCheckState;
      rieGrantOption.CheckedChanged += (s, e) => GrantOptionChanged();

      lbUsers = new LabelControl { Name = "lbUsers", Dock = DockStyle.Top, Text = "Objects:" };
      chkShowAll = new CheckEdit { Name = "chkShowAll", Dock = DockStyle.Bottom, Text = "Show all" };
      clbAvailablePrivileges = new CheckedListBoxControl { Name = "clbAvailablePrivileges", Dock = DockStyle.Bottom, Height = 160 };
      clbAvailablePrivileges.ItemCheckChanged += OnAvailablePrivilegeChecked;
      // A right click fills the context menu through BeforeShowPopupMenu and then shows it at the
      // mouse.
      clbAvailablePrivileges.MouseUp += (s, e) =>
      {
        if (e.Button != MouseButtons.Right)
          return;
        BeforeShowPopupMenu(clbAvailablePrivileges);
        contextMenu.ShowPopup(clbAvailablePrivileges, e.Location);
      };
      miGrantAll = new BarButtonItem { Name = "miGrantAll", Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbObjectPrivilegeEditorPage_miGrantAll_Caption };
      miGrantAll.ItemClick += (s, e) => OnMenuItemClicked(s, e);
      contextMenu = new PopupMenu();
      // Choosing another node refills the checked list with that securable's permissions.
      objectTree.AfterSelect += (s, e) => FillAvailablePrivileges();

      gridControl = new CustomGridControl { Name = "privilegesGrid", Dock = DockStyle.Fill };
      dgPrivilegesView = new CustomGridView { Name = "privilegesView" };
      dgPrivilegesView.GridControl = gridControl;
      dgPrivilegesView.OptionsView.ShowIndicator = false;

      var left = new Panel { Dock = DockStyle.Left, Width = 270, Name = "objectsPanel" };
      // The tree is added first so it fills what the label at the top and the list and check box
      // at the bottom leave free.
      left.Controls.Add(objectTree);
      left.Controls.Add(lbUsers);
      left.Controls.Add(clbAvailablePrivileges);
      left.Controls.Add(chkShowAll);
      // Controls added later are docked first. The left panel therefore takes the left edge, the
      // splitter sits beside it, and the grid fills the rest.
      Controls.Add(gridControl);
      Controls.Add(new Splitter { Dock = DockStyle.Left });
      Controls.Add(left);
    }

    /// <summary>Shows the check state a cell holds (a CheckState).</summary>
    public static void QueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs e)
    {
      // An int is cast straight to CheckState, so 0 gives unchecked, 1 checked and 2
      // indeterminate. Values of other types are left unhandled.
      if (e.Value is CheckState || e.Value is int)
      {
        e.CheckState = (CheckState)e.Value;
        e.Handled = true;
      }
      else if (e.Value is bool)
      {
        e.CheckState = (bool)e.Value ? CheckState.Checked : CheckState.Unchecked;
        e.Handled = true;
      }
    }

    /// <summary>Keeps the check state itself as the cell's value.</summary>
    public static void QueryValueByCheckState(object sender, QueryValueByCheckStateEventArgs e)
    {
      // Writing the CheckState back, instead of a bool, keeps the column's values of type
      // CheckState.
      e.Value = e.CheckState;
      e.Handled = true;
    }

    protected override void LoadToControlsInternal(DbObject localObject)
    {
      base.LoadToControlsInternal(localObject);
      // By default the tree is built only once, because NeedRefreshHierarchy checks only that no
      // hierarchy exists.
      if (NeedRefreshHierarchy(localObject))
      {
        // The cast on the next line needs an ObjectHierarchy, a class private to this page. An
        // override of CreateHierarchy returning anything else makes it throw.
        hierarchy = CreateHierarchy();
        ((ObjectHierarchy)hierarchy).Fill();
      }
      dtPrivileges.Rows.Clear();
      // Only held privileges get rows. Those in the collection that are not held are left out.
      foreach (Privilege privilege in Privileges.Where(p => p.IsHeld))
        dtPrivileges.Rows.Add(GetPrivilegeRow(privilege));
      // AcceptChanges makes the loaded rows the baseline, so none of them count as added.
      dtPrivileges.AcceptChanges();
      gridControl.DataSource = dtPrivileges;
      // Columns are regenerated from the table on each load, so InitGrid has to run afterwards to
      // set captions, widths and visibility again.
      dgPrivilegesView.PopulateColumns(dtPrivileges);
      InitGrid();
      FillAvailablePrivileges();
    }

    /// <summary>The permissions of the edited principal.</summary>
    private PrivilegeCollection Privileges
    {
      // A local object that is not a principal yields a new, empty collection on each read.
      get { return LocalObject is IDbPrincipal ? ((IDbPrincipal)LocalObject).Privileges : new PrivilegeCollection(); }
    }

    protected virtual bool NeedRefreshHierarchy(DbObject localObject)
    {
      return hierarchy == null;
    }

    /// <summary>The tree of the securables; its Database property names the database (the local object's when not set).</summary>
    protected virtual IHierarchy CreateHierarchy()
    {
      return new ObjectHierarchy(this);
    }

    protected virtual void InitGrid()
    {
      // Captions are copied from the table and every column is made read-only. Only the grant
      // option column is made editable below.
      for (int i = 0; i < dgPrivilegesView.Columns.Count; i++)
      {
        dgPrivilegesView.Columns[i].Caption = dtPrivileges.Columns[i].Caption;
        dgPrivilegesView.Columns[i].OptionsColumn.AllowEdit = false;
      }
      dgPrivilegesView.Columns[columnImageIndex].Width = 20;
      dgPrivilegesView.Columns[columnImageIndex].OptionsColumn.ShowCaption = false;
      dgPrivilegesView.Columns[columnImageIndex].Caption = string.Empty;
      dgPrivilegesView.Columns[columnGrantOptionIndex].ColumnEdit = rieGrantOption;
      dgPrivilegesView.Columns[columnGrantOptionIndex].OptionsColumn.AllowEdit = true;
      // The grant option column is set up for editing but stays hidden, and so does the privilege
      // object column.
      dgPrivilegesView.Columns[columnGrantOptionIndex].Visible = false;
      dgPrivilegesView.Columns[columnPrivilegeObjectIndex].Visible = false;
    }

    /// <summary>The privilege a principal is granted on the securable (state is the permission's name).</summary>
    protected abstract Privilege CreatePrivilege(string state, string name, IDbObject db, bool adminOption);

    /// <summary>The owner the permission names for the securable.</summary>
    protected virtual string GetOwner(IDbObject db)
    {
      return db.Owner;
    }

    protected virtual object[] GetPrivilegeRow(Privilege p)
    {
      // For example, object Orders with column Id shows as Orders.Id. Without a column it shows as
      // just Orders.
      string obj = p.ObjectName + (string.IsNullOrEmpty(p.Column) ? string.Empty : "." + p.Column);
      // The values must follow the table's column order. The last value is the privilege itself.
      return new object[] { tick, p.Name, p.ObjectOwner, obj, p.AdminOption ? CheckState.Checked : CheckState.Unchecked, p };
    }

    /// <summary>The names of the permissions that can be granted on the object.</summary>
    protected virtual ICollection<string> GetAvailablePrivileges(IDbObject obj, string name)
    {
      return new List<string>();
    }

    /// <summary>The focused row's grant option has been changed.</summary>
    protected virtual void GrantOptionChanged()
    {
      // The focused row is the one holding the check box being edited, and its Privilege sits in
      // the hidden column.
      DataRow row = dgPrivilegesView.GetDataRow(dgPrivilegesView.FocusedRowHandle);
      var privilege = (Privilege)row[columnPrivilegeObjectIndex];
      // Only Checked sets the grant option. Unchecked or indeterminate clears it.
      privilege.AdminOption = (CheckState)dgPrivilegesView.EditingValue == CheckState.Checked;
      row[columnGrantOptionIndex] = dgPrivilegesView.EditingValue;
      WasChanged = true;
    }

    /// <summary>Fills the context menu of the sender before it shows.</summary>
    protected virtual void BeforeShowPopupMenu(object sender)
    {
      contextMenu.ClearLinks();
      if (sender == clbAvailablePrivileges)
        contextMenu.AddItem(miGrantAll);
    }

    protected virtual void OnMenuItemClicked(object sender, ItemClickEventArgs e)
    {
      if (e.Item != miGrantAll)
        return;
      // Checking an item raises ItemCheckChanged, so each item is granted just as if it were
      // clicked.
      foreach (CheckedListBoxItem item in clbAvailablePrivileges.Items.Where(i => i.CheckState != CheckState.Checked))
        item.CheckState = CheckState.Checked;
    }

    public override void UpdateControls()
    {
      base.UpdateControls();
      // Grant all is enabled only while some listed permission is still unchecked.
      miGrantAll.Enabled = clbAvailablePrivileges.Items.Any(i => i.CheckState != CheckState.Checked);
    }

    /// <summary>Selects the object's node in the tree.</summary>
    public void SelectObject(IDbObject dbObject)
    {
      // All nodes are searched, matching object type and name while ignoring case. The first match
      // in tree order wins, even when same-named objects exist in other schemas.
      TreeNode node = SecurityHierarchyControl.Nodes(objectTree.Nodes).FirstOrDefault(n => n.Tag is IDbObject && ((IDbObject)n.Tag).ObjectType == dbObject.ObjectType
        && string.Equals(((IDbObject)n.Tag).Name, dbObject.Name, StringComparison.OrdinalIgnoreCase));
      if (node != null)
        objectTree.SelectedNode = node;
    }

    private IDbObject SelectedObject => objectTree.SelectedNode == null ? null : objectTree.SelectedNode.Tag as IDbObject;

    /// <summary>Lists the permissions of the chosen securable, checked when the principal holds them.</summary>
    private void FillAvailablePrivileges()
    {
      // The flag is set before the list is cleared, so every check event raised while refilling is
      // ignored. The finally block resets it, even on the early return.
      filling = true;
      try
      {
        clbAvailablePrivileges.Items.Clear();
        IDbObject selected = SelectedObject;
        if (selected == null || LocalObject == null)
          return;
        // Each offered permission is checked when the principal has a held privilege with the same
        // key.
        foreach (string name in GetAvailablePrivileges(selected, LocalObject.Name))
        {
          Privilege held = Find(name, selected);
          clbAvailablePrivileges.Items.Add(name, held != null && held.IsHeld ? CheckState.Checked : CheckState.Unchecked);
        }
      }
      finally
      {
        filling = false;
      }
      // This runs after filling so Grant all reflects the new list. The early return inside the
      // try skips it.
      UpdateControls();
    }

    /// <summary>The permission of the name on the securable that the principal has, or null.</summary>
    private Privilege Find(string name, IDbObject securable)
    {
      // A temporary privilege is built only for its Key, and the principal's privileges are
      // matched on that key.
      string key = CreatePrivilege(name, LocalObject.Name, securable, false).Key;
      return Privileges.FirstOrDefault(p => p.Key == key);
    }

    /// <summary>A permission checked is granted (a row is added), one cleared is taken (its row is removed).</summary>
    private void OnAvailablePrivilegeChecked(object sender, ItemCheckEventArgs e)
    {
      IDbObject selected = SelectedObject;
      // Changes made while filling or loading, or with no node selected, are ignored.
      if (filling || Loading || selected == null)
        return;
      string name = (string)clbAvailablePrivileges.Items[e.Index].Value;
      Privilege old = Find(name, selected);
      // An existing privilege is removed whether the item was checked or cleared, so checking
      // never leaves a duplicate.
      if (old != null)
      {
        Privileges.Remove(old);
        // The matching rows are copied with ToList before any are removed from the table being
        // enumerated.
        foreach (DataRow row in dtPrivileges.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r[columnPrivilegeObjectIndex] == old).ToList())
          dtPrivileges.Rows.Remove(row);
      }
      if (e.NewValue == CheckState.Checked)
      {
        // For a group of principals the new privilege starts with the grant option set, and
        // otherwise without it.
        Privilege privilege = CreatePrivilege(name, LocalObject.Name, selected, LocalObject is DbPrincipalGroup);
        Privileges.Add(privilege);
        dtPrivileges.Rows.Add(GetPrivilegeRow(privilege));
      }
      // AcceptChanges commits the removals at once, so removed rows are not kept in the Deleted
      // state.
      dtPrivileges.AcceptChanges();
      WasChanged = true;
      UpdateControls();
    }

    private static Image PlaceholderImage(Color color)
    {
      // This makes a 16 by 16 bitmap with an 8 pixel dot of the given color at its center.
      var image = new Bitmap(16, 16);
      using (Graphics graphics = Graphics.FromImage(image))
      using (var brush = new SolidBrush(color))
        graphics.FillEllipse(brush, 4, 4, 8, 8);
      return image;
    }

    /// <summary>
    /// The securables of a database: the database, its schemas and their tables, views, procedures and functions,
    /// with the columns of tables and views. Only objects with permissions that can be granted are listed.
    /// </summary>
    private sealed class ObjectHierarchy : IHierarchy, IPropertyProvider
    {
      private readonly DbObjectPrivilegeEditorPage page;
      /// <summary>
      /// This dictionary backs the Database and AvailablePrivileges properties read by Fill and
      /// Available. Keys that were never set read as null.
      /// </summary>
      private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

      public ObjectHierarchy(DbObjectPrivilegeEditorPage page)
      {
        this.page = page;
      }

      public IHierarchyWindow HierarchyWindow => null;

      public bool IsPropertySupported(string name)
      {
        return name == "Database" || name == "AvailablePrivileges";
      }

      public object GetProperty(string name)
      {
        object value;
        return properties.TryGetValue(name, out value) ? value : null;
      }

      public void SetProperty(string name, object value)
      {
        properties[name] = value;
      }

      /// <summary>
      /// The page drives the tree itself, so these navigation members return null or false, or do
      /// nothing.
      /// </summary>
      public INode ExpandPath(string path, bool select, bool expand, bool load)
      {
        return null;
      }

      public bool DeleteObject(object dbObject, bool confirm)
      {
        return false;
      }

      public void UpdateNodeStatus(INode node)
      {
      }

      /// <summary>Lists the securables of the database from its catalog.</summary>
      public void Fill()
      {
        DbObject local = page.LocalObject;
        // If no Database property is set, the local object's Owner names the database. If that is
        // null too, the tree stays empty.
        string database = (string)GetProperty("Database") ?? local.Owner;
        IDataConnectionSupport connectionSupport = local.ConnectionSupport;
        TreeView tree = page.objectTree;
        // BeginUpdate holds repainting while nodes are added, and the finally block ends it even
        // when a query throws.
        tree.BeginUpdate();
        try
        {
          tree.Nodes.Clear();
          if (database == null)
            return;
          var root = new SqlDatabase(local.IocContainer, database, connectionSupport, local.ServerInformation);
          TreeNode rootNode = Add(tree.Nodes, database, root);
          var schemas = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);
          // Schema nodes are kept by name, ignoring case, so each object row can find its parent
          // node.
          foreach (object[] row in root.ReadRows("SELECT name FROM sys.schemas ORDER BY name"))
            schemas[(string)row[0]] = Add(rootNode.Nodes, (string)row[0], new SqlSchema(local.IocContainer, (string)row[0], database, null, connectionSupport, local.ServerInformation));
          // All columns are read in one query and grouped per object below by object_id, in
          // column_id order.
          List<object[]> columns = root.ReadRows("SELECT c.object_id, c.name FROM sys.columns c ORDER BY c.object_id, c.column_id");
          // Objects are read in schema and name order. Any object whose schema has no node is
          // skipped.
          foreach (object[] row in root.ReadRows("SELECT o.object_id, o.name, s.name, o.type FROM sys.objects o JOIN sys.schemas s ON s.schema_id = o.schema_id WHERE o.type IN ('U', 'V', 'P', 'FN', 'IF', 'TF') ORDER BY s.name, o.name"))
          {
            TreeNode schemaNode;
            if (!schemas.TryGetValue((string)row[2], out schemaNode))
              continue;
            string type = Utils.SqlDbObjectUtils.GetType((string)row[3]);
            var dbObject = DbObject.Create(connectionSupport, type, new List<string> { database, (string)row[2], (string)row[1] }, null);
            // An object for which this principal has no grantable permission is left out, along
            // with its columns.
            if (!Available(dbObject))
              continue;
            TreeNode objectNode = Add(schemaNode.Nodes, (string)row[1], dbObject);
            // Only tables and views get column nodes.
            if (type == "Table" || type == "View")
              foreach (object[] column in columns.Where(c => Convert.ToInt64(c[0]) == Convert.ToInt64(row[0])))
                Add(objectNode.Nodes, (string)column[1], new DbColumn(connectionSupport, new List<string> { database, (string)row[2], (string)row[1], (string)column[1] }, dbObject));
          }
          rootNode.Expand();
        }
        finally
        {
          tree.EndUpdate();
        }
      }

      private bool Available(IDbObject dbObject)
      {
        var resolver = GetProperty("AvailablePrivileges") as Sql.SqlPrivilegesResolver;
        // With no resolver set, every object is listed. Otherwise an object is listed only when
        // Resolve returns at least one permission.
        return resolver == null || resolver.Resolve(dbObject, page.LocalObject.Name).Count > 0;
      }

      private static TreeNode Add(TreeNodeCollection nodes, string text, IDbObject dbObject)
      {
        var node = new TreeNode(text) { Tag = dbObject };
        // Node images are set only when the shell's image list is available.
        if (ServiceManager.Images != null)
          node.ImageIndex = node.SelectedImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(dbObject.ObjectType));
        nodes.Add(node);
        return node;
      }
    }
  }
}

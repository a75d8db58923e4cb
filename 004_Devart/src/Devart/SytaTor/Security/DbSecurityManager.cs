/*
 * A security management window: the user picks a connection, its security objects appear in a
 * tree, and the selected node gets an editor or a summary grid on the right. A connection choice
 * runs OnConnectionChanged, then SetConnectionSupport, which opens the connection, then
 * RefreshTree, then ShowSelected; ShowSelected reuses one editor or viewer per object type. Mode,
 * CurrentEditorControl and CurrentViewer are the shared state that decides which toolbar and tree
 * actions can run. Any action that leaves the edited object first calls TrySaveChanges, and a
 * refused or failed save stops that action. Subclasses supply the editors, viewers, schema type
 * and the registry settings that are read in OnLoad and written when the handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Microsoft.Win32;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The Security Manager window: a connection's security tree on the left (logins; each database's users, roles,
  /// application roles and schemas), and on the right the editor of the selected object or the summary grid of the
  /// selected collection. The toolbar refreshes the tree, shows the object's script or the script of its changes,
  /// applies the changes or drops them; the buttons over the tree create ("New ...") and drop objects.
  /// </summary>
  public abstract class DbSecurityManager : ToolWindowControl, ISecurityManager
  {
    protected BarManager barManager;
    protected Bar toolBar;
    protected PopupMenu pmNewObject;
    protected DropDownButton btnCreate;
    protected SimpleButton btnDelete;
    protected LabelControl lbEditor;
    protected LabelControl lbTarget;
    protected SecurityHierarchyControl hierarchyControl;
    /// <summary>True while the connection is being opened.</summary>
    protected bool connectionOpening;
    /// <summary>
    /// The toolbar items are created here and registered with barManager in the constructor, which
    /// the bar needs to show them.
    /// </summary>
    private readonly BarButtonItem btRefresh = new BarButtonItem { Name = "btRefresh" };
    private readonly BarButtonItem btScript = new BarButtonItem { Name = "btScript" };
    private readonly BarButtonItem btScriptChanges = new BarButtonItem { Name = "btScriptChanges" };
    private readonly BarButtonItem btApply = new BarButtonItem { Name = "btApply" };
    private readonly BarButtonItem btCancel = new BarButtonItem { Name = "btCancel" };
    /// <summary>
    /// A drop-down list, so only listed connections can be chosen; the list is refilled every time
    /// it drops down.
    /// </summary>
    private readonly ToolStripComboBox connectionBox = new ToolStripComboBox { Name = "connectionBox", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
    private readonly Panel detailPanel = new Panel { Dock = DockStyle.Fill, Name = "detailPanel" };
    private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Name = "split", FixedPanel = FixedPanel.Panel1 };
    /// <summary>
    /// One editor per object type, reused for every object of that type; a null from
    /// CreateSecurityEditor is stored too, so each type is asked for only once.
    /// </summary>
    private readonly Dictionary<string, IDbSecurityEditor> editors = new Dictionary<string, IDbSecurityEditor>();
    /// <summary>
    /// One summary grid per collection item type, created on first use in ShowSelected.
    /// </summary>
    private readonly Dictionary<string, IDbObjectCollectionViewer> viewers = new Dictionary<string, IDbObjectCollectionViewer>();
    /// <summary>
    /// The connection last accepted; OnConnectionChanged puts the combo back to it when the user
    /// refuses to leave unsaved changes.
    /// </summary>
    private IDataConnection connection;
    private IDataConnectionSupport connectionSupport;
    /// <summary>
    /// Makes OnConnectionChanged ignore selection changes that the code itself causes, such as
    /// refilling or reverting the combo.
    /// </summary>
    private bool changingConnection;

    protected DbSecurityManager(IIocContainer container, Guid providerId)
    {
      IocContainer = container;
      ProviderId = providerId;
      Text = DbStringsRes.SecurityManager;
      // Stays Default until ShowSelected or ShowEditor picks a real mode.
      Mode = DbSecurityManagerModes.Default;

      barManager = new BarManager();
      toolBar = new Bar { BarName = "Security Manager", DockStyle = BarDockStyle.Standalone };
      barManager.Bars.Add(toolBar);
      var barDock = new StandaloneBarDockControl { Dock = DockStyle.Top, Height = 28, Name = "barDock" };
      toolBar.StandaloneBarDockControl = barDock;
      foreach (var item in new[] { btRefresh, btScript, btScriptChanges, btApply, btCancel })
      {
        item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        barManager.Items.Add(item);
      }
      btRefresh.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btRefresh_Caption;
      btScript.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btScript_Caption;
      btScriptChanges.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btScriptChanges_Caption;
      btApply.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btApply_Caption;
      btCancel.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btCancel_Caption;
      // The true flag begins a new link group, so Script and Apply each start a separated group on
      // the bar.
      toolBar.LinksPersistInfo.AddRange(new[] { new LinkPersistInfo(btRefresh), new LinkPersistInfo(btScript, true), new LinkPersistInfo(btScriptChanges), new LinkPersistInfo(btApply, true), new LinkPersistInfo(btCancel) });
      btRefresh.ItemClick += (s, e) => RefreshClicked();
      btScript.ItemClick += (s, e) => ShowScript(false);
      btScriptChanges.ItemClick += (s, e) => ShowScript(true);
      btApply.ItemClick += (s, e) => ApplyClicked();
      btCancel.ItemClick += (s, e) => CancelClicked();

      var connectionStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Name = "connectionStrip" };
      connectionStrip.Items.Add(new ToolStripLabel(Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_lbConnection_Text));
      connectionStrip.Items.Add(connectionBox);
      connectionBox.ComboBox.DisplayMember = "Name";
      // Refilling on every drop-down makes connections added after the window opened appear in the
      // list.
      connectionBox.DropDown += (s, e) => FillConnections();
      connectionBox.SelectedIndexChanged += (s, e) => OnConnectionChanged();

      pmNewObject = new PopupMenu { Manager = barManager };
      btnCreate = new DropDownButton { Name = "btnCreate", Location = new Point(4, 4), Size = new Size(75, 23), Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btnCreate_Text, DropDownControl = pmNewObject };
      btnDelete = new SimpleButton { Name = "btnDelete", Location = new Point(83, 4), Size = new Size(75, 23), Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_btnDelete_Text };
      btnCreate.Click += (s, e) => CreateClicked();
      btnDelete.Click += (s, e) => DeleteClicked();
      var buttons = new Panel { Dock = DockStyle.Top, Height = 31, Name = "buttonsPanel" };
      buttons.Controls.Add(btnCreate);
      buttons.Controls.Add(btnDelete);

      hierarchyControl = new SecurityHierarchyControl { Dock = DockStyle.Fill, Name = "hierarchyControl" };
      // Cancelling the change keeps the edited object selected when its pending changes can't be
      // saved or the apply fails.
      hierarchyControl.SelectionChanging += (s, e) => e.Cancel = !TrySaveChanges(SaveReason.SelectionChanging);
      hierarchyControl.SelectionChanged += (s, e) => ShowSelected();

      lbEditor = new LabelControl { Name = "lbEditor", Location = new Point(4, 6), Font = new Font(Font, FontStyle.Bold) };
      lbTarget = new LabelControl { Name = "lbTarget", Location = new Point(120, 6) };
      lbTarget.DoubleClick += (s, e) => OnLabelTargetDoubleClick();
      // The target label only moves right here, never left; UpdateDetailLabelTextInternal sets its
      // exact place again.
      lbEditor.SizeChanged += (s, e) => lbTarget.Left = Math.Max(lbTarget.Left, lbEditor.Right + 4);
      var header = new Panel { Dock = DockStyle.Top, Height = 26, Name = "headerPanel" };
      header.Controls.Add(lbEditor);
      header.Controls.Add(lbTarget);

      split.Panel1.Controls.Add(hierarchyControl);
      split.Panel1.Controls.Add(buttons);
      split.Panel2.Controls.Add(detailPanel);
      split.Panel2.Controls.Add(header);
      // Docking lays out the last added control first, so the connection strip ends up topmost,
      // the toolbar under it, and the split fills the rest; the tree under its buttons and the
      // editor under its header work the same way.
      Controls.Add(split);
      Controls.Add(barDock);
      Controls.Add(connectionStrip);
    }

    public IIocContainer IocContainer { get; private set; }
    public Guid ProviderId { get; private set; }
    public string HelpKeyword { get; set; }
    public DbSecurityManagerModes Mode { get; private set; }
    /// <summary>The editor shown, if any.</summary>
    public IDbSecurityEditor CurrentEditorControl { get; private set; }
    public IDataConnectionSupport ConnectionSupport => connectionSupport;
    public ISecurityDataConnectionHierarchy Hierarchy => hierarchyControl.Hierarchy;
    public virtual string DatabaseName => connectionSupport == null ? null : connectionSupport.Database;

    /// <summary>The summary grid shown, if any.</summary>
    internal IDbObjectCollectionViewer CurrentViewer { get; private set; }

    /// <summary>
    /// Passed to RefreshSecurity on every tree refresh.
    /// </summary>
    protected abstract SchemaType SchemaType { get; set; }
    /// <summary>The principal the connection works as, when known.</summary>
    protected abstract DbPrincipal ConnectionCurrentUser { get; }
    /// <summary>Whether a collection's node shows a summary grid of its objects.</summary>
    protected virtual bool ShowViewerForCollection => false;

    /// <summary>
    /// May return null; ShowEditor then shows nothing for that type.
    /// </summary>
    protected abstract IDbSecurityEditor CreateSecurityEditor(string itemType);
    protected abstract IDbObjectCollectionViewer CreateCollectionViewer(string itemType);

    /// <summary>The security of the connection.</summary>
    protected object GetSecurityObject()
    {
      // Needs a connection: with none set, connectionSupport is null and the call throws.
      return connectionSupport.GetProperty("SecurityObject");
    }

    protected virtual bool CanShowEditor(object obj)
    {
      // ShowSelected casts the object to DbObject when this returns true, so an override must
      // return true only for DbObject instances.
      return obj is DbObject;
    }

    protected virtual void LoadRegistryAdditionalInfo(RegistryKey key)
    {
    }

    protected virtual void SaveRegistryAdditionalInfo(RegistryKey key)
    {
    }

    /// <summary>The "New ..." button's own click: it shows the menu of the kinds of objects.</summary>
    protected virtual void CreateClicked()
    {
      // The menu opens just below the button: with a height of 23 it appears at (0, 23) relative
      // to the button.
      pmNewObject.ShowPopup(btnCreate, new Point(0, btnCreate.Height));
    }

    /// <summary>Opens the editor of a new object of the kind, once the pending changes are saved.</summary>
    protected void AddNewObject(string itemType)
    {
      // Without a connection nothing happens; a No answer drops the changes and goes on, while a
      // failed apply stops here.
      if (connectionSupport == null || !TrySaveChanges(SaveReason.NewObject))
        return;
      try
      {
        AddNewObjectInternal(itemType);
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
      }
    }

    /// <summary>
    /// Does nothing here; a subclass builds the object for the kind and passes it to the DbObject
    /// overload.
    /// </summary>
    protected virtual void AddNewObjectInternal(string itemType)
    {
    }

    /// <summary>Shows the editor of the new object.</summary>
    protected virtual void AddNewObjectInternal(DbObject obj)
    {
      ShowEditor(obj, DbSecurityManagerModes.NewObject);
      UpdateDetailLabelText();
      UpdateControls();
    }

    /// <summary>Shows system objects too when value asks for them; true when that changed what the tree shows.</summary>
    protected virtual bool CheckAndSetSchemaType(bool value)
    {
      return false;
    }

    /// <summary>The name that the question whether to save changes names the object by.</summary>
    protected virtual string GetSaveChangesObjectName(IDbObject obj)
    {
      // Owned objects read as owner.name, e.g. owner "dbo" and name "Orders" give "dbo.Orders".
      return obj.Owner == null ? obj.Name : obj.Owner + "." + obj.Name;
    }

    protected virtual void OnLabelTargetDoubleClick()
    {
    }

    /// <summary>Sets up an editor's control when it is created.</summary>
    protected virtual void PrepareEditorControl(Control control)
    {
    }

    /// <summary>Shows the security of the connection; read from the server when doUpdate.</summary>
    protected virtual void SetConnectionSupport(IDataConnectionSupport value, bool doUpdate)
    {
      // The editor and detail area are cleared before the tree switches, so nothing from the old
      // connection stays on screen; the cached editors are kept.
      connectionSupport = value;
      CurrentEditorControl = null;
      ShowControl(null);
      hierarchyControl.SetConnection(value);
      if (value != null && doUpdate)
      {
        connectionOpening = true;
        try
        {
          // A failing Open is reported, not thrown; IsOpen then stays false and the tree is not
          // read.
          value.Open();
        }
        catch (Exception e)
        {
          ServiceManager.HandleException(this, e);
        }
        finally
        {
          connectionOpening = false;
        }
        if (value.IsOpen)
          RefreshTree(null);
      }
      // Runs even when nothing was read, so the mode, labels and buttons match the new connection.
      ShowSelected();
    }

    /// <summary>Shows the labels over the editor.</summary>
    protected void UpdateDetailLabelText()
    {
      UpdateDetailLabelTextInternal(false);
    }

    protected virtual void UpdateDetailLabelTextInternal(bool pinNode)
    {
      // Both labels start empty; only new-object mode fills them here.
      lbEditor.Text = string.Empty;
      lbTarget.Text = string.Empty;
      if (Mode == DbSecurityManagerModes.NewObject && CurrentEditorControl != null)
      {
        DbObject local = CurrentEditorControl.DbObjectEditor.LocalObject;
        lbEditor.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_NewObject + " " + SytaTorUtils.GetStringResourceByType(local.ObjectType, false);
        lbTarget.Text = local.Name;
      }
      // The target sits 4 pixels after the editor label, e.g. an editor label ending at 96 puts
      // the target at 100.
      lbTarget.Left = lbEditor.Right + 4;
    }

    /// <summary>Enables the buttons as the connection, the selection and the editor allow.</summary>
    protected virtual void UpdateControls()
    {
      DbObjectEditor editor = Editing ? CurrentEditorControl.DbObjectEditor : null;
      // Groups of principals get no Apply, Cancel or script actions.
      bool editable = editor != null && editor.LocalObject != null && !(editor.LocalObject is DbPrincipalGroup);
      // An object not yet created can be applied without edits, so a new object with default
      // settings can still be created.
      btApply.Enabled = editable && (editor.Modified || editor.LocalObject.IsNotCreated);
      btCancel.Enabled = editable && editor.Modified;
      btScript.Enabled = btScriptChanges.Enabled = editable;
      // Refresh and New need an open connection.
      btRefresh.Enabled = btnCreate.Enabled = connectionSupport != null && connectionSupport.IsOpen;
      var selected = SelectedObject as DbObject;
      // Delete needs exactly one selected non-system object of a type listed in Droppable.
      btnDelete.Enabled = selected != null && !selected.IsSystem && Droppable.Contains(selected.ObjectType);
    }

    /// <summary>
    /// Compared with DbObject.ObjectType in UpdateControls.
    /// </summary>
    private static readonly string[] Droppable = { "Login", "User", "DatabaseRole", "ApplicationRole", "Schema" };

    /// <summary>
    /// The Summary, NoObjectSelected and Default modes have no editor actions even if an editor is
    /// cached.
    /// </summary>
    private bool Editing => CurrentEditorControl != null && (Mode == DbSecurityManagerModes.Editor || Mode == DbSecurityManagerModes.NewObject);

    private object SelectedObject
    {
      get
      {
        IList<INode> nodes = hierarchyControl.SelectedNodes;
        // No selection or more than one node gives null, so editors and Delete only act on a
        // single node.
        return nodes.Count == 1 ? nodes[0].NodeObject : null;
      }
    }

    /// <summary>
    /// Asks whether to apply the changes of the edited object: yes applies them (and throws
    /// OperationCanceledException when they can't be), no drops them.
    /// </summary>
    protected void SaveChanges(SaveReason reason)
    {
      // Nothing to ask about when no editor is active or nothing changed.
      if (!Editing || !CurrentEditorControl.DbObjectEditor.Modified)
        return;
      DbObjectEditor editor = CurrentEditorControl.DbObjectEditor;
      string question = string.Format(Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityManager_SaveChanges, GetSaveChangesObjectName(editor.LocalObject));
      if (!ServiceManager.Messages.AskQuestion(this, question))
      {
        // Answering No drops the changes and counts as success, so the caller goes on.
        editor.CancelChanges();
        return;
      }
      // Read before the apply, so it tells whether the object was new when the question was asked.
      bool created = editor.LocalObject.IsNotCreated;
      try
      {
        // A false result is treated as a cancel, like a failure.
        if (!editor.ApplyChanges())
          throw new OperationCanceledException();
      }
      catch (Exception e) when (!(e is OperationCanceledException))
      {
        ServiceManager.HandleException(this, e);
        throw new OperationCanceledException(e.Message, e);
      }
      // BeginInvoke runs the rebuild after the current event handler returns, and SelectedPath is
      // read only then, when the new selection is in place.
      if (created || reason == SaveReason.NewObject)
        BeginInvoke(new Action(() => RefreshTree(SelectedPath)));
      else
        editor.GetDbObject().Describe(true, null);
    }

    /// <summary>
    /// True means the caller may go on; false means the user's changes are still pending.
    /// </summary>
    private bool TrySaveChanges(SaveReason reason)
    {
      try
      {
        SaveChanges(reason);
        return true;
      }
      catch (OperationCanceledException)
      {
        return false;
      }
    }

    private string SelectedPath
    {
      get
      {
        IList<INode> nodes = hierarchyControl.SelectedNodes;
        return nodes.Count == 1 ? hierarchyControl.GetNodePath(nodes[0]) : null;
      }
    }

    /// <summary>Reads the tree again and selects the node of the path (else the current database's, else the first object).</summary>
    protected void RefreshTree(string path)
    {
      // With no connection the tree is left as it is.
      if (connectionSupport == null)
        return;
      hierarchyControl.RefreshSecurity(SchemaType);
      ISecurityDataConnectionHierarchy hierarchy = hierarchyControl.Hierarchy;
      // Tries the given path, then the current database's node, built as the database collection's
      // name, the separator and the database name, then the first object.
      INode node = (path == null ? null : hierarchy.ExpandPath(path, false, false, true))
        ?? hierarchy.ExpandPath(SytaTorUtils.GetStringResourceByType("Database", true) + SecurityHierarchyControl.PathSeparator + connectionSupport.Database, false, true, true)
        ?? hierarchy.FindFirstObject();
      if (node != null)
        hierarchyControl.SelectNode(node, true);
      else
        ShowSelected();
    }

    /// <summary>The path of an object's node in the tree.</summary>
    private static string PathOf(DbObject dbObject)
    {
      // An object without an owner sits under its collection at the top level; an owned object's
      // owner takes the database's place in the four-part path under the database collection.
      string collection = SytaTorUtils.GetStringResourceByType(dbObject.ObjectType, true);
      if (dbObject.Owner == null)
        return collection + SecurityHierarchyControl.PathSeparator + dbObject.Name;
      return string.Join(SecurityHierarchyControl.PathSeparator.ToString(), SytaTorUtils.GetStringResourceByType("Database", true), dbObject.Owner, collection, dbObject.Name);
    }

    /// <summary>Shows the editor or the summary grid of the selected node.</summary>
    private void ShowSelected()
    {
      object selected = SelectedObject;
      // Cleared on every selection and set again only in the collection branch.
      CurrentViewer = null;
      if (selected != null && CanShowEditor(selected))
        ShowEditor((DbObject)selected, DbSecurityManagerModes.Editor);
      else if (selected is IDbObjectCollection && ShowViewerForCollection)
      {
        var collection = (IDbObjectCollection)selected;
        IDbObjectCollectionViewer viewer;
        // Created once per item type, so the ObjectOpened handler is attached only once.
        if (!viewers.TryGetValue(collection.ItemType, out viewer))
        {
          viewers[collection.ItemType] = viewer = CreateCollectionViewer(collection.ItemType);
          // Opening an object in the grid selects its node in the tree.
          viewer.ObjectOpened += (s, e) => SelectObject(e.Value);
        }
        Mode = DbSecurityManagerModes.Summary;
        CurrentEditorControl = null;
        CurrentViewer = viewer;
        viewer.ShowCollection(collection);
        ShowControl(viewer.Control);
      }
      else
      {
        Mode = DbSecurityManagerModes.NoObjectSelected;
        CurrentEditorControl = null;
        ShowControl(null);
      }
      UpdateDetailLabelText();
      UpdateControls();
    }

    private void ShowEditor(DbObject dbObject, DbSecurityManagerModes mode)
    {
      IDbSecurityEditor editor;
      if (!editors.TryGetValue(dbObject.ObjectType, out editor))
      {
        editor = CreateSecurityEditor(dbObject.ObjectType);
        if (editor != null)
        {
          PrepareEditorControl(editor.Control);
          // Attached once per editor, when it is created, so edits keep the buttons current.
          editor.DbObjectEditor.Changed += (s, e) => UpdateControls();
        }
        editors[dbObject.ObjectType] = editor;
      }
      if (editor == null)
      {
        Mode = DbSecurityManagerModes.NoObjectSelected;
        CurrentEditorControl = null;
        ShowControl(null);
        return;
      }
      Mode = mode;
      CurrentEditorControl = editor;
      ShowControl(editor.Control);
      try
      {
        // A failure while loading the object is reported; the editor stays shown in the new mode.
        editor.ShowObject(dbObject);
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
      }
    }

    private void ShowControl(Control control)
    {
      // Showing the same control again does nothing, so it isn't removed and added back.
      if (detailPanel.Controls.Count == 1 && detailPanel.Controls[0] == control)
        return;
      // Clear removes without disposing, so cached editors and grids stay usable.
      detailPanel.Controls.Clear();
      if (control == null)
        return;
      control.Dock = DockStyle.Fill;
      detailPanel.Controls.Add(control);
    }

    /// <summary>Selects the object's node in the tree; a system object that the tree hides makes it show system objects.</summary>
    private void SelectObject(IDbObject dbObject)
    {
      if (Hierarchy == null || !TrySaveChanges(SaveReason.SelectionChanging))
        return;
      string path = PathOf((DbObject)dbObject);
      INode node = Hierarchy.ExpandPath(path, false, false, true);
      if (node != null)
        hierarchyControl.SelectNode(node, true);
      else if (CheckAndSetSchemaType(((DbObject)dbObject).IsSystem))
        RefreshTree(path);
    }

    private void ApplyClicked()
    {
      if (!Editing)
        return;
      DbObjectEditor editor = CurrentEditorControl.DbObjectEditor;
      try
      {
        // Applies without asking; false or an error leaves the tree as it is.
        if (!editor.ApplyChanges())
          return;
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
        return;
      }
      // The rebuilt tree selects the applied object, which also selects a newly created one.
      RefreshTree(PathOf(editor.LocalObject));
    }

    private void CancelClicked()
    {
      if (!Editing)
        return;
      CurrentEditorControl.DbObjectEditor.CancelChanges();
      // The buttons are updated so Apply and Cancel follow the dropped changes.
      UpdateControls();
    }

    private void RefreshClicked()
    {
      // Unsaved changes are settled first, since the rebuild drops the editor's state.
      if (!TrySaveChanges(SaveReason.ModeSwitching))
        return;
      ServiceManager.Wait.Start();
      try
      {
        RefreshTree(SelectedPath);
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
      }
      finally
      {
        ServiceManager.Wait.Stop();
      }
    }

    /// <summary>Opens a SQL document with the object's script, or the script of its changes.</summary>
    private void ShowScript(bool changes)
    {
      if (!Editing)
        return;
      DbObjectEditor editor = CurrentEditorControl.DbObjectEditor;
      try
      {
        // Changes give the alter script of the edits, otherwise the full creation script.
        ServiceManager.Documents.NewSqlDocument(null, changes ? editor.GetCurrentAlterText(false) : editor.GetCurrentDdlText(false));
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
      }
    }

    private void DeleteClicked()
    {
      var selected = SelectedObject as DbObject;
      if (selected == null || Hierarchy == null)
        return;
      try
      {
        if (!Hierarchy.DeleteObject(selected, true))
          return;
      }
      catch (Exception e)
      {
        ServiceManager.HandleException(this, e);
        return;
      }
      // Selects the deleted node's parent by cutting the path at its last separator, e.g. A, B, C
      // becomes A, B; a path with no separator becomes an empty string, not null.
      RefreshTree(SelectedPath == null ? null : SelectedPath.Substring(0, Math.Max(0, SelectedPath.LastIndexOf(SecurityHierarchyControl.PathSeparator))));
    }

    /// <summary>Lists the user's connections; the explorer's current one (else the first) is chosen at first.</summary>
    private void FillConnections()
    {
      // Refilling the list changes its selection, which must not count as the user's choice.
      changingConnection = true;
      try
      {
        SytaTorUtils.FillConnections(connectionBox.ComboBox);
      }
      finally
      {
        changingConnection = false;
      }
    }

    private void OnConnectionChanged()
    {
      var selected = connectionBox.SelectedItem as IDataConnection;
      // Picking the current connection again does nothing.
      if (changingConnection || selected == connection)
        return;
      if (!TrySaveChanges(SaveReason.ModeSwitching))
      {
        // The guard keeps the revert from running this method again.
        changingConnection = true;
        connectionBox.SelectedItem = connection;
        changingConnection = false;
        return;
      }
      connection = selected;
      SetConnectionSupport(selected == null ? null : selected.ConnectionSupport, true);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The tree gets a third of the width, at most 260 and at least Panel1MinSize: a width of 600
      // gives 200, and 900 gives 260.
      split.SplitterDistance = Math.Max(split.Panel1MinSize, Math.Min(260, split.Width / 3));
      // Settings are read before the first connection is set.
      using (RegistryKey key = OpenRegistryKey(false))
        if (key != null)
          LoadRegistryAdditionalInfo(key);
      FillConnections();
      // The item that FillConnections selected becomes the current connection.
      connection = connectionBox.SelectedItem as IDataConnection;
      SetConnectionSupport(connection == null ? null : connection.ConnectionSupport, true);
    }

    private void SaveRegistryInfo()
    {
      using (RegistryKey key = OpenRegistryKey(true))
        if (key != null)
          SaveRegistryAdditionalInfo(key);
    }

    /// <summary>The manager's key under the shell's registry root; null when the registry can't be had.</summary>
    private static RegistryKey OpenRegistryKey(bool write)
    {
      if (ServiceManager.Shell == null)
        return null;
      try
      {
        string path = ServiceManager.Shell.GetRegistryRoot() + "\\" + Devart.Shell.Constants.RegKeySecurityManager.TrimEnd('\\');
        // Write mode creates the key; read mode opens it and creates it when missing. TrimEnd
        // keeps the path from ending in a backslash.
        return write ? Registry.CurrentUser.CreateSubKey(path) : Registry.CurrentUser.OpenSubKey(path) ?? Registry.CurrentUser.CreateSubKey(path);
      }
      catch (Exception e) when (e is System.Security.SecurityException || e is UnauthorizedAccessException || e is System.IO.IOException)
      {
        return null;
      }
    }

    /// <summary>The settings are saved as the window goes, which is before it is disposed when the program closes.</summary>
    protected override void OnHandleDestroyed(EventArgs e)
    {
      SaveRegistryInfo();
      base.OnHandleDestroyed(e);
    }
  }
}

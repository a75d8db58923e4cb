/*
 * Extends the generic database security manager for SQL Server. It builds editors and collection
 * viewers from item type strings and keeps a "show all objects" toggle, stored in the registry,
 * that switches between the system and main schema. It also runs a "create new" drop-down whose
 * last chosen bar button becomes the default action of the create button. SetConnectionSupport
 * subscribes to connection state changes so that SQL Azure connections can hide login and
 * application role creation, and can reload the hierarchy when the database changes. Switching the
 * toggle first saves pending edits, then rebuilds the hierarchy and restores the previous
 * selection by node path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using Devart.SytaTor;
using Devart.SytaTor.UI;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.SqlServer;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.SqlServer;
using Devart.Shell;
using Devart.Shell.Controls;
using SqlLoginSecurity;
using App.Security.SchemaEditors;
using App.Security.SchemaViewers;

namespace SqlServerSecurityManagement
{
  /// <summary>
  /// Item type strings such as "Login", "User", "DatabaseRole", "ApplicationRole", "Schema" and
  /// "SqlDatabaseSecurity" select the editors, viewers, labels and create buttons below.
  /// </summary>
  internal class SqlServerSecurityManager : DbSecurityManager
  {
    #region Fields

    /// <summary>
    /// Backing store for SchemaType; SystemSchema means the show-all toggle is on, and any other
    /// value reads as off.
    /// </summary>
    private SchemaType schemaType;
    /// <summary>
    /// Taken from the connection in SetConnectionSupport and compared against the live connection
    /// on SQL Azure to detect a database switch.
    /// </summary>
    private string currentDatabaseName;
    /// <summary>
    /// Created by the field initializer, unlike the other bar buttons, so it already exists when
    /// InitializeComponent adds it to the bar manager and toolbar.
    /// </summary>
    private BarCheckItem btShowAllSchemaObjects = new BarCheckItem();
    private BarButtonItem btNewUser;
    private BarButtonItem btNewRole;
    private BarButtonItem btNewAppRole;

    private BarButtonItem btNewLogin;
    private BarButtonItem btNewSchema;
    /// <summary>
    /// The bar item the create button clicks; it stays null until ChangeNewObjectItem picks one,
    /// and CreateClicked then falls back to the base behaviour.
    /// </summary>
    private BarButtonItem btDefaultBarButton;
    private IContainer components = null;

    #endregion

    #region Constructor

    public SqlServerSecurityManager(IIocContainer container)
      : base(container, Devart.Shell.Constants.SqlProviderId)
    {
      // Must run before the lines below, which dereference the bar buttons that
      // InitializeComponent creates.
      InitializeComponent();
      LocalizeInternal();

      HelpKeyword = HelpKeywords.SecurityManager;
      btShowAllSchemaObjects.ImageIndex = ServiceManager.Images.GetImageIndex(807);
      btNewUser.ImageIndex = ServiceManager.Images.GetImageIndex(1400);
      btNewUser.Caption = Devart.SytaTor.SR.CreateNewUser;
      btNewRole.ImageIndex = ServiceManager.Images.GetImageIndex(1403);
      btNewRole.Caption = Devart.SytaTor.SR.CreateNewRole;
      btNewAppRole.ImageIndex = ServiceManager.Images.GetImageIndex(1417);
      btNewAppRole.Caption = MsSqlSR.CreateNewAppRole;
      btNewSchema.ImageIndex = ServiceManager.Images.GetImageIndex(1040);
      btNewSchema.Caption = MsSqlSR.CreateNewSchema;
      btNewLogin.ImageIndex = ServiceManager.Images.GetImageIndex(1415);
      btNewLogin.Caption = MsSqlSR.CreateNewLogin;

      // Sets the create button to the application role caption, measures its best size and then
      // restores the old text. The width then stays fixed while ChangeNewObjectItem swaps
      // captions, and the delete button is placed 4 pixels to its right.
      string text = String.Empty;
      text = btnCreate.Text; 
      btnCreate.Text = MsSqlSR.CreateNewAppRole; 
      btnCreate.Size = btnCreate.CalcBestSize();
      btnCreate.Text = text;
      btnDelete.Left = btnCreate.Right + 4;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setter only stores a changed value and triggers no reload; callers such as
    /// ChangeShowAllSchemaObjects refresh the hierarchy themselves.
    /// </summary>
    protected override SchemaType SchemaType
    {
      get { return schemaType; }
      set
      {
        if (schemaType != value)
        {
          schemaType = value;
        }
      }
    }

    protected override DbPrincipal ConnectionCurrentUser
    {
      get { return null; }
    }

    protected override bool ShowViewerForCollection
    {
      get { return true; }
    }

    public override string DatabaseName
    {
      get { return currentDatabaseName; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// True maps to SystemSchema and false to MainSchema.
    /// </summary>
    private bool ShowAllSchemaObjects
    {
      get { return SchemaType == SchemaType.SystemSchema; }
      set
      {
        SchemaType = value ? SchemaType.SystemSchema : SchemaType.MainSchema;
      }
    }

    /// <summary>
    /// Returns null when the security manager module is not registered, and throws for an unknown
    /// item type. Each editor gets the SQL provider container and this manager.
    /// </summary>
    protected override IDbSecurityEditor CreateSecurityEditor(string itemType)
    {
      if (!ServiceManager.Modules.IsModuleRegistered(Devart.Shell.Constants.SqlSecurityManagerModuleId))
        return null;

      IIocContainer localContainer = ServiceManager.GetContainer(Devart.Shell.Constants.SqlProviderId);
      switch (itemType)
      {
        case "Login":
          return new SqlLoginSecurityEditorControl(localContainer, this);
        case "User":
          return new SqlUserSecurityEditorControl(localContainer, this);
        case "SqlDatabaseSecurity":
          return new SqlDatabaseSecurityEditorControl(localContainer, this);
        case "DatabaseRole":
          return new SqlRoleSecurityEditorControl(localContainer, this);
        case "ApplicationRole":
          return new SqlAppRoleSecurityEditorControl(localContainer, this);
        case "Schema":
          return new SchemaSecurityEditorControl(localContainer, this);
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Unlike CreateSecurityEditor, a missing module throws instead of returning null. Both role
    /// types share one viewer, and "SqlDatabaseSecurity" has no collection viewer, so it throws.
    /// </summary>
    protected override IDbObjectCollectionViewer CreateCollectionViewer(string itemType)
    {
      if (!ServiceManager.Modules.IsModuleRegistered(Devart.Shell.Constants.SqlSecurityManagerModuleId))
        throw new NotSupportedException();

      switch (itemType)
      {
        case "Login":
          return new SqlLoginCollectionViewer();
        case "User":
          return new SqlUserCollectionViewer();
        case "ApplicationRole":
        case "DatabaseRole":
          return new SqlRoleCollectionViewer();
        case "Schema":
          return new SchemaCollectionViewer();
        default:
          throw new NotSupportedException();
      }
    }

    protected override bool CanShowEditor(object obj)
    {
      bool result = base.CanShowEditor(obj);
      // && binds tighter than ||, so a DbDependency is rejected only when an IDependencyExtractor
      // is registered.
      if (!result || IocContainer.IsRegistered<IDependencyExtractor>() && obj is DbDependency)
        return false;

      DbPrincipalGroup group = obj as DbPrincipalGroup;
      if (group != null)
      {
        // A group of logins gets no editor when the server lacks the "SupportsServerPrivileges"
        // property.
        if (group.ItemType == "Login" && !group.ServerInformation.IsPropertySupported("SupportsServerPrivileges"))
            result = false;
      }
      return result;
    }

    protected override void LoadRegistryAdditionalInfo(RegistryKey key)
    {
      base.LoadRegistryAdditionalInfo(key);
      // A missing value defaults to "True", so all objects are shown at first. bool.Parse throws
      // on any stored text other than a boolean literal.
      ShowAllSchemaObjects = bool.Parse(key.GetValue("ShowAllObjects", true.ToString()) as string);
    }

    protected override void SaveRegistryAdditionalInfo(RegistryKey key)
    {
      base.SaveRegistryAdditionalInfo(key);
      // SetValue stores the bool as its string form, "True" or "False", which is the form the load
      // path parses.
      key.SetValue("ShowAllObjects", ShowAllSchemaObjects);
    }

    protected override void UpdateControls()
    {
      base.UpdateControls();
      if (btShowAllSchemaObjects != null)
      {
        btShowAllSchemaObjects.Down = ShowAllSchemaObjects;
        // The toggle is disabled without a connection or hierarchy, and while the hierarchy is
        // refreshing.
        btShowAllSchemaObjects.Enabled = ConnectionSupport != null && hierarchyControl.Hierarchy != null &&
                                         !hierarchyControl.Hierarchy.IsRefreshing;
      }
      if (btNewSchema != null)
      {
        // Schema creation needs a server version number of at least 9000000. If the schema button
        // was the default when it becomes disabled, the default reverts to User.
        btNewSchema.Enabled = ConnectionSupport != null &&
                              ConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000;
        if (!btNewSchema.Enabled && btDefaultBarButton == btNewSchema)
          ChangeNewObjectItem("User");
      }

    }

    /// <summary>
    /// Sets the detail header, lbEditor followed by lbTarget, from the mode and the selection.
    /// </summary>
    protected override void UpdateDetailLabelTextInternal(bool pinNode)
    {
      base.UpdateDetailLabelTextInternal(pinNode);

      if (Mode == DbSecurityManagerModes.Editor)
      {
        IDbObject obj = CurrentEditorControl == null ? null : CurrentEditorControl.DbObjectEditor.GetDbObject();
        if (obj != null)
        {
          lbEditor.Text = GetEditorNameText(obj.ObjectType, Mode);
          lbTarget.Text = obj.Name;
        }
        else
          lbTarget.Text = String.Empty;
      }
      else if (Mode == DbSecurityManagerModes.Summary)
      {
        // Summary mode assumes at least one selected node whose object is an IDbObjectCollection;
        // otherwise the index or the cast throws.
        IDbObjectCollection obj = (IDbObjectCollection) hierarchyControl.SelectedNodes[0].NodeObject;
        lbEditor.Text = lbEditor.Text = GetEditorNameText(obj.ItemType, Mode);
        lbTarget.Text = String.Empty;
      }
      else
      {
        IList<INode> selectedNodes = hierarchyControl.SelectedNodes;
        IDbObject obj = selectedNodes.Count > 0 ? selectedNodes[0].NodeObject as IDbObject : null;
        if (obj != null)
        {
          // A single selection shows the object's editor label and name. A multiple selection
          // shows "details for" plus the type text for the current mode.
          if (selectedNodes.Count == 1)
          {
            lbEditor.Text = GetEditorNameText(obj.ObjectType, DbSecurityManagerModes.Editor);
            lbTarget.Text = obj.Name;
            // The target label is moved right after the editor label for every type except
            // database security.
            if (obj.ObjectType != "SqlDatabaseSecurity")
              lbTarget.Left = lbEditor.Right;

          }
          else
          {
            lbEditor.Text = MsSqlSR.DetailsFor;
            lbTarget.Text = GetEditorNameText(obj.ObjectType, Mode);
          }
        }
        else
          lbTarget.Text = string.Empty;
      }
    }

    /// <summary>
    /// Clicking the default bar button runs its handler, which resets the default and adds an
    /// object of that type.
    /// </summary>
    protected override void CreateClicked()
    {
      if (btDefaultBarButton == null)
        base.CreateClicked();
      else
        btDefaultBarButton.PerformClick();
    }

    protected override void AddNewObjectInternal(string itemType)
    {
      // Assumes the security object is a SqlSecurity. The new object is created in the database
      // chosen by GetCurrentDatabase.
      SqlSecurity security = (SqlSecurity) GetSecurityObject(); 
      DbObject obj = security.CreateDbObject(itemType, GetCurrentDatabase());
      base.AddNewObjectInternal(obj); 
    }

    /// <summary>
    /// Returns true only when it switches to SystemSchema; it never switches back to MainSchema.
    /// </summary>
    protected override bool CheckAndSetSchemaType(bool value)
    {
      if (SchemaType != SchemaType.SystemSchema && value)
      {
        SchemaType = SchemaType.SystemSchema;
        return true;
      }
      return false;
    }

    protected override string GetSaveChangesObjectName(IDbObject obj)
    {
      // Logins are named by their plain name; other types use the base naming.
      if (obj.ObjectType == "Login")
        return obj.Name;
      else
        return base.GetSaveChangesObjectName(obj);
    }

    protected override void OnLabelTargetDoubleClick()
    {
      // Acts only when exactly one node is selected. The wait indicator is stopped even if
      // SetTopNode throws.
      INode node = hierarchyControl.SelectedNodes != null && hierarchyControl.SelectedNodes.Count == 1
                    ? hierarchyControl.SelectedNodes[0]
                    : null;
      if (node != null)
      {
        ServiceManager.Wait.Start();
        try
        {
          hierarchyControl.SetTopNode(node);
        }
        finally
        {
          ServiceManager.Wait.Stop();
        }
      }
    }

    protected override void PrepareEditorControl(Control control)
    {
      base.PrepareEditorControl(control);
      // Only the database security editor is hooked, so choosing a collection inside it selects
      // that node in the hierarchy.
      SqlDatabaseSecurityEditorControl editor = control as SqlDatabaseSecurityEditorControl;
      if (editor != null)
        editor.NodeCollectionSelected += new EventHandler<NodeEventArgs>(OnNodeCollectionSelect);
    }

    protected override void SetConnectionSupport(IDataConnectionSupport value, bool doUpdate)
    {
      // Detaches from the old connection before attaching to the new one, so no connection keeps
      // calling this manager twice or after a swap.
      if (ConnectionSupport != null)
      {
        ConnectionSupport.StateChange -= OnConnectionStateChange;
      }
      if (value != null)
      {
        value.StateChange += OnConnectionStateChange;
        // Recording the database here means the Azure check after the base call sees no change for
        // a newly assigned connection.
        this.currentDatabaseName = value.Database;
      }
      else
        this.currentDatabaseName = null;

      base.SetConnectionSupport(value, doUpdate);
      // Runs after the base call so ConnectionSupport already holds the new value.
      RefreshCaptionsForSQLAzure();
    }

    private void OnConnectionStateChange(object sender, EventArgs e)
    {
      RefreshCaptionsForSQLAzure();
    }

    /// <summary>
    /// Does nothing unless the connection is open.
    /// </summary>
    private void RefreshCaptionsForSQLAzure()
    {
      if (ConnectionSupport != null && ConnectionSupport.IsOpen)
      {
        // On SQL Azure, a database change outside connection opening clears and reloads the
        // hierarchy. Login creation is shown only in "master", application roles are hidden, and
        // the default becomes User.
        if ((bool)ConnectionSupport.ServerInformation.GetProperty("IsSqlAzure"))
        {
          if (!connectionOpening)
            if ((!string.Equals(ConnectionSupport.Database, this.currentDatabaseName, StringComparison.Ordinal)))
            {
              this.currentDatabaseName = ConnectionSupport.Database;
              hierarchyControl.ClearHierarchies();
              hierarchyControl.RefreshSecurity(SchemaType);
            }
          btNewLogin.Visibility = string.Equals(ConnectionSupport.Database, "master", StringComparison.Ordinal)
                                    ? BarItemVisibility.Always
                                    : BarItemVisibility.Never;
          btNewAppRole.Visibility = BarItemVisibility.Never;
          ChangeNewObjectItem("User");
          return;
        }
        // On other servers both buttons are shown again, undoing an earlier Azure state.
        btNewLogin.Visibility = BarItemVisibility.Always;
        btNewAppRole.Visibility = BarItemVisibility.Always;
      }

    }
    
    private void ChangeShowAllSchemaObjects()
    {
      // The check item has already flipped when its click reaches here, so Down holds the
      // requested value.
      bool newValue = btShowAllSchemaObjects.Down; 
      try
      {
        base.SaveChanges(SaveReason.ModeSwitching);
      }
      catch (OperationCanceledException)
      {
        // If saving pending edits is cancelled, the toggle is flipped back and nothing reloads.
        btShowAllSchemaObjects.Down = !newValue;
        return;
      }
      ServiceManager.Wait.Start();
      try
      {
        ShowAllSchemaObjects = newValue;
        btShowAllSchemaObjects.Refresh();
        hierarchyControl.BeginUpdate();
        RefreshHierarchy();
      }
      catch (Exception ex)
      {
        // Reload errors are reported rather than thrown; EndUpdate and the wait indicator stop run
        // in every case.
        ServiceManager.HandleException(this, ex);
      }
      finally
      {
        hierarchyControl.EndUpdate();
        ServiceManager.Wait.Stop();
      }
    }

    private void RefreshHierarchy()
    {
      // Paths are captured before RefreshSecurity rebuilds the nodes, because the old node objects
      // do not survive the rebuild.
      List<string> nodesToExpand = new List<string>(); 
      foreach (INode node in hierarchyControl.SelectedNodes)
        nodesToExpand.Add(hierarchyControl.GetNodePath(node));

      ConnectionSupport.Open();
      hierarchyControl.RefreshSecurity(SchemaType);
      ISecurityDataConnectionHierarchy hierarchy = hierarchyControl.Hierarchy;
      IHierarchyWindow hierarchyWindow = hierarchy.HierarchyWindow;

      INode firstNode = hierarchy.FindFirstObject();
      if (firstNode != null)
        hierarchyWindow.ExpandNode(firstNode);
      bool selected = false; 
      if (nodesToExpand.Count > 0)
      {
        foreach (string path in nodesToExpand)
        {
          // Each path that still resolves is selected. For example, with two nodes selected and
          // only one surviving, that one is selected; if none resolve, the first object is
          // selected instead.
          INode node = hierarchy.ExpandPath(path, false, true, true); 
          if (node != null)
          {
            hierarchyWindow.SelectNode(node, false);
            selected = true;
          }
        }
      }
      if (!selected && firstNode != null)
        hierarchyWindow.SelectNode(firstNode, false);
    }

    /// <summary>
    /// Editor and Summary modes return a per-type label, and an unmatched type breaks out to the
    /// "Selected" switch. For example, Summary with "SqlDatabaseSecurity" ends there and yields
    /// empty. Default, NewObject and NoObjectSelected return empty, and unlisted modes use the
    /// "Selected" texts.
    /// </summary>
    private string GetEditorNameText(string itemType, DbSecurityManagerModes mode)
    {
      switch (mode)
      {
        case DbSecurityManagerModes.Editor:
          switch (itemType)
          {
            case "SqlDatabaseSecurity":
              return ProviderSR.SecurityManagerDetailsFor;
            case "User":
              return DbStringsRes.UserDetails;
            case "DatabaseRole":
              return MsSqlSR.RoleDetails;
            case "ApplicationRole":
              return MsSqlSR.AppRoleDetails;
            case "Login":
              return MsSqlSR.LoginDetails;
            case "Schema":
              return MsSqlSR.SchemaDetails;
          }
          break;
        case DbSecurityManagerModes.Summary:
          switch (itemType)
          {
            case "User":
              return MsSqlSR.SummaryForUsers;
            case "DatabaseRole":
              return MsSqlSR.SummaryForRoles;
            case "ApplicationRole":
              return MsSqlSR.SummaryForAppRoles;
            case "Login":
              return MsSqlSR.SummaryForLogins;
            case "Schema":
              return MsSqlSR.SummaryForSchemas;
          }
          break;
        case DbSecurityManagerModes.Default:
        case DbSecurityManagerModes.NewObject:
        case DbSecurityManagerModes.NoObjectSelected:
          return String.Empty;
      }
      switch (itemType)
      {
        case "User":
          return MsSqlSR.SelectedUsers;
        case "DatabaseRole":
          return MsSqlSR.SelectedRoles;
        case "ApplicationRole":
          return MsSqlSR.SelectedAppRoles;
        case "Login":
          return MsSqlSR.SelectedLogins;
        case "Schema":
          return MsSqlSR.SelectedSchemas;
        default:
          return String.Empty;
      }
    }

    /// <summary>
    /// Copies the chosen button's caption and image onto the create button. Any unlisted type,
    /// "User" included, selects the user button.
    /// </summary>
    private void ChangeNewObjectItem(string itemType)
    {
      switch (itemType)
      {
        case "ApplicationRole":
          btDefaultBarButton = btNewAppRole;
          btnCreate.Text = btNewAppRole.Caption; 
          btnCreate.ImageIndex = btNewAppRole.ImageIndex; 
          break;
        case "DatabaseRole":
          btDefaultBarButton = btNewRole;
          btnCreate.Text = btNewRole.Caption;
          btnCreate.ImageIndex = btNewRole.ImageIndex;
          break;
        case "Login":
          btDefaultBarButton = btNewLogin;
          btnCreate.Text = btNewLogin.Caption;
          btnCreate.ImageIndex = btNewLogin.ImageIndex;
          break;
        case "Schema":
          btDefaultBarButton = btNewSchema;
          btnCreate.Text = btNewSchema.Caption;
          btnCreate.ImageIndex = btNewSchema.ImageIndex;
          break;
        default:
          btDefaultBarButton = btNewUser;
          btnCreate.Text = btNewUser.Caption;
          btnCreate.ImageIndex = btNewUser.ImageIndex;
          break;
      }
    }

    /// <summary>
    /// Walks up through parents, the node itself included, to the nearest node holding a
    /// SqlDatabaseSecurity; reaching the root without one gives null.
    /// </summary>
    private INode FindDatabase(INode node)
    {
      if (node != null)
      {
        if (node.NodeObject is SqlDatabaseSecurity)
          return node;
        else if (node.ParentNode != null)
          return FindDatabase(node.ParentNode);
      }
      return null;
    }

    private string GetCurrentDatabase()
    {
      // Defaults to the connection's database. Only a single selection inside a database node
      // overrides it with that node's name; no selection or several selections keep the connection
      // database.
      IList<INode> nodes = hierarchyControl.SelectedNodes;
      string databaseName = hierarchyControl.Hierarchy.ConnectionSupport.Database;
      if (nodes.Count == 1)
      {
        INode dbNode = FindDatabase(nodes[0]);
        if (dbNode != null)
        {
          DbObject obj = dbNode.NodeObject as DbObject;
          if (obj != null)
            databaseName = obj.Name;
        }
      }
      return databaseName;
    }

    #endregion

    #region EventHandlers

    private void OnShowAllObjectsItemClick(object sender, ItemClickEventArgs e)
    {
      ChangeShowAllSchemaObjects();
    }

    /// <summary>
    /// Each add handler first makes its type the default, so the next plain click on the create
    /// button repeats the same kind.
    /// </summary>
    private void OnAddNewLogin(object sender, ItemClickEventArgs e)
    {
      ChangeNewObjectItem("Login");
      AddNewObject("Login");
    }

    private void OnAddNewUser(object sender, ItemClickEventArgs e)
    {
      ChangeNewObjectItem("User");
      AddNewObject("User");
    }

    private void OnAddNewRoleClick(object sender, ItemClickEventArgs e)
    {
      ChangeNewObjectItem("DatabaseRole");
      AddNewObject("DatabaseRole");
    }

    private void OnAddNewAppRoleClick(object sender, ItemClickEventArgs e)
    {
      ChangeNewObjectItem("ApplicationRole");
      AddNewObject("ApplicationRole");
    }

    private void OnAddNewSchema(object sender, ItemClickEventArgs e)
    {
      ChangeNewObjectItem("Schema");
      AddNewObject("Schema");
    }

    private void OnNodeCollectionSelect(object sender, NodeEventArgs e)
    {
      hierarchyControl.SelectNode(e.Node, true);
    }

    #endregion
    
    /// <summary>
    /// Unhooks StateChange so the connection no longer calls into a disposed manager.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      if (ConnectionSupport != null)
      {
        ConnectionSupport.StateChange -= OnConnectionStateChange;
      }
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Creates the new-object bar buttons, links them into the pmNewObject menu and the bar
    /// manager, and inserts the show-all toggle as the toolbar's second link. Ids 10 to 14 and 0
    /// identify the items within the bar manager.
    /// </summary>
    private void InitializeComponent()
    {
      this.btNewUser = new BarButtonItem();
      this.btNewRole = new BarButtonItem();
      this.btNewAppRole = new BarButtonItem();
      this.btNewLogin = new BarButtonItem();
      this.btNewSchema = new BarButtonItem();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      this.SuspendLayout();
      // 
      // btNewLogin
      // 
      this.btNewLogin.Id = 10;
      this.btNewLogin.ItemClick += new ItemClickEventHandler(OnAddNewLogin);
      this.btNewLogin.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      // 
      // btNewUser
      // 
      this.btNewUser.Id = 11;
      this.btNewUser.ItemClick += new ItemClickEventHandler(OnAddNewUser);
      this.btNewUser.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      // 
      // btNewRole
      // 
      this.btNewRole.Id = 12;
      this.btNewRole.ItemClick += new ItemClickEventHandler(OnAddNewRoleClick);
      this.btNewRole.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      // 
      // btNewAppRole
      // 
      this.btNewAppRole.Id = 13;
      this.btNewAppRole.ItemClick += new ItemClickEventHandler(OnAddNewAppRoleClick);
      // 
      // btNewSchema
      // 
      this.btNewSchema.Id = 14;
      this.btNewSchema.ItemClick += new ItemClickEventHandler(OnAddNewSchema);
      // 
      // newObjectMenu
      // 
      this.pmNewObject.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.btNewLogin),
            new LinkPersistInfo(this.btNewUser),
            new LinkPersistInfo(this.btNewRole),
            new LinkPersistInfo(this.btNewAppRole),
            new LinkPersistInfo(this.btNewSchema)});
      // 
      // btnCreate
      // 
      this.btnCreate.DropDownArrowStyle = DropDownArrowStyle.SplitButton;
      this.btnCreate.Size = new System.Drawing.Size(125, 23);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(133, 4);
      this.btnDelete.Size = new System.Drawing.Size(75, 23);
      // 
      // barManager
      // 
      this.barManager.Items.Add(this.btShowAllSchemaObjects);
      this.barManager.Items.Add(this.btNewLogin);
      this.barManager.Items.Add(this.btNewUser);
      this.barManager.Items.Add(this.btNewRole);
      this.barManager.Items.Add(this.btNewAppRole);
      this.barManager.Items.Add(this.btNewSchema);

      // 
      // btShowAllObjects
      // 
      this.btShowAllSchemaObjects.Enabled = true;
      this.btShowAllSchemaObjects.Id = 0;
      this.btShowAllSchemaObjects.ItemClick += new ItemClickEventHandler(OnShowAllObjectsItemClick);
      this.btShowAllSchemaObjects.Caption = "Show all objects";
      this.btShowAllSchemaObjects.Hint = "Show all objects";
      this.toolBar.LinksPersistInfo.Insert(1, new LinkPersistInfo(btShowAllSchemaObjects, false));

      // 
      // SqlServerSecurityManager
      // 
      this.Name = DbStringsRes.SecurityManager;
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Runs after InitializeComponent and replaces its literal caption and hint with resource
    /// strings.
    /// </summary>
    private void LocalizeInternal()
    {
      btShowAllSchemaObjects.Caption = SqlSecurityManagerRes.SqlSecurityManager_btShowAllObjects_Caption;
      btShowAllSchemaObjects.Hint = SqlSecurityManagerRes.SqlSecurityManager_btShowAllObjects_Hint;
    }
  }
}

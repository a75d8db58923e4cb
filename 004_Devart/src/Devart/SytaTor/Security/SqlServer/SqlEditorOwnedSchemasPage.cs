/*
 * Shows a check-box grid of the database's schemas for a principal and turns the user's ticks into
 * schema ownership changes. LoadToControlsInternal copies the database's schema-to-owner map into
 * an editable dictionary and fills the grid from it. OnCheckedChanged rewrites that copy as boxes
 * are ticked, and AppendModifiedObjects compares it with the untouched map to emit before and
 * after schema objects. Rows are enabled or disabled through the row binder, which reads the
 * hidden third column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.Sql;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using Devart.Shell.Controls;
using Devart.Shell;
using System.Collections.ObjectModel;
using GridRowEnabling;

namespace Devart.SytaTor.Security.SqlServer 
{
  public class SqlEditorOwnedSchemasPage : SecurityEditorPage 
  {
    private SqlDatabaseSecurity databaseSecurity;
    /// <summary>
    /// Editable copy of the schema-to-owner map. It is compared against
    /// databaseSecurity.SchemaOwnerMap, which stays unchanged.
    /// </summary>
    private IDictionary<string, long> schemaOwners;
    private CheckRowGridBinder rowGridBinder;
    private CustomGridControl schemaGridControl;
    private CustomGridView schemaGridView;
    private RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private IContainer container = null;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public SqlEditorOwnedSchemasPage() {
      // The check editor is created before InitializeComponent but can only join the container
      // afterwards, because InitializeComponent creates the container.
      repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
      InitializeComponent();
      repositoryItemCheckEdit1.CheckedChanged += new EventHandler(OnCheckedChanged);
      container.Add((IComponent)repositoryItemCheckEdit1);
      rowGridBinder = new CheckRowGridBinder(schemaGridView);
      rowGridBinder.RowEnabledChecking += new EventHandler<CheckRowEnabledEventArgs>(OnRowEnabledChecking);
    }

    public override string Id {
      [System.Runtime.CompilerServices.MethodImpl(
      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return "OwnedSchemas";
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AppendModifiedObjects
    (
      List<IDbObject> originalObjects, List<IDbObject> changedObjects
    ) 
    {
      // A schema is skipped when its edited owner equals the original one. For a principal not yet
      // created that originally owned the schema, the schema is never skipped. Each emitted schema
      // adds a pair: the original with an empty owner, and the changed one.
      foreach (var item in schemaOwners)
      {
        if ((!LocalObject.IsNotCreated || databaseSecurity.SchemaOwnerMap[item.Key] != LocalObject.ObjectId) &&
            databaseSecurity.SchemaOwnerMap[item.Key] == item.Value) 
          continue;
        var schema = new SqlSchema(IocContainer, item.Key, LocalObject.Owner, string.Empty, LocalObject.ConnectionSupport, LocalObject.ServerInformation);
        originalObjects.Add(schema);
        // Negative owner values (the -1 from unticking a schema this principal owned) reassign the
        // schema to dbo. Any other value names this principal.
        schema = new SqlSchema(IocContainer, item.Key, LocalObject.Owner, item.Value >= 0 ? LocalObject.Name : "dbo", LocalObject.ConnectionSupport, LocalObject.ServerInformation);
        changedObjects.Add(schema);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void LoadToControlsInternal(DbObject localObject) {
      Guard.ArgumentNotNull(localObject, "localObject");
      base.LoadToControlsInternal(localObject);
      SqlSecurity securityObject = (SqlSecurity)localObject.ConnectionSupport.GetProperty("SecurityObject");

      DataTable table = new DataTable();
      table.Columns.Add(new DataColumn("CheckColumn", typeof(bool)));
      table.Columns.Add(new DataColumn("NameColumn", typeof(string)));
      table.Columns.Add(new DataColumn("CanChangeColumn", typeof(bool)));

      databaseSecurity = securityObject.GetDbSecurity(localObject.Owner);
      ReadOnlyCollection<string> noChangableColumnNames = databaseSecurity.NoChangableSchemaNames;
      // The map is copied so edits never alter the original map that AppendModifiedObjects
      // compares against.
      schemaOwners = new Dictionary<string, long>(databaseSecurity.SchemaOwnerMap);
      foreach (var item in schemaOwners) {
        DataRow newRow = table.NewRow();
        // Values follow the column order: ticked when this principal owns the schema, the name,
        // and whether the lower-cased name is absent from the unchangeable list.
        newRow.ItemArray = new object[] { item.Value == localObject.ObjectId, item.Key, !noChangableColumnNames.Contains(item.Key.ToLower()) };
        table.Rows.Add(newRow);
      }

      schemaGridControl.BeginInit();
      schemaGridControl.DataSource = table;
      schemaGridView.PopulateColumns(table);
      schemaGridControl.EndInit();
      // Must run after PopulateColumns, which creates the grid columns that ConfigureColumns
      // addresses by index.
      ConfigureColumns();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConfigureColumns() 
    {
      if (schemaGridView == null || schemaGridView.Columns.Count == 0)
        return;
      // Indexes 0, 1 and 2 match the DataTable columns: check, name and can-change.
      GridColumn gridColumn = schemaGridView.Columns[0];
      gridColumn.ColumnEdit = repositoryItemCheckEdit1;
      gridColumn.OptionsColumn.FixedWidth = true;
      gridColumn.OptionsColumn.AllowSize = false;
      gridColumn.OptionsColumn.AllowEdit = true;
      gridColumn.OptionsColumn.AllowMove = false;
      gridColumn.ToolTip = null;
      gridColumn.OptionsColumn.ShowCaption = false;
      gridColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
      gridColumn.Width = 25;
      gridColumn = schemaGridView.Columns[1];
      gridColumn.OptionsColumn.AllowFocus = false;
      gridColumn.OptionsColumn.AllowMove = false;
      gridColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
      gridColumn.OptionsFilter.AllowFilter = false;
      gridColumn.OptionsColumn.AllowEdit = false;
      gridColumn.OptionsColumn.FixedWidth = false;
      gridColumn.Caption = GlossaryRes.Name;
      // The name column takes the grid width minus the 25-pixel check column.
      gridColumn.Width = this.schemaGridControl.Width - 25;
      gridColumn.Visible = true;
      gridColumn = schemaGridView.Columns[2];
      // The column is hidden but still read by IsRowChangeable.
      gridColumn.Visible = false;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool IsRowChangeable(int rowHandle) 
    {
      DataRow row = this.schemaGridView.GetDataRow(rowHandle);
      // A handle with no data row is treated as changeable.
      if (row == null)
        return true;
      return (bool)row.ItemArray[2];
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnCheckedChanged(object sender, EventArgs e) 
    {
      // Uses the focused row, which is assumed to be the row whose box changed.
      DataRow rowHandle = this.schemaGridView.GetDataRow(this.schemaGridView.FocusedRowHandle);
      bool check = (sender as CheckEdit).Checked;
      string schemaName = (string)rowHandle["NameColumn"];
      if (schemaOwners.ContainsKey(schemaName)) 
      {
        // Example with object id 7. Unticking a schema originally owned by 7 stores -1, which
        // becomes dbo. Unticking one originally owned by 5 restores 5, so AppendModifiedObjects
        // skips it.
        long key = LocalObject.ObjectId == databaseSecurity.SchemaOwnerMap[schemaName] ? -1L : databaseSecurity.SchemaOwnerMap[schemaName];
        // Ticking stores 0 for a principal not yet created, otherwise its own id.
        schemaOwners[schemaName] = check ? LocalObject.IsNotCreated ? 0L : LocalObject.ObjectId : key;
        this.WasChanged = true;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnRowEnabledChecking(object sender, CheckRowEnabledEventArgs e) 
    {
      e.IsRowEnabled = IsRowChangeable(e.RowHandle);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing) {
      if (disposing)
      {
        // The container holds the check editor added in the constructor; the binder is disposed
        // separately.
        if (container != null)
          container.Dispose();
        if (rowGridBinder != null)
          rowGridBinder.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid control and view inside paired BeginInit and EndInit calls. Editing is
    /// allowed, but filtering, grouping, sorting and menus are turned off.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitializeComponent() 
    {
      this.container = new System.ComponentModel.Container();
      this.AutoScaleMode = AutoScaleMode.Font;
      this.schemaGridControl = new CustomGridControl();
      this.schemaGridView = new CustomGridView();
      this.SuspendLayout();
      ((ISupportInitialize)(this.schemaGridControl)).BeginInit();
      ((ISupportInitialize)(this.schemaGridView)).BeginInit();

      schemaGridControl.Dock = DockStyle.Fill;
      schemaGridControl.MainView = this.schemaGridView;
      schemaGridControl.Name = "schemaGridControl";
      schemaGridControl.TabIndex = 0;
      schemaGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.schemaGridView });
      schemaGridControl.AccessibleRole = AccessibleRole.Table;
      schemaGridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      schemaGridView.GridControl = this.schemaGridControl;
      schemaGridView.Name = "schemaGridView";
      schemaGridView.OptionsBehavior.Editable = true;
      schemaGridView.OptionsCustomization.AllowFilter = false;
      schemaGridView.OptionsCustomization.AllowGroup = false;
      schemaGridView.OptionsCustomization.AllowSort = false;
      schemaGridView.OptionsMenu.EnableColumnMenu = false;
      schemaGridView.OptionsMenu.EnableFooterMenu = false;
      schemaGridView.OptionsMenu.EnableGroupPanelMenu = false;
      schemaGridView.OptionsNavigation.AutoFocusNewRow = true;
      schemaGridView.OptionsNavigation.UseTabKey = false;
      schemaGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      schemaGridView.OptionsView.ColumnAutoWidth = true;
      schemaGridView.OptionsView.ShowGroupPanel = false;
      schemaGridView.OptionsView.RowAutoHeight = true;
      schemaGridView.OptionsView.ShowIndicator = false;
      schemaGridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
      schemaGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.Controls.Add(schemaGridControl);
      this.Dock = DockStyle.Fill;
      this.Name = "SqlEditorOwnedSchemasPage";
      this.ResumeLayout(false);
      ((ISupportInitialize)(this.schemaGridView)).EndInit();
      ((ISupportInitialize)(this.schemaGridControl)).EndInit();
    }
  }
}

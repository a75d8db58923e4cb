using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects;
using DevExpress.XtraGrid.Columns;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The permissions of a principal that have no object (a login's server permissions): one row for each
  /// permission the server has, with check boxes (of PrivilegeView objects) that grant it, or grant it with the
  /// grant option; a subclass adds columns (deny).
  /// </summary>
  public abstract class DbPrivilegeEditorPage : SecurityEditorPage
  {
    protected CustomGridControl gridControl;
    protected CheckColumnGridView dgPrivilegesView;
    protected DataTable dtPrivileges;
    /// <summary>The permissions the principal holds (the local object's).</summary>
    protected PrivilegeCollection privileges;
    /// <summary>The names of the permissions the page offers.</summary>
    protected IList<string> allPrivileges = new List<string>();
    private readonly RepositoryItemICheckableEdit grantEdit = new RepositoryItemICheckableEdit();
    private readonly RepositoryItemICheckableEdit grantOptionEdit = new RepositoryItemICheckableEdit();

    protected DbPrivilegeEditorPage()
    {
      dtPrivileges = new DataTable("Privileges");
      dtPrivileges.Columns.Add(new DataColumn("Name", typeof(string)) { Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbPrivilegeEditorPage_colName_Caption });
      dtPrivileges.Columns.Add(new DataColumn("Granted", typeof(ICheckable)) { Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbPrivilegeEditorPage_colGranted_Caption });
      dtPrivileges.Columns.Add(new DataColumn("WithGrantOption", typeof(ICheckable)) { Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbPrivilegeEditorPage_colWithGrantOption_Caption });
      dtPrivileges.RowChanged += (s, e) => { if (!Loading) WasChanged = true; };
      gridControl = new CustomGridControl { Name = "privilegesGrid", Dock = DockStyle.Fill };
      dgPrivilegesView = new CheckColumnGridView { Name = "privilegesView" };
      dgPrivilegesView.GridControl = gridControl;
      dgPrivilegesView.OptionsView.ShowGroupPanel = false;
      dgPrivilegesView.OptionsView.ShowIndicator = false;
      dgPrivilegesView.HeaderCheckToggled += (s, e) => { if (!Loading) WasChanged = true; };
      Controls.Add(gridControl);
    }

    protected override void LoadToControlsInternal(DbObject localObject)
    {
      base.LoadToControlsInternal(localObject);
      var principal = localObject as IDbPrincipal;
      privileges = principal == null ? new PrivilegeCollection() : principal.Privileges;
      dtPrivileges.Rows.Clear();
      foreach (string name in allPrivileges)
        dtPrivileges.Rows.Add(GetPrivilegeRow(CreatePrivilege(name), localObject.IsSystem));
      dtPrivileges.AcceptChanges();
      gridControl.DataSource = dtPrivileges;
      dgPrivilegesView.PopulateColumns(dtPrivileges);
      InitGrid();
    }

    /// <summary>Sets up the columns: the name can't be edited, the grant columns are check columns with a header check.</summary>
    protected virtual void InitGrid()
    {
      GridColumn name = dgPrivilegesView.Columns[0];
      name.OptionsColumn.AllowEdit = false;
      name.Width = 200;
      dgPrivilegesView.Columns[1].ColumnEdit = grantEdit;
      dgPrivilegesView.Columns[2].ColumnEdit = grantOptionEdit;
      foreach (GridColumn column in dgPrivilegesView.Columns.Skip(1))
        column.Width = 82;
      dgPrivilegesView.AddCheckColumn(dgPrivilegesView.Columns[1]);
      dgPrivilegesView.AddCheckColumn(dgPrivilegesView.Columns[2]);
      for (int i = 0; i < dgPrivilegesView.Columns.Count; i++)
        dgPrivilegesView.Columns[i].Caption = dtPrivileges.Columns[i].Caption;
    }

    /// <summary>The view of a permission; the principal holds it only once it is checked.</summary>
    protected virtual PrivilegeView CreatePrivilege(string privName)
    {
      int index = privileges.IndexOf(privName);
      return new PrivilegeView(index < 0 ? new Privilege(privName, null, null) : privileges[index], privileges);
    }

    /// <summary>The row of a permission: its name and its check boxes.</summary>
    protected virtual object[] GetPrivilegeRow(PrivilegeView item, bool isSysObject)
    {
      return new object[] { item.Privilege.Name, item, new PrivilegeAdminView(item.Privilege, privileges, item) };
    }
  }
}

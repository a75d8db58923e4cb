/*
 * A security editor page that lists database roles, each with a tri-state check, for one principal
 * or for every user of a principal group. Loading builds a map from user name to role names, and
 * PopulateUserRoles turns it into a grid row per non-application role. Toggling a check adds or
 * removes that role in every user's list of the shared map and sets WasChanged.
 * AppendModifiedObjects then builds role objects with members from both the stored state and the
 * edited map. Correlate aligns the two lists by name so they end up with equal length and matching
 * order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using System.Collections.Generic;

namespace Devart.SytaTor.Security.SqlServer
{
  public partial class SqlUserRoleMembershipPage : SecurityEditorPage
  {
    /// <summary>
    /// Maps each user name to the role names it belongs to. PopulateUserRoles sets it,
    /// CheckEditChanged changes it, and CalculateCheckState and the parameterless
    /// AppendModifiedObjects read it.
    /// </summary>
    private Dictionary<string, IList<string>> _userRolesMap;

    private readonly RepositoryItemCheckEdit _checkEdit = new RepositoryItemCheckEdit();

    public SqlUserRoleMembershipPage()
    {
      InitializeComponent();
      
      _checkEdit.EditValueChanged += CheckEditChanged;
      _checkEdit.QueryCheckStateByValue += OnQueryCheckStateByValue;
      // These two handlers let the check column store a CheckState value directly rather than a
      // bool.
      _checkEdit.QueryValueByCheckState += OnQueryValueByCheckState;
    }

    /// <summary>
    /// Only the check column is affected. PopulateUserRoles must have created the columns first, or
    /// the column lookup finds nothing.
    /// </summary>
    public bool Enabled
    {
      set
      {
        gridView.Columns["CheckColumn"].OptionsColumn.AllowEdit = value;
      }
    }

    public Dictionary<string, IList<string>> UserRolesMap
    {
      get { return _userRolesMap; }
    }

    internal CheckColumnGridView GetGridView()
    {
      return gridView;
    }

    public override string Id
    {
      get
      {
        return "Roles";
      }
    }

    /// <summary>
    /// Compares the stored memberships of LocalObject with the edited map and appends both lists.
    /// The lists are index-aligned, so entry i of each list names the same role.
    /// </summary>
    public void AppendModifiedObjects(List<IDbObject> originalObjects, List<IDbObject> changedObjects)
    {
      List<IDbObject> objects = GetOriginalObjects(LocalObject);
      List<IDbObject> modifiedObjects = GetModifiedObjects(LocalObject, _userRolesMap, objects);

      originalObjects.AddRange(objects);
      changedObjects.AddRange(modifiedObjects);
    }

    /// <summary>
    /// Works like the other overload, but takes the principal and the edited map from the caller
    /// rather than from the page's own state.
    /// </summary>
    public void AppendModifiedObjects(List<IDbObject> originalObjects, List<IDbObject> changedObjects, DbObject user,
      Dictionary<string, IList<string>> changedRoleMap)
    {
      List<IDbObject> objects = GetOriginalObjects(user);
      List<IDbObject> modifiedObjects = GetModifiedObjects(user, changedRoleMap, objects);

      originalObjects.AddRange(objects);
      changedObjects.AddRange(modifiedObjects);
    }

    protected override void LoadToControlsInternal(DbObject localObject)
    {
      base.LoadToControlsInternal(localObject);
      // The security object comes from the connection's properties, and the per-database security
      // is chosen by the object's owner.
      SqlSecurity security = (SqlSecurity)localObject.ConnectionSupport.GetProperty("SecurityObject");
      SqlDatabaseSecurity dbSecurity = security.GetDbSecurity(localObject.Owner);

      Dictionary<string, IList<string>> userRolesMap = GetUserRolesMap(localObject, dbSecurity);

      PopulateUserRoles(dbSecurity, userRolesMap);
    }

    /// <summary>
    /// A null map becomes an empty one, so every role then shows Unchecked. Roles are described
    /// from the database only if they have not been filled yet.
    /// </summary>
    internal void PopulateUserRoles(SqlDatabaseSecurity dbSecurity, Dictionary<string, IList<string>> userRoleMemebers)
    {
      DataTable table = new DataTable();
      table.Columns.Add(new DataColumn("CheckColumn", typeof(CheckState)));
      table.Columns.Add(new DataColumn("NameColumn", typeof(string)));

      _userRolesMap = userRoleMemebers;
      if (_userRolesMap == null)
        _userRolesMap = new Dictionary<string, IList<string>>();

      if (!dbSecurity.Roles.Filled)
        dbSecurity.DescribeRoles();

      foreach (SqlRole role in dbSecurity.Roles)
      {
        // Application roles get no row, because they cannot be assigned through this grid.
        if (role.IsApplicationRole)
          continue;
        DataRow newRow = table.NewRow();
        newRow.ItemArray = new object[] { CalculateCheckState(role.Name), role.Name };
        table.Rows.Add(newRow);
      }
      gridControl.DataSource = table;

      gridView.PopulateColumns(table);
      ConfigureColumns();
    }

    /// <summary>
    /// A single principal yields one entry under its own name, and a group yields one entry per
    /// member user. A group with no users gives an empty map.
    /// </summary>
    private static Dictionary<string, IList<string>> GetUserRolesMap(IDbObject localObject, SqlDatabaseSecurity dbSecurity)
    {
      Dictionary<string, IList<string>> userRolesMap = new Dictionary<string, IList<string>>();

      DbPrincipalGroup group = localObject as DbPrincipalGroup;

      if (group == null)
        userRolesMap[localObject.Name] = SqlSecurityUtils.GetRolesByUser(dbSecurity, localObject.Name);
      else
      {
        foreach (IDbPrincipal user in group.Users)
        {
          DbObject dbUser = (DbObject)user;
          userRolesMap[dbUser.Name] = SqlSecurityUtils.GetRolesByUser(dbSecurity, dbUser.Name);
        }
      }

      return userRolesMap;
    }

    private List<IDbObject> GetOriginalObjects(DbObject dbObject)
    {
      // An object not yet created has no stored memberships, so every role in the edited map
      // counts as added.
      if (dbObject.IsNotCreated)
        return new List<IDbObject>();

      SqlSecurity security = (SqlSecurity)dbObject.ConnectionSupport.GetProperty("SecurityObject");
      SqlDatabaseSecurity dbSecurity = security.GetDbSecurity(dbObject.Owner);
      return new List<IDbObject>(GetEmptyRolesFromMap(dbObject, GetUserRolesMap(dbObject, dbSecurity)));
    }

    private List<IDbObject> GetModifiedObjects(IDbObject dbObject, IDictionary<string, IList<string>> roles, List<IDbObject> originalObjects)
    {
      List<IDbObject> modifiedObjects = new List<IDbObject>(GetEmptyRolesFromMap(dbObject, roles));
      Correlate(originalObjects, modifiedObjects);

      return modifiedObjects;
    }

    /// <summary>
    /// Counts how many users in the map hold the role. Example: with three users, a role held by 0
    /// users is Unchecked, by 2 is Indeterminate and by 3 is Checked. An empty map always gives
    /// Unchecked.
    /// </summary>
    private CheckState CalculateCheckState(string roleName)
    {
      CheckState checkState = CheckState.Unchecked;
      int checkedUsersCount = 0;
      foreach (IList<string> rolesList in _userRolesMap.Values)
      {
        if (rolesList != null && rolesList.Contains(roleName))
          checkedUsersCount++;
      }
      if (checkedUsersCount > 0)
      {
        checkState = CheckState.Indeterminate;
        if (checkedUsersCount == _userRolesMap.Keys.Count)
          checkState = CheckState.Checked;
      }
      return checkState;
    }

    /// <summary>
    /// Appends clones of every item beyond copyTo's current length, with their members cleared, so
    /// the shorter list gets an empty counterpart for each extra role.
    /// </summary>
    private void FillTail(List<IDbObject> copyFrom, List<IDbObject> copyTo)
    {
      int copyToStart = copyTo.Count;
      while (copyToStart < copyFrom.Count)
      {
        AddRoleToList(copyTo, copyFrom[copyToStart].CloneTo(null), -1);
        copyToStart++;
      }
    }

    /// <summary>
    /// Anything that is not a SqlRole is dropped. Members are cleared so the inserted item stands
    /// for the role with no members. A negative index appends.
    /// </summary>
    private void AddRoleToList(List<IDbObject> dbObjects, IDbObject dbObject, int index)
    {
      SqlRole role = dbObject as SqlRole;
      if (role == null)
        return;
      role.RoleMembers.Clear();

      if (index >= 0)
        dbObjects.Insert(index, role);
      else
        dbObjects.Add(role);
    }

    /// <summary>
    /// Builds one SqlRole per distinct role name, adding a RoleMember for each user that holds it.
    /// When dbObject is a SqlUser, its own name is used as the member for every entry. Example: for
    /// a group with {a:[r1,r2], b:[r1]}, r1 gets members a and b, and r2 gets a.
    /// </summary>
    private IEnumerable<IDbObject> GetEmptyRolesFromMap(IDbObject dbObject, IDictionary<string, IList<string>> userRoleMap)
    {
      Dictionary<string, IDbObject> dbObjects = new Dictionary<string, IDbObject>();

      foreach (string user in userRoleMap.Keys)
      {
        foreach (string roleName in userRoleMap[user])
        {
          if (!dbObjects.ContainsKey(roleName))
            dbObjects[roleName] = (IDbObject)new SqlRole(IocContainer, roleName, dbObject.Owner, false, dbObject.ConnectionSupport, dbObject.ServerInformation);

          ((SqlRole)dbObjects[roleName]).RoleMembers.Add(new RoleMember(-1, (dbObject is SqlUser ? dbObject.Name : user)));
        }
      }
      // Dictionary order is not sorted; Correlate sorts the lists before comparing them.
      return dbObjects.Values;
    }

    /// <summary>
    /// Sorts both lists by name, ignoring case, and walks them in step. At each mismatch it inserts
    /// an empty clone of the smaller name into the other list. Example: original [A,C] and new
    /// [B,C]. At index 0, A&lt;B inserts A into new, giving [A,B,C]. At index 1, C&gt;B inserts B
    /// into original, giving [A,B,C]. At index 2 the names match.
    /// </summary>
    private void Correlate(List<IDbObject> originalObjects, List<IDbObject> newObjects)
    {
      originalObjects.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
      newObjects.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));

      int start = 0;
      while (start < originalObjects.Count && start < newObjects.Count)
      {
        int compareResult = string.Compare(originalObjects[start].Name, newObjects[start].Name, StringComparison.OrdinalIgnoreCase);

        if (compareResult > 0)
          AddRoleToList(originalObjects, newObjects[start].CloneTo(null), start);
        else if (compareResult < 0)
          AddRoleToList(newObjects, originalObjects[start].CloneTo(null), start);

        start++;
      }

      // After the loop, one list may still have extra entries at its end. They are copied as empty
      // roles into the shorter list.
      if (originalObjects.Count > newObjects.Count)
        FillTail(originalObjects, newObjects);
      else if (originalObjects.Count < newObjects.Count)
        FillTail(newObjects, originalObjects);
    }

    private void ConfigureColumns()
    {
      // Nothing is configured before PopulateUserRoles has populated the columns.
      if (gridView == null || gridView.Columns.Count == 0)
        return;
      // column for checkboxes
      GridColumn col = gridView.Columns["CheckColumn"];
      col.ColumnEdit = _checkEdit;
      // column width can not be changed
      col.OptionsColumn.FixedWidth = true;
      col.OptionsColumn.AllowSize = false;
      col.OptionsColumn.AllowEdit = true;
      col.OptionsColumn.AllowMove = false;
      col.ToolTip = null;
      col.OptionsColumn.ShowCaption = false;
      col.OptionsColumn.AllowSort = DefaultBoolean.False;
      col.Width = 25;

      // column for names
      col = gridView.Columns["NameColumn"];
      col.OptionsColumn.AllowFocus = false;
      col.OptionsColumn.AllowMove = false;
      col.OptionsColumn.AllowSort = DefaultBoolean.False;
      col.OptionsFilter.AllowFilter = false;
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.FixedWidth = false;
      col.Caption = GlossaryRes.Name;
      // The name column takes the grid width left over after the fixed 25-pixel checkbox column.
      col.Width = gridControl.Width - 25; // checkbox

      //visible
      col.Visible = true;
    }

    private void CheckEditChanged(object sender, EventArgs e)
    {
      // The edited role is the one in the focused row.
      DataRow dr = gridView.GetDataRow(gridView.FocusedRowHandle);
      string roleName = (string)dr["NameColumn"];
      CheckState newCheck = (CheckState)((CheckEdit)sender).EditValue;

      // The foreach casts each value to List<string>, so the map's lists must be List<string>
      // instances. An Indeterminate value leaves every list unchanged.
      foreach (List<string> roles in _userRolesMap.Values)
      {
        if (newCheck == CheckState.Unchecked && roles.Contains(roleName))
          roles.Remove(roleName);
        else if (newCheck == CheckState.Checked && !roles.Contains(roleName))
          roles.Add(roleName);
      }

      WasChanged = true;
    }

    private void OnQueryValueByCheckState(object sender, QueryValueByCheckStateEventArgs e)
    {
      // The CheckState itself becomes the edit value, matching the CheckState type of the table
      // column.
      e.Value = e.CheckState;
      e.Handled = true;
    }

    private void OnQueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs e)
    {
      // A bool maps to Checked or Unchecked, while an int or a CheckState is cast directly. Any
      // other value is left to the editor's default handling.
      if (e.Value is bool)
      {
        e.CheckState = ((bool)e.Value) ? CheckState.Checked : CheckState.Unchecked;
        e.Handled = true;
      }
      else if (e.Value is int || e.Value is CheckState)
      {
        e.CheckState = (CheckState)e.Value;
        e.Handled = true;
      }
    }
  }
}

/*
 * Shows a grid of server roles, each with a three-state checkbox, for one login or for every user
 * of a principal group, and turns the edits into role objects for saving. LoadToControlsInternal
 * reads each login's current roles into a dictionary keyed by login name. LoadRoleGrid then builds
 * one row per server role, and each row's check shows how many of those logins hold that role.
 * Toggling a checkbox adds or removes that role in every login's list and marks the page changed.
 * AppendModifiedObjects builds role objects from the server state and from the edited dictionary,
 * then pads both lists so they pair up by role name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;
using System.Data;

using Devart.SytaTor;
using Devart.SytaTor.DbObjects;


using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects.SqlServer;
using GridRowEnabling;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlLoginRoleMembershipPage : SecurityEditorPage
    {
        private SqlServerSecurity sqlServerSecurity;
        /// <summary>
        /// Maps each login name to its server role names. LoadRoleGrid fills it, checkbox edits
        /// change it in place, and AppendModifiedObjects reads it as the edited state.
        /// </summary>
        private Dictionary<string, IList<string>> loginRoleMemebers;
        /// <summary>
        /// Asks MemberCheckList_CheckingRow whether each row may be toggled; it is disposed
        /// together with the page.
        /// </summary>
        private CheckRowGridBinder memberCheckList;
        private CustomGridControl gridControl;
        private CheckColumnGridView checkColumnView;
        private RepositoryItemCheckEdit checkEdit = new RepositoryItemCheckEdit();
        private IContainer components = null;

        public SqlLoginRoleMembershipPage()
        {
            // Must run first, because it creates checkColumnView, which the binder below wraps.
            InitializeComponent();

            checkEdit.EditValueChanged += CheckEditEditValueChanged;
            checkEdit.QueryCheckStateByValue += CheckEditQueryCheckStateByValue;
            checkEdit.QueryValueByCheckState += CheckEditQueryValueByCheckState;
            memberCheckList = new CheckRowGridBinder(checkColumnView);
            memberCheckList.RowEnabledChecking += MemberCheckList_CheckingRow;
        }

        public override string Id
        {
            get { return "ServerRoles"; }
        }

        /// <summary>
        /// Both lists come out the same length, and index i in each holds the same role name; a
        /// role present on only one side is matched by an emptied clone on the other. For a login
        /// not yet created the original side is empty, so every edited role shows up as an
        /// addition.
        /// </summary>
        public void AppendModifiedObjects(List<IDbObject> originalObjects, List<IDbObject> changedObjects)
        {
            var originalList = new List<IDbObject>(GetRoles(LocalObject, LocalObject.IsNotCreated
                ? new Dictionary<string, IList<string>>() 
                : GetRoleLogins(LocalObject)));
            var newList = new List<IDbObject>(GetRoles(LocalObject, loginRoleMemebers));

            AlignObjects(originalList, newList);

            originalObjects.AddRange(originalList);
            changedObjects.AddRange(newList);
        }

        protected override void LoadToControlsInternal(DbObject localObject)
        {
            base.LoadToControlsInternal(localObject);
            // sqlServerSecurity must be set here before GetRoleLogins runs, because that method
            // looks up roles through it.
            Devart.SytaTor.Security.Sql.SqlSecurity sqlSecurity = (Devart.SytaTor.Security.Sql.SqlSecurity)localObject.ConnectionSupport.GetProperty("SecurityObject");
            sqlServerSecurity = sqlSecurity.ServerSecurity;
            Dictionary<string, IList<string>> objectMembers = GetRoleLogins(localObject);
            LoadRoleGrid(sqlServerSecurity, objectMembers);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Guards against a resize that arrives before the grid exists.
            if (gridControl != null)
            {
                gridControl.Width = this.Width - 12;
                gridControl.Height = this.Height - 8;
            }
        }

        internal void LoadRoleGrid(SqlServerSecurity SqlServerSecurity, Dictionary<string, IList<string>> loginRoleMemebers)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("CheckColumn", typeof(CheckState)));
            dataTable.Columns.Add(new DataColumn("NameColumn", typeof(string)));
            dataTable.Columns.Add(new DataColumn("CanChangeColumn", typeof(bool)));
            this.loginRoleMemebers = loginRoleMemebers;
            // A null map is treated as no logins, so every role starts unchecked.
            if (this.loginRoleMemebers == null) this.loginRoleMemebers = new Dictionary<string, IList<string>>();
            // The role name is lowercased before the lookup, so this set must hold lowercase names
            // for a role to be marked unchangeable.
            var v = SqlServerSecurity.NoChangableServerRoles;
            foreach (string roleName in SqlServerSecurity.ServerRoleNames)
            {
                var dataRow = dataTable.NewRow();
                // Column order matters here: IsRowEnabled reads the third item as the can-change
                // flag.
                dataRow.ItemArray = new object[] { GetMemberState(roleName), roleName, !(v.Contains(roleName.ToLower())) };
                dataTable.Rows.Add(dataRow);
            }

            gridControl.DataSource = dataTable;
            // ConfigureCheckColumn looks columns up by name, so PopulateColumns has to run first.
            checkColumnView.PopulateColumns(dataTable);
            ConfigureCheckColumn();
        }

        /// <summary>
        /// Builds one SqlServerRole per distinct role name and adds a member with id -1 for each
        /// login that holds it. When the page object is a SqlLogin the member takes its name;
        /// otherwise the member takes each dictionary key. Example: {u1:[a,b], u2:[b]} on a group
        /// gives role a with u1, and role b with u1 and u2.
        /// </summary>
        private IEnumerable<IDbObject> GetRoles(IDbObject login, Dictionary<string, IList<string>> loginRoleMap)
        {
            Dictionary<string, IDbObject> roleMap = new Dictionary<string, IDbObject>();
            foreach (string user in loginRoleMap.Keys)
            {
                foreach (string roleName in loginRoleMap[user])
                {
                    if (!roleMap.ContainsKey(roleName))
                        roleMap[roleName] = new Devart.SytaTor.Security.Sql.SqlServerRole(IocContainer, roleName, login.ConnectionSupport, login.ServerInformation);
                    List<Devart.SytaTor.Security.Sql.RoleMember> roleList = ((Devart.SytaTor.Security.Sql.SqlServerRole)roleMap[roleName]).RoleMembers;
                    roleList.Add(new Devart.SytaTor.Security.Sql.RoleMember(-1, login is SqlLogin ? login.Name : user));
                }
            }
            return roleMap.Values;
        }

        /// <summary>
        /// Sorts both lists by name, ignoring case, and walks them together. Where the names
        /// differ, an emptied clone of the smaller name is inserted into the other list at that
        /// index. The shorter list is then padded from the tail of the longer one. Example:
        /// original [A, C] and new [B, C]; at i=0 an empty A goes into new, and at i=1 an empty B
        /// goes into original, giving [A, B', C] and [A', B, C].
        /// </summary>
        private void AlignObjects(List<IDbObject> originalObjects, List<IDbObject> newObjects)
        {
            originalObjects.Sort((x, y) => String.Compare(x.Name, y.Name, System.StringComparison.OrdinalIgnoreCase));
            newObjects.Sort((x, y) => String.Compare(x.Name, y.Name, System.StringComparison.OrdinalIgnoreCase));
            int i = 0;
            while (i < originalObjects.Count && i < newObjects.Count)
            {
                int nIndex = String.Compare(originalObjects[i].Name, newObjects[i].Name, System.StringComparison.OrdinalIgnoreCase);
                if (nIndex > 0)
                    AddNullObject(originalObjects, newObjects[i].CloneTo(null), i);
                else if (nIndex < 0)
                    AddNullObject(newObjects, originalObjects[i].CloneTo(null), i);
                ++i;
            }
            if (originalObjects.Count > newObjects.Count)
                CopyMissingObjects(originalObjects, newObjects);
            else if (originalObjects.Count < newObjects.Count)
                CopyMissingObjects(newObjects, originalObjects);
        }

        /// <summary>
        /// Gets the checkbox state for the role name.
        /// </summary>
        /// <param name="roleName">The name of the role.</param>
        private CheckState GetMemberState(string roleName)
        {
            // Counts the logins whose list holds the role: none gives Unchecked, all gives Checked
            // and some gives Indeterminate. With three logins and two holding it, the box is
            // Indeterminate; with an empty map it is Unchecked.
            CheckState result = CheckState.Unchecked;
            int userNumber = 0;
            foreach (var roleNames in loginRoleMemebers.Values)
                if (roleNames != null && roleNames.Contains(roleName))
                    userNumber++;
            if (userNumber > 0)
            {
                result = CheckState.Indeterminate;
                if (userNumber == loginRoleMemebers.Keys.Count)
                    result = CheckState.Checked;
            }
            return result;
        }

        private Dictionary<string, IList<string>> GetRoleLogins(DbObject login)
        {
            Dictionary<string, IList<string>> roleList = new Dictionary<string, IList<string>>();
            // A principal group yields one entry per member user; any other object yields a single
            // entry under its own name.
            var loginGroup = login as DbPrincipalGroup;
            if (loginGroup != null)
            {
                foreach (IDbPrincipal user in loginGroup.Users)
                {
                    var dbUser = (DbObject)user;
                    roleList[dbUser.Name] = Devart.SytaTor.Security.Sql.SqlSecurityUtils.GetServerRolesByLogin(sqlServerSecurity, dbUser.Name);
                }
            }
            else
                roleList[login.Name] = Devart.SytaTor.Security.Sql.SqlSecurityUtils.GetServerRolesByLogin(sqlServerSecurity, login.Name);
            return roleList;
        }

        private void CopyMissingObjects(List<IDbObject> copyFrom, List<IDbObject> copyTo)
        {
            // Starts at copyTo's length, so only the extra tail of copyFrom is cloned, emptied and
            // appended.
            for (int copyIndex = copyTo.Count; copyIndex < copyFrom.Count; ++copyIndex)
                AddNullObject(copyTo, copyFrom[copyIndex].CloneTo(null), -1);
        }

        private void AddNullObject(List<IDbObject> dbObjects, IDbObject dbObject, int index)
        {
            Devart.SytaTor.Security.Sql.SqlServerRole role = dbObject as Devart.SytaTor.Security.Sql.SqlServerRole;
            // Only SqlServerRole clones are inserted and anything else is ignored. Clearing the
            // members makes the clone stand for the role with no members on that side.
            if (role == null) return;
            role.RoleMembers.Clear();
            // A negative index appends instead of inserting.
            if (index >= 0)
                dbObjects.Insert(index, role);
            else
                dbObjects.Add(role);
        }

        private void ConfigureCheckColumn()
        {
            // There is nothing to configure until LoadRoleGrid has populated the columns.
            if (checkColumnView == null || checkColumnView.Columns.Count == 0) return;

            GridColumn col = checkColumnView.Columns["CheckColumn"];
            col.ColumnEdit = checkEdit;
            col.OptionsColumn.FixedWidth = true;
            col.OptionsColumn.AllowSize = false;
            col.OptionsColumn.AllowEdit = true;
            col.OptionsColumn.AllowMove = false;
            col.ToolTip = null;
            col.OptionsColumn.ShowCaption = false;
            col.OptionsColumn.AllowSort = DefaultBoolean.False;
            col.Width = 25;

            col  = checkColumnView.Columns["NameColumn"];
            col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.AllowSort = DefaultBoolean.False;
            col.OptionsFilter.AllowFilter = false;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.FixedWidth = false;
            col.Caption = GlossaryRes.Name;
            // Gives the name column the grid width left over after the fixed 25-pixel check
            // column.
            col.Width = gridControl.Width - 25;
            col.Visible = true;

            col = checkColumnView.Columns["CanChangeColumn"];
            // Kept only as data for IsRowEnabled.
            col.Visible = false;
        }

        private bool IsRowEnabled(int rowIndex)
        {
            DataRow dataRow = checkColumnView.GetDataRow(rowIndex);
            // A handle with no data row is treated as enabled.
            if (dataRow == null) return true;
            return (bool) dataRow.ItemArray[2];
        }

        void CheckEditEditValueChanged(object sender, EventArgs e)
        {
            // The focused row is the one being edited, and its name column holds the role name
            // even though the local is called LoginName.
            DataRow dataRow = checkColumnView.GetDataRow(checkColumnView.FocusedRowHandle);
            string LoginName = (string) dataRow["NameColumn"];
            CheckState CheckState = (CheckState) ((CheckEdit) sender).EditValue;
            // Applies the change to every login's list, so checking a role gives it to all of them
            // and unchecking removes it from all. An Indeterminate value leaves the lists
            // untouched.
            foreach (var roleNames in loginRoleMemebers.Values)
            {
                if (CheckState == CheckState.Unchecked && roleNames.Contains(LoginName))
                    roleNames.Remove(LoginName);
                else if (CheckState == CheckState.Checked && !roleNames.Contains(LoginName))
                    roleNames.Add(LoginName);
            }

            WasChanged = true;
        }

        void CheckEditQueryValueByCheckState(object sender, QueryValueByCheckStateEventArgs e)
        {
            // Stores the CheckState itself as the cell value, which matches the CheckState type of
            // CheckColumn.
            e.Value = e.CheckState;
            e.Handled = true;
        }

        void CheckEditQueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs e)
        {
            // Accepts bool, int or CheckState cell values; any other type is left unhandled for
            // the editor's default handling.
            if (e.Value is bool)
            {
                e.CheckState = ((bool) e.Value) ? CheckState.Checked : CheckState.Unchecked;
                e.Handled = true;
            }
            else if (e.Value is int || e.Value is CheckState)
            {
                e.CheckState = (CheckState) e.Value;
                e.Handled = true;
            }
        }

        private void MemberCheckList_CheckingRow(object sender, CheckRowEnabledEventArgs e)
        {
            // Rows for unchangeable roles are reported to the binder as disabled.
            e.IsRowEnabled = IsRowEnabled(e.RowHandle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // The binder is disposed here as well, because it is not registered in components.
                if (memberCheckList != null)
                    memberCheckList.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and its single view and links them; the constructor relies on
        /// checkColumnView existing after this call.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.gridControl = new Devart.Shell.Controls.CustomGridControl();
            this.checkColumnView = new Devart.Shell.Controls.CheckColumnGridView();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkColumnView)).BeginInit();
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.MainView = this.checkColumnView;
            this.gridControl.Name = "gridControl";
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.checkColumnView});
            this.gridControl.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            // 
            // checkColumnView
            // 
            this.checkColumnView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.checkColumnView.GridControl = this.gridControl;
            this.checkColumnView.Name = "gridView";
            this.checkColumnView.OptionsBehavior.Editable = true;
            this.checkColumnView.OptionsCustomization.AllowFilter = false;
            this.checkColumnView.OptionsCustomization.AllowGroup = false;
            this.checkColumnView.OptionsCustomization.AllowSort = false;
            this.checkColumnView.OptionsMenu.EnableColumnMenu = false;
            this.checkColumnView.OptionsMenu.EnableFooterMenu = false;
            this.checkColumnView.OptionsMenu.EnableGroupPanelMenu = false;
            this.checkColumnView.OptionsNavigation.AutoFocusNewRow = true;
            this.checkColumnView.OptionsNavigation.UseTabKey = false;
            this.checkColumnView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.checkColumnView.OptionsView.ColumnAutoWidth = true;
            this.checkColumnView.OptionsView.ShowGroupPanel = false;
            this.checkColumnView.OptionsView.RowAutoHeight = true;
            this.checkColumnView.OptionsView.ShowIndicator = false;
            this.checkColumnView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.checkColumnView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            // 
            // SqlUserRoleMembershipPage
            // 
            this.Controls.Add(this.gridControl);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "SqlUserRoleMembershipPage";
            ((System.ComponentModel.ISupportInitialize)(this.checkColumnView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Extends the generic object privilege page with SQL Server grant and deny states. It adds a Grant
 * column and a Deny column of CheckState values to the privilege table, which shifts the base
 * class's column indexes. Each row maps to an ISqlPrivilege whose State is Grant, GrantAdmin, Deny
 * or None. Available privileges come from an SqlPrivilegesResolver, which is re-initialised from
 * the connection on each load and passed to the object hierarchy. Editing a Grant or Deny cell
 * updates the privilege state and clears the opposite column. A Deny All menu item checks every
 * available privilege and denies every row.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Utils;

namespace ObjectPrivilegeEditors
{
    internal class SqlObjectPrivilegeEditorPage : DbObjectPrivilegeEditorPage
    {
        #region Fields
        /// <summary>
        /// Table column positions of the added Deny and Grant columns, fixed in the constructor.
        /// </summary>
        private int columnDenyIndex;
        private int columnGrantIndex;
        private DataColumn colDeny;
        private DataColumn colGrant;
        private RepositoryItemCheckEdit rieTriState = new RepositoryItemCheckEdit();
        private RepositoryItemCheckEdit rieTriStateAllColumns = new RepositoryItemCheckEdit();
        private BarButtonItem miDenyAll = new BarButtonItem();
        /// <summary>
        /// Owner of the object at the last load, compared in NeedRefreshHierarchy.
        /// </summary>
        private string prevDatabaseName;
        private SqlPrivilegesResolver _availablePrivileges;
        #endregion

        #region Constructors
        public SqlObjectPrivilegeEditorPage()
        {
            InitializeComponent();
            InitializeResource();

            // InitializeComponent must run first, because it inserts Grant at the unshifted
            // grant-option ordinal. Example: if grant option was at 4 and the privilege object at
            // 5, Grant takes 4, grant option moves to 5, the privilege object to 6, and Deny sits
            // at 7. This matches the order used in GetPrivilegeRow.
            columnGrantIndex = columnGrantOptionIndex;
            ++columnGrantOptionIndex;
            ++columnPrivilegeObjectIndex;
            columnDenyIndex = columnPrivilegeObjectIndex + 1;

            this.clbAvailablePrivileges.Width = 270;
            this.chkShowAll.Visible = false;

            _availablePrivileges = new SqlPrivilegesResolver();
        }
        #endregion

        #region Methods
        protected override void LoadToControlsInternal(DbObject localObject)
        {
            // The resolver is re-initialised from the current connection on every load, before the
            // base load runs.
            _availablePrivileges.Initialize(localObject.ConnectionSupport);
            base.LoadToControlsInternal(localObject);
            // Stored only after the base load, so during that load it still holds the previous
            // object's Owner.
            prevDatabaseName = localObject.Owner;
        }

        /// <summary>
        /// Deny All is enabled when any available privilege is unchecked, or else when any live row
        /// has Deny unchecked. Live rows whose Deny is not Unchecked enable Grant All. The loop
        /// stops once both items are enabled. With every privilege checked and no live rows, Deny
        /// All stays disabled.
        /// </summary>
        public override void UpdateControls()
        {
            if (Loading)
                return;

            base.UpdateControls();
            miDenyAll.Enabled = false;
            if (clbAvailablePrivileges.CheckedIndices.Count != clbAvailablePrivileges.ItemCount)
            {
                miDenyAll.Enabled = true;
                return;
            }

            foreach (DataRow row in dtPrivileges.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                // Both Checked and Indeterminate count as not unchecked here and enable Grant All.
                if ((CheckState)row[columnDenyIndex] == CheckState.Unchecked)
                    miDenyAll.Enabled = true;
                else
                    miGrantAll.Enabled = true;

                if (miDenyAll.Enabled && miGrantAll.Enabled)
                    return;
            }
        }

        protected override Devart.Shell.IHierarchy CreateHierarchy()
        {
            Devart.Shell.IHierarchy hierarchy = base.CreateHierarchy();
            Devart.Shell.IPropertyProvider provider = (Devart.Shell.IPropertyProvider)hierarchy;
            // Hands the database name (the object's Owner) and the shared resolver to the
            // hierarchy.
            provider.SetProperty("Database", this.LocalObject.Owner);
            provider.SetProperty("AvailablePrivileges", _availablePrivileges);

            return hierarchy;
        }

        /// <summary>
        /// Builds a privilege in the Grant state. For a column, the column name becomes Column and
        /// the column's Owner becomes ObjectName. ObjectOwner comes from the owning object's schema
        /// when that object is a schema object, and from the column's Owner otherwise. With
        /// adminOption the privilege is wrapped in an SqlGroupPrivilege.
        /// </summary>
        protected override Privilege CreatePrivilege(string state, string name, IDbObject db, bool adminOption)
        {
            DbObject dbObject = db as DbObject;
            SqlPrivilege privilege = new SqlPrivilege(state, db.Name, GetOwner(dbObject), SqlPrivilegeState.Grant);
            privilege.ObjectType = db.ObjectType;
            if (db is IDbColumn)
            {
                privilege.Column = db.Name;
                privilege.ObjectName = db.Owner;
                if (db.OwnerObject != null)
                    privilege.ObjectOwner = SqlDbObjectUtils.IsSchemaObject(((DbObject)db.OwnerObject).ObjectType) ? db.OwnerObject.SchemaName : dbObject.Owner;
            }

            if (adminOption)
                return new SqlGroupPrivilege(privilege, true, false, false);

            return privilege;
        }

        /// <summary>
        /// For a column, the owner is resolved from its owning object. A "Database" object owns
        /// itself by name, a schema object is owned by its schema, and any other object by its
        /// Owner.
        /// </summary>
        protected override string GetOwner(IDbObject db)
        {
            DbObject dbObject = null;
            IDbColumn dbColumn = db as IDbColumn;
            if (dbColumn != null)
                dbObject = dbColumn.OwnerObject as DbObject;
            else
                dbObject = db as DbObject;

            string owner = null;
            if (dbObject.ObjectType == "Database")
                owner = dbObject.Name;
            else
                owner = SqlDbObjectUtils.IsSchemaObject(dbObject.ObjectType) ? dbObject.SchemaName : dbObject.Owner;

            return owner;
        }

        protected override object[] GetPrivilegeRow(Privilege p)
        {
            object[] row;
            string obj = p.ObjectName;
            // Column privileges are shown as "Object.Column".
            if (!String.IsNullOrEmpty(p.Column))
                obj += "." + p.Column;

            SqlGroupPrivilege groupPrivilege = p as SqlGroupPrivilege;
            // Plain privileges always get the tick. A group privilege gets the exclamation unless
            // it belongs to all users and has a deny value.
            Image image = groupPrivilege != null && !(groupPrivilege.BelongsToAllUsers && groupPrivilege.DenyOptionHasValue) ? DbObjectPrivilegeEditorPage.exclamation : DbObjectPrivilegeEditorPage.tick;
            SqlPrivilegeState col5 = ((ISqlPrivilege)p).State;
            bool grant = col5 == SqlPrivilegeState.Grant || col5 == SqlPrivilegeState.GrantAdmin;
            bool adminOption = p.AdminOption;
            bool deny = col5 == SqlPrivilegeState.Deny;
            // The value order must match the table column order. Example: a non-group privilege in
            // state Deny gives Grant Unchecked, admin option from AdminOption, and Deny Checked. A
            // group privilege gets Indeterminate cells when it does not belong to all users or
            // lacks a value.
            row = new object[] { image, p.Name, p.ObjectOwner, obj, groupPrivilege != null && !groupPrivilege.BelongsToAllUsers ? CheckState.Indeterminate : grant ? CheckState.Checked : CheckState.Unchecked, groupPrivilege != null && !groupPrivilege.AdminOptionHasValue ? CheckState.Indeterminate : (adminOption ? CheckState.Checked : CheckState.Unchecked), p, groupPrivilege != null && !groupPrivilege.DenyOptionHasValue ? CheckState.Indeterminate : (deny ? CheckState.Checked : CheckState.Unchecked) };
            return row;
        }

        /// <summary>
        /// Makes the Grant and Deny cells editable through the tri-state editors, shows the
        /// grant-option column, and lets every column take focus.
        /// </summary>
        protected override void InitGrid()
        {
            base.InitGrid();
            // Set width of columns.
            this.dgPrivilegesView.Columns[columnDenyIndex].Width = 82;
            dgPrivilegesView.Columns[columnDenyIndex].ColumnEdit = rieTriState;
            dgPrivilegesView.Columns[columnDenyIndex].OptionsColumn.AllowEdit = true;
            dgPrivilegesView.Columns[columnGrantIndex].Width = 82;
            dgPrivilegesView.Columns[columnGrantIndex].ColumnEdit = rieTriStateAllColumns;
            dgPrivilegesView.Columns[columnGrantIndex].OptionsColumn.AllowEdit = true;
            dgPrivilegesView.Columns[columnGrantOptionIndex].Visible = true;
            for (int i = 0; i < dgPrivilegesView.Columns.Count; i++)
                dgPrivilegesView.Columns[i].OptionsColumn.AllowFocus = true;
        }

        protected override bool NeedRefreshHierarchy(DbObject localObject)
        {
            // The hierarchy is also rebuilt when the object's database differs from the one at the
            // last load.
            return base.NeedRefreshHierarchy(localObject) || localObject.Owner != prevDatabaseName;
        }

        /// <summary>
        /// After the base toggles the grant option, the state becomes GrantAdmin or Grant to match
        /// it, Deny is cleared, Grant is checked, and AcceptChanges marks the row Unchanged.
        /// </summary>
        protected override void GrantOptionChanged()
        {
            base.GrantOptionChanged();
            DataRow row = this.dgPrivilegesView.GetDataRow(this.dgPrivilegesView.FocusedRowHandle);
            Privilege priv = (Privilege)row[columnPrivilegeObjectIndex];
            ISqlPrivilege bPriv = (ISqlPrivilege)priv;
            bPriv.State = priv.AdminOption ? SqlPrivilegeState.GrantAdmin : SqlPrivilegeState.Grant;
            row[columnDenyIndex] = CheckState.Unchecked;
            row[columnGrantIndex] = CheckState.Checked;
            row[columnImageIndex] = DbObjectPrivilegeEditorPage.tick;
            row.AcceptChanges();
        }

        protected override ICollection<string> GetAvailablePrivileges(IDbObject obj, string name)
        {
            return _availablePrivileges.Resolve(obj, name);
        }

        protected override void BeforeShowPopupMenu(object sender)
        {
            base.BeforeShowPopupMenu(sender);

            // Deny All is offered only when the menu opens on the available privileges list.
            if (sender == clbAvailablePrivileges)
                contextMenu.AddItem((BarItem)miDenyAll);

            this.UpdateControls();
        }

        /// <summary>
        /// Grant All additionally sets Grant and clears Deny on each row, accepting the change row
        /// by row.
        /// </summary>
        protected override void OnMenuItemClicked(object sender, ItemClickEventArgs e)
        {
            base.OnMenuItemClicked(sender, e);
            if (e.Item == this.miGrantAll)
            {
                foreach (DataRow row in dtPrivileges.Rows)
                {
                    row[columnDenyIndex] = false;
                    row[columnGrantIndex] = true;
                    row.AcceptChanges();
                }
            }
        }
        #endregion

        #region Methods:Event Handlers
        /// <summary>
        /// Handles edits of the Deny cell. The editor value is written to the focused column first.
        /// Checking Deny clears Grant and the grant option and sets the state to Deny. Unchecking
        /// sets the state to None and leaves the row's change pending.
        /// </summary>
        private void ColNoAccess_CheckedChanged(object sender, EventArgs e)
        {
            DataRow row = dgPrivilegesView.GetDataRow(dgPrivilegesView.FocusedRowHandle);
            bool isChecked = (CheckState)dgPrivilegesView.EditingValue == CheckState.Checked;
            row[this.dgPrivilegesView.FocusedColumn.FieldName] = dgPrivilegesView.EditingValue;           

            ISqlPrivilege privilege = (ISqlPrivilege)row[columnPrivilegeObjectIndex];
            row[columnImageIndex] = DbObjectPrivilegeEditorPage.tick;
            if (isChecked)
            {
                row[columnGrantOptionIndex] = CheckState.Unchecked;
                row[columnGrantIndex] = CheckState.Unchecked;
                row[columnDenyIndex] = CheckState.Checked;
                privilege.State = SqlPrivilegeState.Deny;
                row.AcceptChanges();
            }
            else
                privilege.State = SqlPrivilegeState.None;
            this.WasChanged = true;
        }

        /// <summary>
        /// Handles edits of the Grant cell. Checking Grant clears Deny and sets the state to Grant.
        /// Unchecking clears the grant option and sets None. Either way the row change is accepted.
        /// </summary>
        private void ColYesAccess_CheckedChanged(object sender, EventArgs e)
        {
            DataRow row = dgPrivilegesView.GetDataRow(dgPrivilegesView.FocusedRowHandle);
            bool isChecked = (CheckState)dgPrivilegesView.EditingValue == CheckState.Checked;
            row[this.dgPrivilegesView.FocusedColumn.FieldName] = dgPrivilegesView.EditingValue;

            ISqlPrivilege book = (ISqlPrivilege)row[columnPrivilegeObjectIndex];
            row[columnImageIndex] = DbObjectPrivilegeEditorPage.tick;
            if (isChecked)
            {
                row[columnDenyIndex] = CheckState.Unchecked;
                row[columnGrantIndex] = CheckState.Checked;
                book.State = SqlPrivilegeState.Grant;
            }
            else
            {
                row[columnGrantOptionIndex] = CheckState.Unchecked;
                book.State = SqlPrivilegeState.None;
            }
            row.AcceptChanges();
            this.WasChanged = true;
        }

        /// <summary>
        /// Checks every unchecked available privilege, then denies each row that is not deleted.
        /// </summary>
        private void miDenyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            foreach (CheckedListBoxItem item in this.clbAvailablePrivileges.Items)
            {
                if (item.CheckState == CheckState.Unchecked)
                    item.CheckState = CheckState.Checked;
            }
            foreach (DataRow row in dtPrivileges.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                row[columnDenyIndex] = CheckState.Checked;
                row[columnGrantOptionIndex] = CheckState.Unchecked;
                row[columnGrantIndex] = CheckState.Unchecked;
                ((ISqlPrivilege)row[columnPrivilegeObjectIndex]).State = SqlPrivilegeState.Deny;
                row.AcceptChanges();
            }
            this.WasChanged = true;
        }
        #endregion

        #region Methods:Initializer
        /// <summary>
        /// Deny is appended to the table, and Grant is inserted at the grant-option ordinal. Both
        /// tri-state editors share the base class's value and check-state converters.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this.dtPrivileges).BeginInit();
            this.lbUsers.Text = "Objects:";
            this.colDeny = new DataColumn();
            this.dtPrivileges.Columns.Add(this.colDeny);
            this.colDeny.DataType = typeof(CheckState);
            this.rieTriState.CheckedChanged += new EventHandler(ColNoAccess_CheckedChanged);
            this.rieTriState.QueryCheckStateByValue += new QueryCheckStateByValueEventHandler(DbObjectPrivilegeEditorPage.QueryCheckStateByValue);
            this.rieTriState.QueryValueByCheckState += new QueryValueByCheckStateEventHandler(DbObjectPrivilegeEditorPage.QueryValueByCheckState);
            this.colDeny.ColumnName = "Deny";
            this.colGrant = new DataColumn();
            this.dtPrivileges.Columns.Add(this.colGrant);
            this.colGrant.DataType = typeof(CheckState);
            this.colGrant.SetOrdinal(columnGrantOptionIndex);
            this.rieTriStateAllColumns.CheckedChanged += new EventHandler(ColYesAccess_CheckedChanged);
            this.rieTriStateAllColumns.QueryCheckStateByValue += new QueryCheckStateByValueEventHandler(DbObjectPrivilegeEditorPage.QueryCheckStateByValue);
            this.rieTriStateAllColumns.QueryValueByCheckState += new QueryValueByCheckStateEventHandler(DbObjectPrivilegeEditorPage.QueryValueByCheckState);
            this.colGrant.ColumnName = "Grant";
            this.miDenyAll.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(831);
            this.miDenyAll.Id = -1;
            this.miDenyAll.Name = "miDenyAll";
            this.miDenyAll.ItemClick += new ItemClickEventHandler(miDenyAll_ItemClick);
            this.miDenyAll.Caption = "&Deny All Privileges";
            ((System.ComponentModel.ISupportInitialize)this.dtPrivileges).EndInit();
        }

        /// <summary>
        /// Resource strings replace the menu caption, the label, and the column names set in
        /// InitializeComponent.
        /// </summary>
        private void InitializeResource()
        {
            this.miDenyAll.Caption = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlObjectPrivilegeEditorPage_miDenyAll_Caption;
            this.colDeny.ColumnName = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlObjectPrivilegeEditorPage_colDeny_ColumnName;
            this.colGrant.ColumnName = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlObjectPrivilegeEditorPage_colGrant_ColumnName;
            this.lbUsers.Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlObjectPrivilegeEditorPage_lbUsers_Text;
        }
        #endregion
    }
}

/*
 * Shows a grid of tri-state checkboxes marking which roles and users of a database are members of
 * the role being edited, or of each principal in an edited group, and edits those memberships in
 * memory. LoadToControlsInternal fetches the per-database security object and hands it to
 * PopulateGrid, which builds a DataTable of candidate members and binds it to the grid. Ticking a
 * box runs CheckedChange, which adds or removes RoleMember entries in each principal's member list
 * and sets WasChanged. A CheckRowGridBinder asks focusedRowObj_OnCheckRowEnabled about each row,
 * so candidates in the database's non-changeable set cannot be toggled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.Shell.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using Devart.SytaTor.Security.Sql;
using System.Data;
using Devart.Shell;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.DbObjects;
using GridRowEnabling;


namespace Devart.SytaTor.Security.SqlServer
{
	public class SqlRoleMembersPage : SecurityEditorPage
	{
		private CustomGridControl gridControl;
		private CustomGridView gridView;
		private RepositoryItemCheckEdit checkEdit;
		private CheckRowGridBinder focusedRowObj;
		private SqlDatabaseSecurity databaseSecurity;
		private IContainer components = null;

		public SqlRoleMembersPage()
		{
			// InitializeComponent must run first because it creates gridView, and the
			// CheckRowGridBinder below is bound to that view.
			InitializeComponent();
			checkEdit = new RepositoryItemCheckEdit();
			checkEdit.CheckedChanged += CheckedChange;
			// These two handlers make the editor's value a CheckState instead of a bool, so the
			// Indeterminate state survives and CheckedChange can read it back.
			checkEdit.QueryValueByCheckState += checkEdit_QueryValueByCheckState;
			checkEdit.QueryCheckStateByValue += checkEdit_QueryCheckStateByValue;
			focusedRowObj = new CheckRowGridBinder(gridView);
			focusedRowObj.RowEnabledChecking += focusedRowObj_OnCheckRowEnabled;
		}

		public override string Id
		{
			get { return "RoleMembers"; }
		}

		protected override void LoadToControlsInternal(DbObject localObject)
		{
			base.LoadToControlsInternal(localObject);
			// The connection's "SecurityObject" property holds the server-wide security model, and
			// GetDbSecurity narrows it to the database that owns the edited object.
			var sqlSecurity = (SqlSecurity) localObject.ConnectionSupport.GetProperty("SecurityObject");
			databaseSecurity = sqlSecurity.GetDbSecurity(localObject.Owner);

			PopulateGrid(databaseSecurity);
			
		}

		internal void PopulateGrid(SqlDatabaseSecurity databaseSecurity)
		{
			
			DataTable dataSource = new DataTable();
			dataSource.Columns.Add(new DataColumn("CheckColumn", typeof(CheckState)));
			dataSource.Columns.Add(new DataColumn("NameColumn", typeof(string)));			
			dataSource.Columns.Add(new DataColumn("ObjectIdColumn", typeof(int)));			
			// Column order matters: SetupColumns hides index 3 and IsRowEnabled reads
			// ItemArray[3], and both mean CanChangeColumn.
			dataSource.Columns.Add(new DataColumn("CanChangeColumn", typeof(bool)));

			List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
			
			databaseSecurity.DescribeRoles();
			databaseSecurity.DescribeUsers();

			foreach (SqlRole role in databaseSecurity.Roles)
			{
				// Application roles, system roles and the edited role itself are not offered as
				// members.
				if (role.IsApplicationRole || role.IsSystem || role.Name == LocalObject.Name)
                {
				    continue;
                }

                list.Add(new KeyValuePair<string, int>(role.Name, (int)role.ObjectId));
			}
			foreach (SqlUser user in databaseSecurity.Users)
			{
				// System users and dbo are left out as candidates.
				if (user.IsSystem || user.Name == "dbo")
				{
					continue;
				}

				list.Add(new KeyValuePair<string, int>(user.Name, (int)user.ObjectId));
			}

			// Ordinal comparison is case-sensitive, so "Zed" sorts before "alice".
			list.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));

			var noChangableMembers = databaseSecurity.NoChangableRoleMembers;
			foreach (KeyValuePair<string, int> memberPair in list)
			{
				DataRow newRow = dataSource.NewRow();

				int count = GetSelectedPrincipals(memberPair.Value).Count;
				// Count is how many of the edited principals already list this candidate. With
				// three principals, 0 gives Unchecked, 3 gives Checked, and 1 or 2 gives
				// Indeterminate.
				CheckState state = count == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
				if (count == GetPrincipalList().Count)
					state = CheckState.Checked;

				newRow.ItemArray = new object[]
				{
					state, 
					memberPair.Key, 
					memberPair.Value, 
					!noChangableMembers.Contains(memberPair.Key.ToLower())
				};
				dataSource.Rows.Add(newRow);
			}

			gridControl.DataSource = dataSource;
			// PopulateColumns creates the grid columns from the table, so SetupColumns must follow
			// it each time the source is replaced.
			gridView.PopulateColumns(dataSource);
			SetupColumns();
		}

		/// <summary>
		/// A group stands for all of its Users, and any other object counts as a single principal,
		/// so every membership operation applies to each item of this list.
		/// </summary>
		private IList<IDbPrincipal> GetPrincipalList()
		{
			IList<IDbPrincipal> res;
			DbPrincipalGroup principalGroup = LocalObject as DbPrincipalGroup;
			if (principalGroup != null)
				res = principalGroup.Users;
			else
			{
				res = new List<IDbPrincipal>();
				res.Add((IDbPrincipal) LocalObject);
			}
			return res;
		}

		private IList<RoleMember> GetSelectedPrincipals(int value)
		{
			IList<RoleMember> result = new List<RoleMember>();
			foreach (IDbPrincipal principal in GetPrincipalList())
			{
				RoleMember roleMember = GetRoleMember(principal, value);
				if (roleMember != null)
					result.Add(roleMember);
			}
			
			return result;
		}
		/// <summary>
		/// Matches on MemberId, the candidate's object id, and returns null when the principal does
		/// not list it.
		/// </summary>
		private RoleMember GetRoleMember(IDbPrincipal principal,int value)
		{
			foreach (RoleMember roleMember in ((SqlRole)principal).RoleMembers)
				if (roleMember.MemberId == value)
					return roleMember;
			
			return null;
		}

		private void SetupColumns()
		{
			if (gridView == null || gridView.Columns.Count == 0)
				return;
			GridColumn column = gridView.Columns["CheckColumn"];
			column.ColumnEdit = checkEdit;
			column.OptionsColumn.FixedWidth = true;
			column.OptionsColumn.AllowSize = false;
			column.OptionsColumn.AllowEdit = true;
			column.OptionsColumn.AllowMove = false;
			column.ToolTip = null;
			column.OptionsColumn.ShowCaption = false;
			column.OptionsColumn.AllowSort = DefaultBoolean.False;
			column.Width = 25;

			column = gridView.Columns["NameColumn"];
			column.OptionsColumn.AllowFocus = false;
			column.OptionsColumn.AllowMove = false;
			column.OptionsColumn.AllowSort = DefaultBoolean.False;
			column.OptionsFilter.AllowFilter = false;
			column.OptionsColumn.AllowEdit = false;
			column.OptionsColumn.FixedWidth = false;
			column.Caption = GlossaryRes.Name;
			// The name column takes the grid width that remains after the 25-pixel check column.
			column.Width = gridControl.Width - 25;
			column.Visible = true;

			column = gridView.Columns["ObjectIdColumn"];
			column.OptionsColumn.AllowFocus = false;
			column.OptionsColumn.AllowMove = false;
			column.OptionsColumn.AllowSort = DefaultBoolean.False;
			column.OptionsFilter.AllowFilter = false;
			column.OptionsColumn.AllowEdit = false;
			column.OptionsColumn.FixedWidth = false;
			column.Visible = false;

			column = gridView.Columns[3];
			column.Visible = false;
		}

		private bool IsRowEnabled(int rowHandle)
		{
			DataRow dataRow = gridView.GetDataRow(rowHandle);
			// A handle with no data row counts as enabled. Otherwise the CanChangeColumn value
			// decides.
			return dataRow == null || (bool) dataRow.ItemArray[3];
		}

		private void CheckedChange(object sender, EventArgs e)
		{
			DataRow focusedRow = gridView.GetDataRow(gridView.FocusedRowHandle);
			string name = (string) focusedRow["NameColumn"];
			int objectId = (int) focusedRow["ObjectIdColumn"];
			// EditValue is a CheckState because checkEdit_QueryValueByCheckState stores the state
			// itself.
			CheckState state = (CheckState) ((CheckEdit) sender).EditValue;
			// Existing entries are collected before the loop, so unchecking removes those same
			// RoleMember objects from every principal's list.
			IList<RoleMember> members = GetSelectedPrincipals(objectId);
			foreach (IDbPrincipal principal in GetPrincipalList())
			{
				List<RoleMember> roleMembers = ((SqlRole)principal).RoleMembers;
				if (state == CheckState.Unchecked)
				{
					foreach(RoleMember roleMember in members)
						if (roleMembers.Contains(roleMember))
							roleMembers.Remove(roleMember);
				}
				else if (GetRoleMember(principal, objectId) == null)
					roleMembers.Add(new RoleMember(objectId, name));
			}
			WasChanged = true;
		}

		#region Events handlers

		private void checkEdit_QueryValueByCheckState(object sender, QueryValueByCheckStateEventArgs e)
		{
			e.Value = e.CheckState;
			e.Handled = true;
		}

		private void checkEdit_QueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs e)
		{
			if (e.Value is bool)
			{
				e.CheckState = ((bool)e.Value)? CheckState.Checked: CheckState.Unchecked;
				e.Handled = true;
			}
			else if ((e.Value is int) || (e.Value is CheckState))
			{
				// An int is cast straight to the enum. Values of any other type leave Handled
				// false.
				e.CheckState = (CheckState)e.Value;
				e.Handled = true;
			}
		}

		private void focusedRowObj_OnCheckRowEnabled(object sender, CheckRowEnabledEventArgs e)
		{
			e.IsRowEnabled = IsRowEnabled(e.RowHandle);
		}

#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			AutoScaleMode = AutoScaleMode.Font;
			gridControl = new CustomGridControl();
			gridView = new CustomGridView();
			SuspendLayout();
			((ISupportInitialize) gridControl).BeginInit();
			((ISupportInitialize) gridView).BeginInit();
			gridControl.Dock = DockStyle.Fill;
			gridControl.MainView = gridView;
			gridControl.Name = "gridControl";
			gridControl.TabIndex = 0;
			gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
			gridControl.AccessibleRole = AccessibleRole.Table;
			gridView.BorderStyle = BorderStyles.NoBorder;
			gridView.GridControl = gridControl;
			gridView.Name = "gridView";
			gridView.OptionsBehavior.Editable = true;
			gridView.OptionsCustomization.AllowFilter = false;
			gridView.OptionsCustomization.AllowGroup = false;
			gridView.OptionsCustomization.AllowSort = false;
			gridView.OptionsMenu.EnableColumnMenu = false;
			gridView.OptionsMenu.EnableFooterMenu = false;
			gridView.OptionsMenu.EnableGroupPanelMenu = false;
			gridView.OptionsNavigation.AutoFocusNewRow = true;
			gridView.OptionsNavigation.UseTabKey = false;
			gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridView.OptionsView.ColumnAutoWidth = true;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsView.RowAutoHeight = true;
			gridView.OptionsView.ShowIndicator = false;
			gridView.HorzScrollVisibility = ScrollVisibility.Never;
			gridView.FocusRectStyle = DrawFocusRectStyle.None;
			Controls.Add(gridControl);
			Dock = DockStyle.Fill;
			Name = "SqlUserRoleMembershipPage";
			((ISupportInitialize) gridView).EndInit();
			((ISupportInitialize) gridControl).EndInit();
			ResumeLayout(false);
		}
	}
}

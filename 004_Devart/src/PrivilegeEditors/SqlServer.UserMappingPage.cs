/*
 * Editor page for server-level permissions. On load it fetches the permission names available on
 * the object's connection. It builds one grid row per permission with Granted, with-grant-option
 * and Deny cells, all sharing the page's privilege collection. The with-grant cell is handed the
 * Granted cell's view as its dependent. Because all three cells act on one privilege state,
 * toggling a column header refreshes the other two columns.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.SqlServer;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Utils;
using System.Diagnostics.CodeAnalysis;
using Devart.Shell.Controls;
using Sql = Devart.SytaTor.Security.Sql;

#endregion

namespace PrivilegeEditors
{
	internal class ServerPermissionsEditorPage : DbPrivilegeEditorPage
	{
        /// <summary>
        /// Fallback permission list, used when the server reports a ServerVersionNumber below
        /// 9000000.
        /// </summary>
        private static readonly string[] filteredPrivileges = new string[]
		{
            "ALTER DATABASE",
            "CREATE DATABASE",
            "BULK INSERT",
            "DBCC",
            "DENY",
            "GRANT",
            "KILL",
            "RECONFIGURE",
            "RESTORE",
            "REVOKE",
            "SHUTDOWN"
		};

		private DataColumn dtColumn;
		protected RepositoryItemICheckableEdit checkEdit = new RepositoryItemICheckableEdit();

		#region Init Members

		/// <summary>
		/// Required designer variable.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private System.ComponentModel.IContainer components = null; 

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the ServerPermissionsEditorPage class.
		/// </summary>
		public ServerPermissionsEditorPage()
		{
            // InitializeComponent must run first: it creates dtColumn, which InitializeDataColumns
            // then renames.
            InitializeComponent();
			InitializeDataColumns();
            dgPrivilegesView.HeaderCheckToggled += dgPrivilegesView_HeaderCheckToggled;
		} 

		#endregion

		public override string Id
		{
			get { return "ServerPermissions"; }
		}

		protected override void LoadToControlsInternal(DbObject obj)
		{
			// The permission list is fetched again on every load, from the connection of the
			// object being loaded, before the base load runs.
			allPrivileges = LoadAllPrivileges(obj.ConnectionSupport);
			base.LoadToControlsInternal(obj);
		}

		protected override void InitGrid()
		{
			base.InitGrid();
			// Column indexes follow the row layout from GetPrivilegeRow: 0 is the name, 1 Granted,
			// 2 with grant option, 3 Deny.
			dgPrivilegesView.Columns[2].Caption = DbEditorsSR.WithGrantOption;
			dgPrivilegesView.Columns[3].Width = 82;
			// The Deny column uses checkEdit and is registered as a check column, so its header
			// carries a checkbox that raises HeaderCheckToggled.
			dgPrivilegesView.Columns[3].ColumnEdit = checkEdit;
			dgPrivilegesView.AddCheckColumn(dgPrivilegesView.Columns[3]);
			dgPrivilegesView.Columns[3].OptionsColumn.ShowCaption = true;
			checkEdit.GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
			checkEdit.Caption = string.Empty;
		}

		protected override object[] GetPrivilegeRow(PrivilegeView item, bool isSysObject)
		{
			// The Granted view is built first so the with-grant-option view can take it as its
			// dependent view.
			SqlPrivilegeView privView = new SqlPrivilegeView(item.Privilege, privileges, Sql.SqlPrivilegeState.Granted);
			return new object[]
			{
				item.Privilege.Name,
				privView,
				new SqlPrivilegeAdminView(item.Privilege, privileges, privView),
				new SqlPrivilegeView(item.Privilege, privileges, Sql.SqlPrivilegeState.Denied)
			};
		}

		protected override PrivilegeView CreatePrivilege(string privName)
		{
			int index = privileges.IndexOf(privName);
			// An existing privilege is reused. Otherwise a new one starts as Unspecified and is
			// not added to the collection here; the views add it only when a box is checked.
			Privilege priv = index < 0 ? new Sql.SqlPrivilege(privName, null, null, Sql.SqlPrivilegeState.Unspecified) : privileges[index];
			// For group principals, only newly created privileges are wrapped in SqlGroupPrivilege
			// with all three flags false; existing ones keep their type.
			if (LocalObject is DbPrincipalGroup)
			{
                if (index < 0)
                {
                    priv = new SqlGroupPrivilege(priv, false, false, false);
				}
			}
			return new PrivilegeView(priv, privileges);
		}

		[SuppressMessage("Microsoft.Performance", "CA1804:AvoidUnusedLocalVariables")]
		private IList<string> LoadAllPrivileges(IDataConnectionSupport dataConnectionSupport)
		{
			// Servers reporting 9000000 or above list their permissions from
			// sys.fn_builtin_permissions('SERVER'), sorted by name. Older servers get the static
			// list.
			if (dataConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000)
			{
				var resultSet = new List<string>();
				QueryHelper.ExecuteReader(
					dataConnectionSupport,
					@"SELECT
  permission_name
FROM sys.fn_builtin_permissions ('SERVER')
ORDER BY 
  permission_name",
					reader =>
					{
						// A null reader leaves the list empty instead of failing.
						if (reader != null)
						{
							while (reader.Read())
							{
								resultSet.Add(reader.GetString(reader.GetOrdinal("permission_name")));
							}
						}
					});
                    
				return resultSet;
			}

			return new List<string>(filteredPrivileges);
		}
        
		#region Event Handling

        /// <summary>
        /// A header toggle changes the shared privilege state, so the other two columns must be
        /// refreshed to show it.
        /// </summary>
        void dgPrivilegesView_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
        {
            if (e.Column == dgPrivilegesView.Columns[3])
            {
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[2]);//GrantedWithGrant
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[1]);//Granted     
            }
            else if (e.Column == dgPrivilegesView.Columns[1])
            {
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[2]);//GrantedWithGrant                
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[3]);//Denied    
            }
            else 
            {
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[1]);//Granted  
                dgPrivilegesView.UpdateCheckStates(dgPrivilegesView.Columns[3]);//Denied   
            }
        } 

		#endregion

		#region Dispose Members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only disposes designer components on an explicit dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		} 

		#endregion

		#region Initialize Components

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.dtColumn = new DataColumn();
			this.dtPrivileges.Columns.Add(this.dtColumn);
			this.dtColumn.DataType = typeof(ICheckable);

			// 
            // dtColumn
			// 
			this.dtColumn.ColumnName = "Deny";
			// 
			// SqlLoginEditorUserMappingPage
			// 
			this.Name = "SqlLoginEditorUserMappingPage";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Initializes the data columns.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void InitializeDataColumns()
		{
            // Replaces the "Deny" name set in InitializeComponent with the resource caption.
            this.dtColumn.ColumnName = SqlObjectEditorsRes.SqlLoginServerPermissionsPage_colDeny_ColumnName;
		}

		#endregion
	}
}

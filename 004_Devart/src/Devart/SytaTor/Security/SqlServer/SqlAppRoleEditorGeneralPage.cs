/*
 * Edits a role's general settings by adding a default-schema combo box to the inherited name and
 * password layout. Loading a role fetches its owner's database security behind a wait indicator,
 * fills the combo with schema names and then shows the role's current default schema. Typing or
 * picking a schema writes it back to the role through SetPropertyByAction.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.SqlServer;
using Devart.SytaTor.SqlServer;
using Devart.Shell;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Security.SqlServer
{
	public class SqlAppRoleEditorGeneralPage : DbUserEditorPageWithLayout
	{
		private Sql.SqlSecurity security;
		private DevExpress.XtraEditors.LabelControl lbDefaultSchema;
		private DevExpress.XtraEditors.ComboBoxEdit cbDefaultSchema;
		private System.ComponentModel.IContainer components = null;

		public SqlAppRoleEditorGeneralPage()
		{
			InitializeComponent();
			LocalizeComponent();
		}

		protected override void LoadToControlsInternal(DbObject localObject)
		{
			base.LoadToControlsInternal(localObject);
			Sql.SqlRole role = localObject as Sql.SqlRole;
			// This is fetched before the role check, so the field is refreshed even for objects
			// that are not roles.
			security = (Sql.SqlSecurity) localObject.ConnectionSupport.GetProperty("SecurityObject");

			if (role == null)
			{
				// For non-role objects, the name and schema controls keep whatever they showed
				// before.
				return;
			}

			edPrivilegeGroupName.Text = role.Name;
			LoadSchemas(role, security);

			cbDefaultSchema.Text = role.DefaultSchema;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (this.Parent != null)
			{
				if (edPrivilegeGroupName != null)
				{
					// Keeps the combo the same width as the name editor.
					cbDefaultSchema.Width = edPrivilegeGroupName.Width;
				}
			}
		}

		private void LoadSchemas(Sql.SqlRole role, Sql.SqlSecurity sqlSecurity)
		{
			cbDefaultSchema.Properties.Items.Clear();
			SqlDatabaseSecurity sqlDatabaseSecurity = null;
			// On failure the error is shown and sqlDatabaseSecurity stays null. The finally block
			// stops the wait indicator either way.
			try
			{
				try
				{
					ServiceManager.Wait.Start();

					sqlDatabaseSecurity = sqlSecurity.GetDbSecurity(role.Owner);
				}
				catch (Exception ex)
				{
					ServiceManager.Messages.ShowError(this, ex);
				}
			}
			finally
			{
				ServiceManager.Wait.Stop();
			}

			if (sqlDatabaseSecurity == null)
			{
				return;
			}

			// Below this version number the list stays empty, but text can still be typed.
			if (role.ServerInformation.ServerVersionNumber >= 9000000)
			{
				foreach (string schemaName in sqlDatabaseSecurity.SchemaNames)
				{
					cbDefaultSchema.Properties.Items.Add(schemaName);
				}
			}
		}

		private void cbDefaultSchema_TextChanged(object sender, EventArgs e)
		{
			SetPropertyByAction(ApplyDefaultSchema);
		}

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
			lbDefaultSchema = new DevExpress.XtraEditors.LabelControl();
			cbDefaultSchema = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize) (cbDefaultSchema.Properties)).BeginInit();
			SuspendLayout();
			lbName.Location = new System.Drawing.Point(16, 12);
			lbName.TabIndex = 1;
			edPrivilegeGroupName.Location = new System.Drawing.Point(136, 8);
			edPrivilegeGroupName.TabIndex = 2;
			lbPassword.Location = new System.Drawing.Point(16, 104);
			lbPassword.TabIndex = 3;
			edPassword.Location = new System.Drawing.Point(136, 102);
			edPassword.TabIndex = 4;
			lbConfirmPassword.Location = new System.Drawing.Point(16, 134);
			lbConfirmPassword.TabIndex = 5;
			edConfirmPassword.Location = new System.Drawing.Point(136, 132);
			edConfirmPassword.TabIndex = 6;
			lbDefaultSchema.Location = new System.Drawing.Point(16, 358);
			lbDefaultSchema.Name = "lbDefaultSchema";
			lbDefaultSchema.Size = new System.Drawing.Size(74, 13);
			lbDefaultSchema.Text = "Defau&lt schema:";
			lbDefaultSchema.TabIndex = 7;
			cbDefaultSchema.Location = new System.Drawing.Point(136, 356);
			cbDefaultSchema.Name = "cbDefaultSchema";
			cbDefaultSchema.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down)
			});
			cbDefaultSchema.Size = new System.Drawing.Size(168, 20);
			cbDefaultSchema.TabIndex = 8;
			cbDefaultSchema.TextChanged += new System.EventHandler(cbDefaultSchema_TextChanged);
			AddPairToTableLayout(lbDefaultSchema, cbDefaultSchema);
			Name = "SqlUserEditorGeneralPage";
			((System.ComponentModel.ISupportInitialize) (cbDefaultSchema.Properties)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private void LocalizeComponent()
		{
			lbDefaultSchema.Text = SqlObjectEditorsRes.SqlAppRoleEditorGeneralPage_lbDefaultSchema_Text;
		}

		/// <summary>
		/// This assumes LocalObject is a Sql.SqlRole; the cast throws otherwise.
		/// </summary>
		private void ApplyDefaultSchema()
		{
			((Sql.SqlRole) LocalObject).DefaultSchema = cbDefaultSchema.Text;
		}
	}
}

/*
 * Shows and edits the general properties of a SQL Server role: its name and its owner, picked from
 * a combo box listing the users and roles of the role's database. When a role is loaded, the page
 * reads the security object from the connection and asks it, behind a wait indicator, for
 * database-level security keyed by the role's Owner. It then fills the combo box and selects the
 * current principal, or "dbo" for a new role that has none. Choosing an owner writes the principal
 * name back to the role and marks the page changed unless a load is running. System roles get
 * their name and owner controls disabled.
 */
using DevExpress.XtraEditors;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlRoleEditorGeneralPage : DbUserEditorPageWithLayout
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Security object read from the connection's "SecurityObject" property; it stays null
        /// until a role has been loaded.
        /// </summary>
        SqlSecurity security;

        public SqlRoleEditorGeneralPage()
        {
            // Components are built first, so InitializeResource can then replace the literal label
            // texts set there.
            InitializeComponents();
            InitializeResource();
        }

        protected override void LoadToControlsInternal(SytaTor.DbObjects.DbObject localObject)
        {
            base.LoadToControlsInternal(localObject);

            SqlRole role = localObject as SqlRole;
            // For objects that are not roles, the controls stay as the base class loaded them.
            if (role == null)
                return;

            security = (SqlSecurity)localObject.ConnectionSupport.GetProperty("SecurityObject");

            edPrivilegeGroupName.Enabled = true;
            edPrivilegeGroupName.Text = ((SytaTor.DbObjects.DbObject)role).Name;
            SytaTor.DbObjects.SqlServer.SqlDatabaseSecurity _security = null;

            try
            {
                // The finally block stops the wait indicator even when the lookup throws.
                Devart.Shell.ServiceManager.Wait.Start();
                _security = security.GetDbSecurity(((SytaTor.DbObjects.DbObject)role).Owner);
            }
            catch (System.Exception ex)
            {
                // After an error _security stays null, so the method returns before the owner list
                // is filled and before ChangeIsSystem runs, which leaves the name editor enabled
                // as set above.
                Devart.Shell.ServiceManager.Messages.ShowError(this, ex);
            }
            finally
            {
                Devart.Shell.ServiceManager.Wait.Stop();
            }
                       
            if (_security == null)
                return;

            System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();

            // Users are described on demand when not yet filled; roles are enumerated without such
            // a check.
            if (!_security.Users.Filled)
                _security.DescribeUsers();

            // Users are added before roles, so the combo box lists all users ahead of all roles.
            foreach (SytaTor.IDbObject item in _security.Users)
                items.Add(item.Name);
            foreach (SytaTor.IDbObject item in _security.Roles)
                items.Add(item.Name);

            this.cbRoleOwner.Properties.Items.Clear();
            this.cbRoleOwner.Properties.Items.AddRange(items);
            // A new role with an empty principal defaults to "dbo"; in every other case the stored
            // principal is selected, even if it is not in the list.
            if (((SytaTor.DbObjects.DbObject)role).IsNotCreated &&
                string.IsNullOrEmpty(role.PrincipalName))
                this.cbRoleOwner.SelectedItem = "dbo";
            else
                this.cbRoleOwner.SelectedItem = role.PrincipalName;

            ChangeIsSystem(((SytaTor.DbObjects.DbObject)role).IsSystem);
        }

        #region Methods:Event Handlers
        private void cbRoleOwner_EditValueChanged(object sender, System.EventArgs e)
        {
            // The direct cast assumes the loaded object is an SqlRole and throws otherwise.
            SqlRole role = (SqlRole)LocalObject;
            // The role is updated before the Loading check, so a selection made during load, such
            // as the "dbo" default, also reaches the role; only WasChanged is skipped.
            role.PrincipalName = (string)this.cbRoleOwner.SelectedItem;
            if (Loading)
                return;

            WasChanged = true;
        }
        #endregion

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Keeps the owner combo the same width as the name editor, and skips resizes that
            // arrive before the page has a parent or before the name editor exists.
            if (this.Parent != null && this.edPrivilegeGroupName != null)
            {
                this.cbRoleOwner.Width = this.edPrivilegeGroupName.Width;
            }
        }

        private void ChangeIsSystem(bool isSystem)
        {   
            // One flag drives both editors and both labels: true disables all four, false enables
            // them.
            this.edPrivilegeGroupName.Enabled = this.cbRoleOwner.Enabled = !isSystem;
            this.lbName.Enabled = this.lbRoleOwner.Enabled = !isSystem;
        }

        #region Methods:Initializer
        private void InitializeComponents()
        {
            this.lbRoleOwner = new DevExpress.XtraEditors.LabelControl();
            this.cbRoleOwner = new DevExpress.XtraEditors.ComboBoxEdit();
                   
            // BeginInit and SuspendLayout here are paired with EndInit, ResumeLayout and
            // PerformLayout at the end of this method.
            this.components = new System.ComponentModel.Container();
            ((System.ComponentModel.ISupportInitialize)(this.edPrivilegeGroupName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRoleOwner.Properties)).BeginInit();
            this.SuspendLayout();
            // The password editors and labels of the base page are hidden, because a role page has
            // no password.
            this.edPassword.Visible = this.edConfirmPassword.Visible = false;
            this.lbPassword.Visible = this.lbConfirmPassword.Visible = false;
            this.lbName.Location = new System.Drawing.Point(16, 10);
            this.lbName.Text = "&Role name:";
            this.lbName.TabIndex = 0;
            this.edPrivilegeGroupName.Location = new System.Drawing.Point(136, 8);
            this.edPrivilegeGroupName.TabIndex = 1;
            this.lbRoleOwner.Location = new System.Drawing.Point(16, 21);
            this.lbRoleOwner.Name = "lbRoleOwner";
            this.lbRoleOwner.Size = new System.Drawing.Size(47, 13);
            this.lbRoleOwner.Text = "&Owner:";
            this.lbRoleOwner.TabIndex = 2;
            this.cbRoleOwner.Location = new System.Drawing.Point(136, 19);
            this.cbRoleOwner.Name = "cbRoleOwner";
            this.cbRoleOwner.Size = new System.Drawing.Size(168, 20);
            this.cbRoleOwner.TabIndex = 3;
            this.cbRoleOwner.Text = "";
            this.cbRoleOwner.EditValueChanged += new System.EventHandler(this.cbRoleOwner_EditValueChanged);
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(this.cbRoleOwner.Properties)).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.cbRoleOwner.Properties)).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)(this.cbRoleOwner.Properties)).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(this.cbRoleOwner.Properties)).NullText = string.Empty;
            
            // Adds the owner label and combo box to the base page's layout table as one pair, with
            // 2 as the position argument.
            this.AddPairToTableLayout(this.lbRoleOwner, this.cbRoleOwner, 2);
                       
            this.Name = "SqlUserEditorGeneralPage";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ((System.ComponentModel.ISupportInitialize)(this.edPrivilegeGroupName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRoleOwner.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Disposes the container before the base class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeResource()
        {
            // Resource texts overwrite the literal label texts assigned in InitializeComponents.
            this.lbName.Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlRoleEditorGeneralPage_lbName_Text;
            this.lbRoleOwner.Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.SqlRoleEditorGeneralPage_lbRoleOwner_Text;
        }
        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit cbRoleOwner;
        private DevExpress.XtraEditors.LabelControl lbRoleOwner;
    }
}

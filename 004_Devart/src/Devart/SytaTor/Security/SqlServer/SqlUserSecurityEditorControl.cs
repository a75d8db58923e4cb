/*
 * Tabbed editor control for database users. It creates and registers the Roles, Owned Schemas and
 * Object Permissions tabs, and it creates a UserSecurityEditor bound to this control.
 * UpdateTabPages removes General and Owned Schemas for principal groups. For other users it
 * restores both tabs, then reads the database's security settings through the connection. It
 * disables Object Permissions for users listed there, and disables Owned Schemas on servers older
 * than version 9000000.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.Shell.Common;
using DevExpress.XtraTab;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.DbObjects.SqlServer;
using UserEditors;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlUserSecurityEditorControl : DbSecurityEditorControl
    {
        // Fields
        private XtraTabPage tpOwnedSchemas;
        private XtraTabPage tpRole;
        private XtraTabPage tpObject;

        // Methods
        public SqlUserSecurityEditorControl(Devart.Shell.IIocContainer container, Devart.SytaTor.ISecurityManager securityManager)
            : base(container, securityManager)
        {
            this.InitializeComponent();
            this.InitializeResources();
            commandHelper = new CommandTargetHelper();
            base.RegisterTabPage("Roles", 1403, this.tpRole);
            base.RegisterTabPage("OwnedSchemas",  1040, this.tpOwnedSchemas);
            base.RegisterTabPage("ObjectPrivileges", 1406, this.tpObject);
        }

        public override void ShowPrivileges(IDbObject dbObject)
        {
            // The object tab is selected first, so the base call shows privileges on the visible
            // page.
            tabControl.SelectedTabPage = (XtraTabPage)tpObject;
            base.ShowPrivileges(dbObject);
        }

        public override void UpdateTabPages(DbObject dbObject)
        {
            base.UpdateTabPages(dbObject);
            bool flag = dbObject is DbPrincipalGroup;
            if (flag)
            {
                base.RemoveTab(this.tpGeneral);
                base.RemoveTab(this.tpOwnedSchemas);
            }
            else
            {
                // Inserting at 0 and then 1 restores the order General, Owned Schemas; the
                // Contains checks prevent duplicate tabs.
                if (!this.tabControl.TabPages.Contains(this.tpGeneral))
                {
                    this.tabControl.TabPages.Insert(0, this.tpGeneral);
                }
                if (!this.tabControl.TabPages.Contains(this.tpOwnedSchemas))
                {
                    this.tabControl.TabPages.Insert(1, this.tpOwnedSchemas);
                }

                // This branch needs a non-null object whose connection has a SqlSecurity stored
                // under "SecurityObject". The database-level settings are looked up by the
                // object's Owner.
                SqlSecurity ss = (SqlSecurity)dbObject.ConnectionSupport.GetProperty("SecurityObject");
                SqlDatabaseSecurity dbSecurity = ss.GetDbSecurity(dbObject.Owner);

                // Set object tab availability
                bool isUserOfPrincipalsGroup = !flag &&  dbSecurity.NoObjectPermissionsUsers.Contains(dbObject.Name.ToLower());
                if (isUserOfPrincipalsGroup)
                    tpObject.Enabled = false;
                else
                    tpObject.Enabled = true;

                // Set role ownership tab availability
                if (dbObject != null && dbObject.ConnectionSupport.ServerInformation.ServerVersionNumber < 9000000)
                    this.tpOwnedSchemas.Enabled = false;
                else
                    this.tpOwnedSchemas.Enabled = true;
               
                // The tab control is repainted so the changed Enabled states show.
                this.tabControl.Invalidate();
            }
        }

        protected override DbObjectEditor CreateObjectEditor()
        {
            UserSecurityEditor editor = new UserSecurityEditor(IocContainer);
            editor.SecurityManager = securityManager;
            editor.EditorControl = this;
            return editor;
        }

        private void InitializeComponent()
        {
            this.tpOwnedSchemas = new XtraTabPage();
            this.tpRole = new XtraTabPage();
            this.tpObject = new XtraTabPage();
            this.tpOwnedSchemas.SuspendLayout();
            this.tpRole.SuspendLayout();
            this.tpObject.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpOwnedSchemas,
            this.tpRole,
            this.tpObject});
            // 
            // tpOwnedSchemas
            // 
            this.tpOwnedSchemas.AutoScroll = true;
            this.tpOwnedSchemas.Name = "tpOwnedSchemas";
            this.tpOwnedSchemas.TabIndex = 1;
            this.tpOwnedSchemas.Text = "Owned Schemas";
            // 
            // tpRole
            // 
            this.tpRole.AutoScroll = true;
            this.tpRole.Name = "tpRole";
            this.tpRole.TabIndex = 2;
            this.tpRole.Text = "Role Membership";
            // 
            // tpObject
            // 
            this.tpObject.AutoScroll = true;
            this.tpObject.Name = "tpObject";
            this.tpObject.TabIndex = 3;
            this.tpObject.Text = "Object Permissions";
            this.tpOwnedSchemas.ResumeLayout(false);
            this.tpRole.ResumeLayout(false);
            this.tpObject.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void InitializeResources()
        {
            this.tpOwnedSchemas.Text = SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpOwnedSchemas_Text;
            this.tpRole.Text = SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpRole_Text;
            this.tpObject.Text = SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpObject_Text;
        }
    }
}

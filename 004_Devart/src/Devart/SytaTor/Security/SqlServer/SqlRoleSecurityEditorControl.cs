/*
 * Tabbed editor control for database roles. It creates the Owned Schemas, Role Members and Object
 * Permissions pages and registers them, together with General, under keys and image ids. It also
 * creates a RoleSecurityEditor bound to this control. UpdateTabPages removes General and Owned
 * Schemas for principal groups. For other objects it restores both tabs and enables Owned Schemas
 * according to the server version. ShowPrivileges switches to the Object Permissions tab before
 * the base call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using DevExpress.XtraTab;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.DbObjects.SqlServer;
using RoleEditors;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlRoleSecurityEditorControl : DbSecurityEditorControl
    {
        // Fields
        private XtraTabPage tpOwnedSchemas;
        private XtraTabPage tpRoleMembers;
        private XtraTabPage tpObject;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        // Methods
        public SqlRoleSecurityEditorControl(Devart.Shell.IIocContainer container, Devart.SytaTor.ISecurityManager securityManager)
            : base(container, securityManager)
        {
            this.InitializeComponent();
            // This runs after InitializeComponent and replaces the literal tab texts set there
            // with resource strings.
            this.InitializeResources();
            base.RegisterTabPage("General", 1403, this.tpGeneral);
            base.RegisterTabPage( "OwnedSchemas", 1040,  this.tpOwnedSchemas);
            base.RegisterTabPage( "RoleMembers", 1403, this.tpRoleMembers);
            base.RegisterTabPage("ObjectPrivileges", 1406, this.tpObject);
            commandHelper = new CommandTargetHelper();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ShowPrivileges(IDbObject dbObject)
        {
            // The object tab is selected before the base call, so the privileges appear on the
            // visible page.
            tabControl.SelectedTabPage = (XtraTabPage)this.tpObject;
            base.ShowPrivileges(dbObject);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateTabPages(DbObject dbObject)
        {
            base.UpdateTabPages(dbObject);
            if (dbObject is DbPrincipalGroup)
            {
                // Principal groups have no General or Owned Schemas tab.
                base.RemoveTab(this.tpGeneral);
                base.RemoveTab(this.tpOwnedSchemas);
            }
            else
            {
                // The Contains checks stop a tab from being added twice. Inserting at 0 and then 1
                // puts General first and Owned Schemas second.
                if (!this.tabControl.TabPages.Contains(this.tpGeneral))
                {
                    this.tabControl.TabPages.Insert(0, this.tpGeneral);
                }
                if (!this.tabControl.TabPages.Contains(this.tpOwnedSchemas))
                {
                    this.tabControl.TabPages.Insert(1, this.tpOwnedSchemas);
                }
                // A null object enables the tab. Version 8000000 is below 9000000 and disables it,
                // while 9000000 or higher enables it.
                this.tpOwnedSchemas.Enabled = (dbObject == null) || (dbObject.ConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override DbObjectEditor CreateObjectEditor()
        {
            RoleSecurityEditor editor = new RoleSecurityEditor(base.IocContainer);
            editor.SecurityManager = securityManager;
            editor.EditorControl = (DbSecurityEditorControl)this;
            return editor;
        }

        /// <summary>
        /// Tab headers are hidden, so tabs change only by setting SelectedTabPage in code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.tpOwnedSchemas = new XtraTabPage();
            this.tpRoleMembers = new XtraTabPage();
            this.tpObject = new XtraTabPage();
            this.tpOwnedSchemas.SuspendLayout();
            this.tpRoleMembers.SuspendLayout();
            this.tpObject.SuspendLayout();
            this.SuspendLayout();

            this.tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            this.tabControl.TabPages.AddRange(new XtraTabPage[]{ tpOwnedSchemas, tpRoleMembers, tpObject});


            this.tpOwnedSchemas.AutoScroll = true;
            this.tpOwnedSchemas.Name = "tpOwnedSchemas";
            this.tpOwnedSchemas.TabIndex = 1;
            this.tpOwnedSchemas.Text = "Owned Schemas";
                     
            this.tpRoleMembers.AutoScroll = true;
            this.tpRoleMembers.Name = "tpRoleMembers";
            this.tpRoleMembers.TabIndex = 2;
            this.tpRoleMembers.Text = "Role Members";
            
            this.tpObject.AutoScroll = true;
            this.tpObject.Name = "tpObject";
            this.tpObject.TabIndex = 3;
            this.tpObject.Text = "Object Permissions";
           
            this.tpOwnedSchemas.ResumeLayout(false);
            this.tpRoleMembers.ResumeLayout(false);
            this.tpObject.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeResources()
        {
            this.tpOwnedSchemas.Text = SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpOwnedSchemas_Text;
            this.tpObject.Text = SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpObject_Text;            
            this.tpRoleMembers.Text = SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpRoleMembers_Text;
        }
    }
}

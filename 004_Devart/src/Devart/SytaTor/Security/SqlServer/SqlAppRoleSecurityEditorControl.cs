namespace Devart.SytaTor.Security.SqlServer {
    using Devart.SytaTor;
    using Devart.SytaTor.DbObjects;
    using Devart.SytaTor.DbObjects.SqlServer;
    using Devart.SytaTor.SqlServer;
    using Devart.Shell;
    using Devart.Shell.Common;
    using App.Security.RoleEditors;

    /// <summary>
    /// Represents the security editor of an application role.
    /// </summary>
    public class SqlAppRoleSecurityEditorControl : DbSecurityEditorControl {
        /// <summary>
        /// Implements internal the tab page with the OwnedSchemas page.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage tpOwnedSchemas;
        private DevExpress.XtraTab.XtraTabPage tpObject;

        /// <summary>
        /// Tabs are registered only after InitializeComponent has created the pages.
        /// InitializeDesignTime runs in between so the resource captions replace the literal tab
        /// texts.
        /// </summary>
        public SqlAppRoleSecurityEditorControl(Devart.Shell.IIocContainer container, Devart.SytaTor.ISecurityManager securityManager)
            : base(container, securityManager) {
            InitializeComponent();
            InitializeDesignTime();
            base.RegisterTabPage("General", 1416, tpGeneral);
            base.RegisterTabPage("OwnedSchemas", 1040, tpOwnedSchemas);
            base.RegisterTabPage("ObjectPrivileges", 1406, tpObject);
            commandHelper = new CommandTargetHelper();
        }

        /// <summary>
        /// Displays the tab page with the list of objects.
        /// </summary>
        /// <param name="dbObject">The database object for which to show the permissions.</param>
        public override void ShowPrivileges(Devart.SytaTor.IDbObject dbObject) {
            // The object permissions tab is selected before the base call, so the privileges
            // appear on a page that is already showing.
            tabControl.SelectedTabPage = tpObject;
            base.ShowPrivileges(dbObject);
        }

        /// <summary>
        /// Updates the list of the tab pages for the dbObject.
        /// </summary>
        /// <param name="dbObject">The database object for which to display the list of the tab pages.</param>
        public override void UpdateTabPages(DbObject dbObject) {
            base.UpdateTabPages(dbObject);
            // For a principal group the General and Owned Schemas tabs are removed. Only the
            // object permissions page stays.
            if (dbObject is DbPrincipalGroup) {
                base.RemoveTab(tpGeneral);
                base.RemoveTab(tpOwnedSchemas);
            } else {
                // Removed pages are inserted again at positions 0 and 1, so General always comes
                // first and Owned Schemas second. The Contains checks stop a page from being added
                // twice.
                if (!tabControl.TabPages.Contains(tpGeneral))
                    tabControl.TabPages.Insert(0, tpGeneral);
                if (!tabControl.TabPages.Contains(tpOwnedSchemas))
                    tabControl.TabPages.Insert(1, tpOwnedSchemas);
                // With a null object the tab stays enabled. It is disabled only when the server
                // version number is below 9000000.
                if (dbObject != null && dbObject.ConnectionSupport.ServerInformation.ServerVersionNumber < 9000000)
                    tpOwnedSchemas.Enabled = false;
                else
                    tpOwnedSchemas.Enabled = true;
            }
        }

        protected override DbObjectEditor CreateObjectEditor() {
            // Each editor is tied back to this control and to the shared security manager before
            // it is returned.
            AppRoleSecurityEditor editor = new AppRoleSecurityEditor(IocContainer);
            editor.EditorControl = this;
            editor.SecurityManager = securityManager;
            return editor;
        }

        /// <summary>
        /// Initializes the properties of main UI components of the editor.
        /// </summary>
        void InitializeComponent() {
            tpOwnedSchemas = new DevExpress.XtraTab.XtraTabPage();
            tpObject = new DevExpress.XtraTab.XtraTabPage();
            tpOwnedSchemas.SuspendLayout();
            tpObject.SuspendLayout();
            this.SuspendLayout();

            tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.Default;
            tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tpOwnedSchemas, tpObject });
            // 
            // tpOwnedSchemas
            // 
            tpOwnedSchemas.AutoScroll = true;
            tpOwnedSchemas.Name = "tpOwnedSchemas";
            tpOwnedSchemas.TabIndex = 1;
            tpOwnedSchemas.Text = "Owned Schemas";
            // 
            // tpObject
            // 
            tpObject.AutoScroll = true;
            tpObject.Name = "tpObject";
            tpObject.TabIndex = 2;
            tpObject.Text = "Object Permissions";
            tpOwnedSchemas.ResumeLayout(false);
            tpObject.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void InitializeDesignTime() {
            tpOwnedSchemas.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlAppRoleSecurityEditorControl_tpOwnedSchemas_Text;
            tpObject.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlAppRoleSecurityEditorControl_tpObject_Text;
        }
    }
}

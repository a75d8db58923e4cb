/*
 * Hosts the login security editor and decides which tabs it shows for a given object. The
 * constructor creates three tab pages, localizes their text, registers them with the base under
 * keys and image numbers, and sets the General tab image. UpdateTabPages hides or restores the
 * General, User Mapping, Server Roles and Server Permissions tabs. Its choice depends on whether
 * the object is a principal group, whether the server reports being SQL Azure and whether its
 * server information supports the SupportsServerPrivileges property. CreateObjectEditor supplies
 * the LoginSecurityEditor that works against this control.
 */
namespace SqlLoginSecurity {
    using Devart.SytaTor;
    using Devart.SytaTor.DbObjects;
    using Devart.SytaTor.Security;
    using System;
    using System.Data.OleDb;
    using Devart.Shell;
    using Devart.Shell.Common;
    using Devart.SytaTor.SqlServer;
    using Devart.Shell.Controls;
    using LoginEditors;    /// <summary>
    /// Represents the principal's security editor.
    /// </summary>
    internal class SqlLoginSecurityEditorControl : DbSecurityEditorControl {
        private DevExpress.XtraTab.XtraTabPage tpUserMapping;
        private DevExpress.XtraTab.XtraTabPage tpServerRolesMapping;
        private DevExpress.XtraTab.XtraTabPage tpServerPermissions;
        private System.ComponentModel.IContainer components = null;

        public SqlLoginSecurityEditorControl(Devart.Shell.IIocContainer container, ISecurityManager securityManager)
          : base(container, securityManager) {
            InitializeComponent();
            InitializeDesignTime();
            commandHelper = new CommandTargetHelper();
            tpGeneral.ImageIndex = ServiceManager.Images.GetImageIndex(1414);
            base.RegisterTabPage("UserMapping", 1400, tpUserMapping);
            base.RegisterTabPage("ServerRoles", 1403, tpServerRolesMapping);
            base.RegisterTabPage("ServerPermissions", 1401, tpServerPermissions);
        }
        /// <summary>
        /// The order of the calls matters: pages with fixed positions are inserted at 0, 1 and 2 in
        /// rising order, while Server Permissions is appended at the end. Example: a plain login on
        /// SQL Azure keeps General at position 0 but loses User Mapping and Server Roles, while a
        /// principal group loses General and User Mapping yet keeps Server Permissions.
        /// </summary>
        public override void UpdateTabPages(DbObject dbObject) {
            base.UpdateTabPages(dbObject);
            bool isSqlAzure = (bool)dbObject.ServerInformation.GetProperty("IsSqlAzure");
            bool isDbPrincipalGroup = dbObject is DbPrincipalGroup;
            bool supportsServerPrivilegies = ((IPropertyProvider)(dbObject.ServerInformation)).IsPropertySupported("SupportsServerPrivileges") || isDbPrincipalGroup;
            UpdateTabPage(tpServerPermissions, supportsServerPrivilegies, -1);
            bool isGeneralPage = !isDbPrincipalGroup;
            UpdateTabPage(tpGeneral, isGeneralPage, 0);
            bool isUserMapping = !isDbPrincipalGroup && !isSqlAzure;
            UpdateTabPage(tpUserMapping, isUserMapping, 1);
            bool isServerRoleMapping = !isSqlAzure;
            UpdateTabPage(tpServerRolesMapping, isServerRoleMapping, 2);
        }

        /// <summary>
        /// Adds the page only when it is missing, so repeated updates never duplicate it. A
        /// negative index appends the page, and any other index inserts it at that position. An
        /// unsupported page is removed through the base RemoveTab.
        /// </summary>
        private void UpdateTabPage(DevExpress.XtraTab.XtraTabPage tp, bool isPropertySupported, int index = -1) {
            if (isPropertySupported) {
                if (!tabControl.TabPages.Contains(tp)) {
                    if (index < 0) {
                        tabControl.TabPages.Add(tp);
                    } else {
                        tabControl.TabPages.Insert(index, tp);
                    }
                }
            } else {
                RemoveTab(tp);
            }
        }
        protected override DbObjectEditor CreateObjectEditor() {
            LoginSecurityEditor editor = new LoginSecurityEditor(IocContainer);
            editor.SecurityManager = securityManager;
            editor.EditorControl = this;
            return editor;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        /// <summary>
        /// Initializes the properties of main UI components of the editor.
        /// </summary>
        void InitializeComponent() {
            this.tpUserMapping = new DevExpress.XtraTab.XtraTabPage();
            this.tpServerRolesMapping = new DevExpress.XtraTab.XtraTabPage();
            this.tpServerPermissions = new DevExpress.XtraTab.XtraTabPage();
            this.tpUserMapping.SuspendLayout();
            this.tpServerRolesMapping.SuspendLayout();
            this.tpServerPermissions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.Default;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpUserMapping,
            this.tpServerRolesMapping,
            this.tpServerPermissions});
            // 
            // tpUserMapping
            // 
            this.tpUserMapping.AutoScroll = true;
            this.tpUserMapping.Name = "tpUserMapping";
            this.tpUserMapping.TabIndex = 2;
            this.tpUserMapping.Text = "User Mapping";
            // 
            // tpServerRolesMapping
            // 
            this.tpServerRolesMapping.AutoScroll = true;
            this.tpServerRolesMapping.Name = "tpServerRolesMapping";
            this.tpServerRolesMapping.TabIndex = 3;
            this.tpServerRolesMapping.Text = "Server Roles";
            // 
            // tpServerPermissions
            // 
            this.tpServerPermissions.AutoScroll = true;
            this.tpServerPermissions.Name = "tpServerPermissions";
            this.tpServerPermissions.TabIndex = 4;
            this.tpServerPermissions.Text = "Server Permissions";
            this.tpUserMapping.ResumeLayout(false);
            this.tpServerRolesMapping.ResumeLayout(false);
            this.tpServerPermissions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Replaces the literal tab texts from InitializeComponent with resource strings, so the
        /// constructor calls it after InitializeComponent.
        /// </summary>
        private void InitializeDesignTime() {
            tpUserMapping.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpUserMapping_Text;
            tpServerRolesMapping.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpServerRolesMapping_Text;
            tpServerPermissions.Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpServerPermissions_Text;
        }
    }
}

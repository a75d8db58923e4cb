/*
 * Shows SQL Server roles in the shared collection viewer with two extra columns: the default
 * schema and a system flag. The constructor creates the columns, localizes their captions and
 * names them. GetDbObjectRow maps each SqlRole to a row and returns null for other objects.
 */
namespace Devart.SytaTor.Security.SqlServer {
    using System.Data;
    using Devart.Shell;
    using Devart.SytaTor;
    using Devart.Shell.Controls;
    using Devart.SytaTor.DbObjects;
    using Devart.Shell.Controls;
    using System.ComponentModel;
    using Devart.SytaTor.SqlServer;
    using Devart.SytaTor.Security.Sql;    /// <summary>
    /// Implements the collection of the roles.
    /// </summary>
    public class SqlRoleCollectionViewer : DbObjectCollectionViewer {        
        private DataColumn colIsSystem;
        private DataColumn colDefaultSchema;
        private IContainer components = null;

        /// <summary>
        /// Read once in the constructor to name the columns.
        /// </summary>
        protected static string columnIsSystem = "IsSystem";
        protected static string columnDefaultSchema = "DefaultSchema";

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlRoleCollectionViewer"/> class.
        /// </summary>
        public SqlRoleCollectionViewer() {
            InitializeComponent();
            InitializeDesignTime();
            colIsSystem.ColumnName = columnIsSystem;
            colDefaultSchema.ColumnName = columnDefaultSchema;
        }

        /// <summary>
        /// After the name and the role object, DefaultSchema and IsSystem follow the order
        /// colDefaultSchema, colIsSystem used in the AddRange call in InitializeComponent.
        /// </summary>
        protected override object[] GetDbObjectRow(DbObject dbObject) {
            if (dbObject is SqlRole) {
                SqlRole sqlRole = (SqlRole)dbObject;
                return new object[] { sqlRole.Name, sqlRole, sqlRole.DefaultSchema, sqlRole.IsSystem };
            }
            return null;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.colIsSystem = new System.Data.DataColumn();
            this.colDefaultSchema = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // dtDbObjects
            // 
            this.dtDbObjects.Columns.AddRange(new System.Data.DataColumn[] {
            this.colDefaultSchema,
            this.colIsSystem});
            // 
            // colDefaultSchema
            // 
            this.colDefaultSchema.DataType = typeof(string);
            this.colDefaultSchema.DefaultValue = string.Empty;
            // 
            // colIsSystem
            // 
            this.colIsSystem.DataType = typeof(bool);
            this.colIsSystem.DefaultValue = false;
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).EndInit();
            this.ResumeLayout(false);

            colIsSystem.Caption = "Is System";
            colDefaultSchema.Caption = "Default Schema";
        }

        #endregion

        /// <summary>
        /// Replaces the literal captions from InitializeComponent, so it must run after it.
        /// </summary>
        private void InitializeDesignTime() {
            colIsSystem.Caption = SqlSecurityManagerRes.SqlRoleCollectionViewer_colIsSystem_Caption;
            colDefaultSchema.Caption = SqlSecurityManagerRes.SqlRoleCollectionViewer_colDefaultSchema_Caption;
        }

    }
}

/*
 * Shows SQL Server logins as rows of a table in the shared collection viewer. The constructor
 * builds ten typed columns, replaces their captions with localized resource strings and then names
 * them from the static column-name fields. GetDbObjectRow turns each SqlLogin into one row of
 * values for those columns and returns null for any other object.
 */
namespace Devart.SytaTor.Security.SqlServer {
    using System;
    using System.Data;    using Devart.SytaTor;
    using System.Drawing.Imaging;    using Devart.SytaTor.DbObjects.SqlServer;
    using System.Data.Common;
    using Devart.SytaTor.DbObjects;    /// <summary>
    /// Implements the viewer of the collection of the logins.
    /// </summary>
    public class SqlLoginCollectionViewer : DbObjectCollectionViewer {
        /// <summary>
        /// Column objects created in InitializeComponent; their ColumnName is assigned only later,
        /// in the constructor.
        /// </summary>
        private DataColumn colSid;
        private DataColumn colType;
        private DataColumn colDisabled;
        private DataColumn colDefaultDatabaseName;
        private DataColumn colDefaultLanguageName;
        private DataColumn colPolicyChecked;
        private DataColumn colExpirationChecked;
        private DataColumn colCredentialName;
        private DataColumn colCreated;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Column names applied in the constructor; because they are read once there, changing one
        /// afterwards does not rename the columns of viewers already built.
        /// </summary>
        protected static string columnSid = "Sid";
        protected static string columnType = "Type";
        protected static string columnDisabled = "IsDisabled";
        protected static string columnPassword = "Password";
        protected static string columnDefaultDatabaseName = "DefaultDbName";
        protected static string columnDefaultLanguageName = "DefaultLangName";
        protected static string columnCredentialName = "CredentialsName";
        protected static string columnPolicyChecked = "IsPolicyChecked";
        protected static string columnExpirationChecked = "IsExpirationChecked";
        protected static string columnCreated = "Created";
        private DataColumn colPassword;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlLoginCollectionViewer"/> class.
        /// </summary>
        public SqlLoginCollectionViewer() {
            // InitializeComponent must come first: it creates the columns and sets English
            // captions, which InitializeDesignTime then overwrites with resource strings.
            InitializeComponent();
            InitializeDesignTime();
            // The columns are already in dtDbObjects at this point, so setting ColumnName renames
            // them in place within the table.
            colSid.ColumnName = columnSid;
            colType.ColumnName = columnType;
            colDisabled.ColumnName = columnDisabled;
            colDefaultDatabaseName.ColumnName = columnDefaultDatabaseName;
            colDefaultLanguageName.ColumnName = columnDefaultLanguageName;
            colCredentialName.ColumnName = columnCredentialName;
            colPolicyChecked.ColumnName = columnPolicyChecked;
            colExpirationChecked.ColumnName = columnExpirationChecked;
            colCreated.ColumnName = columnCreated;
            colPassword.ColumnName = columnPassword;
        }

        /// <summary>
        /// After the login's name and the login object, the ten values appear in the same order as
        /// the columns added to dtDbObjects in InitializeComponent (Type, Disabled, Sid, Password
        /// and so on), so the two lists must change together.
        /// </summary>
        protected override object[] GetDbObjectRow(DbObject dbObject) {
            if (dbObject is SqlLogin) {
                SqlLogin login = (SqlLogin)dbObject;
                // The Disabled column holds the inverse of IsEnabled, so an enabled login gives
                // false.
                return new object[] { login.Name, login, login.LoginType.ToString(), !login.IsEnabled, login.SID, login.Password, login.DefaultDatabase, login.DefaultLanguage,
                                      login.NeedCheckPolicy, login.NeedCheckExpiration, login.CredentialName, login.CreateDate };
            }
            return null;
        }

        /// <summary>
        /// Releases the component container only on explicit disposal, then lets the base release
        /// its own resources.
        /// </summary>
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
            this.colSid = new System.Data.DataColumn();
            this.colType = new System.Data.DataColumn();
            this.colDisabled = new System.Data.DataColumn();
            this.colDefaultDatabaseName = new System.Data.DataColumn();
            this.colDefaultLanguageName = new System.Data.DataColumn();
            this.colPolicyChecked = new System.Data.DataColumn();
            this.colExpirationChecked = new System.Data.DataColumn();
            this.colCredentialName = new System.Data.DataColumn();
            this.colCreated = new System.Data.DataColumn();
            this.colPassword = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // dtDbObjects
            // 
            this.dtDbObjects.Columns.AddRange(new System.Data.DataColumn[] {
            this.colType,
            this.colDisabled,
            this.colSid,
            this.colPassword,
            this.colDefaultDatabaseName,
            this.colDefaultLanguageName,
            this.colPolicyChecked,
            this.colExpirationChecked,
            this.colCredentialName,
            this.colCreated});
            // 
            // colType
            // 
            this.colType.DataType = typeof(string);
            this.colType.DefaultValue = string.Empty;
            // 
            // colDisabled
            // 
            this.colDisabled.DataType = typeof(bool);
            this.colDisabled.DefaultValue = false;
            // 
            // colSid
            // 
            this.colSid.DataType = typeof(string);
            this.colSid.DefaultValue = string.Empty;
            // 
            // colPassword
            // 
            this.colPassword.DataType = typeof(string);
            this.colPassword.DefaultValue = string.Empty;
            // 
            // colDefaultDatabaseName
            // 
            this.colDefaultDatabaseName.DataType = typeof(string);
            this.colDefaultDatabaseName.DefaultValue = string.Empty;
            // 
            // colDefaultLanguageName
            // 
            this.colDefaultLanguageName.DataType = typeof(string);
            this.colDefaultLanguageName.DefaultValue = string.Empty;
            // 
            // colPolicyChecked
            // 
            this.colPolicyChecked.DataType = typeof(bool);
            this.colPolicyChecked.DefaultValue = false;
            // 
            // colExpirationChecked
            // 
            this.colExpirationChecked.DataType = typeof(bool);
            this.colExpirationChecked.DefaultValue = false;
            // 
            // colCredentialName
            // 
            this.colCredentialName.DataType = typeof(string);
            this.colCredentialName.DefaultValue = string.Empty;
            // 
            // colCreated
            // 
            this.colCreated.DataType = typeof(string);
            this.colCreated.DefaultValue = string.Empty;
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).EndInit();
            this.ResumeLayout(false);

            colSid.Caption = "SID";
            colPassword.Caption = "Password";
            colType.Caption = "Type";
            colDisabled.Caption = "Is Disabled";
            colDefaultDatabaseName.Caption = "Default Database";
            colDefaultLanguageName.Caption = "Default Language";
            colPolicyChecked.Caption = "Is policy checked";
            colExpirationChecked.Caption = "Is expiration checked";
            colCredentialName.Caption = "Credential name";
            colCreated.Caption = "Created";
        }

        #endregion

        /// <summary>
        /// Runs after InitializeComponent so these localized captions replace the literal ones set
        /// there.
        /// </summary>
        private void InitializeDesignTime() {
            colSid.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colSid_Caption;
            colPassword.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colPassword_Caption;
            colType.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colType_Caption;
            colDisabled.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colDisabled_Caption;
            colDefaultDatabaseName.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colDefaultDatabaseName_Caption;
            colDefaultLanguageName.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colDefaultLanguageName_Caption;
            colPolicyChecked.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colPolicyChecked_Caption;
            colExpirationChecked.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colExpirationChecked_Caption;
            colCredentialName.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colCredentialName_Caption;
            colCreated.Caption = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.SqlLoginCollectionViewer_colCreated_Caption;
        }
    }
}

/*
 * Lists SQL users in the object grid. It adds five string columns: login, default schema, default
 * language, certificate and asymmetric key. The constructor builds the columns and applies
 * resource captions. It then names each column from the static name fields. GetDbObjectRow turns a
 * SqlUser into a row whose values follow that column order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using Devart.SytaTor.Security.Sql;
using Devart.Shell.Common;
using Devart.SytaTor.DbObjects;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.DbObjects.SqlServer;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlUserCollectionViewer :  DbObjectCollectionViewer
    {
        // Fields
        private DataColumn colAsmKeyName;
        private DataColumn colCertificateName;
        private IContainer components = null;
        private DataColumn colDefaultLanguage;
        private DataColumn colDefaultSchema;
        private DataColumn colLoginName;

        /// <summary>
        /// Column names come from these static fields and are assigned in the constructor after the
        /// columns exist.
        /// </summary>
        protected static string columnLoginName = "LoginName";
        protected static string columnCertificateName = "CertificateName";
        protected static string columnAsmKeyName = "AsymmericKeyName";
        protected static string columnDefaultSchema = "DefaultSchema";
        protected static string columnDefaultLanguage = "DefaultLanguage";

        // Methods
        public SqlUserCollectionViewer()
        {
            this.InitializeComponent();
            // This overwrites the literal captions set at the end of InitializeComponent.
            this.InitializeResources();
            this.colLoginName.ColumnName = columnLoginName;
            this.colCertificateName.ColumnName = columnCertificateName;
            this.colAsmKeyName.ColumnName = columnAsmKeyName;
            this.colDefaultLanguage.ColumnName = columnDefaultLanguage;
            this.colDefaultSchema.ColumnName = columnDefaultSchema;
        }

        protected override object[] GetDbObjectRow(DbObject dbObject)
        {
            if (dbObject is SqlUser)
            {
                SqlUser user = (SqlUser) dbObject;
                // The order must match the AddRange order: login, schema, language, certificate,
                // key, after the base name and object values. Reordering either list puts values
                // under the wrong captions.
                return new object[] { user.Name, user, user.LoginName, user.DefaultSchema, user.DefaultLanguage, user.CertificateName, user.AsymmetricKey };
            }
            // Objects that are not SqlUser get no row values.
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only during an explicit dispose, and only if it
            // was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.colCertificateName = new System.Data.DataColumn();
            this.colAsmKeyName = new System.Data.DataColumn();
            this.colDefaultSchema = new System.Data.DataColumn();
            this.colDefaultLanguage = new System.Data.DataColumn();
            this.colLoginName = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // dtDbObjects
            // 
            this.dtDbObjects.Columns.AddRange(new System.Data.DataColumn[] {
            this.colLoginName,
            this.colDefaultSchema,
            this.colDefaultLanguage,
            this.colCertificateName,
            this.colAsmKeyName});
            // 
            // colLoginName
            // 
            this.colLoginName.DataType = typeof(string);
            this.colLoginName.DefaultValue = "";
            // 
            // colDefaultSchema
            // 
            this.colDefaultSchema.DataType = typeof(string);
            this.colDefaultSchema.DefaultValue = "";
            // 
            // colDefaultLanguage
            // 
            this.colDefaultLanguage.DataType = typeof(string);
            this.colDefaultLanguage.DefaultValue = "";
            // 
            // colCertificateName
            // 
            this.colCertificateName.DefaultValue = "";
            this.colCertificateName.DataType = typeof(string);
            // 
            // colAsmKeyName
            // 
            this.colAsmKeyName.DefaultValue = "";
            this.colAsmKeyName.DataType = typeof(string);
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).EndInit();
            this.ResumeLayout(false);
            this.colLoginName.Caption = "Login Name";
            this.colDefaultSchema.Caption = "Default Schema";
            this.colDefaultLanguage.Caption = "Default Language";
            this.colCertificateName.Caption = "Certificate Name";
            this.colAsmKeyName.Caption = "Asymmetric Key Name";

        }

        private void InitializeResources()
        {
            this.colLoginName.Caption = SqlSecurityManagerRes.SqlUserCollectionViewer_colLoginName_Caption;
            this.colDefaultSchema.Caption = SqlSecurityManagerRes.SqlUserCollectionViewer_colDefaultSchema_Caption;
            this.colDefaultLanguage.Caption = SqlSecurityManagerRes.SqlUserCollectionViewer_colDefaultLanguage_Caption;
            this.colCertificateName.Caption = SqlSecurityManagerRes.SqlUserCollectionViewer_colCertificateName_Caption;
            this.colAsmKeyName.Caption = SqlSecurityManagerRes.SqlUserCollectionViewer_colAsmKeyName_Caption;
        }
    }
}

/*
 * Shows schemas in the object grid with one extra Principal column, which is created in
 * InitializeComponent and then named and captioned.
 */
using System.ComponentModel;
using System.Data;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.SqlServer;

namespace App.Security.SchemaViewers
{
    internal class SchemaCollectionViewer : DbObjectCollectionViewer
    {
        // Fields
        private DataColumn colPrincipal;

        protected static string columnPrincipal = "Principal";

        // Methods
        public SchemaCollectionViewer()
        {
            this.InitializeComponent();
            this.colPrincipal.ColumnName = columnPrincipal;
            this.colPrincipal.Caption = MsSqlSR.Principal;
        }

        private void InitializeComponent()
        {
            this.colPrincipal = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // dtDbObjects
            // 
            this.dtDbObjects.Columns.Add(this.colPrincipal);
            // 
            // colPrincipal
            // 
            this.colPrincipal.DataType = typeof(string);
            this.colPrincipal.DefaultValue = "";
            ((System.ComponentModel.ISupportInitialize)(this.dtDbObjects)).EndInit();
            this.ResumeLayout(false);
        }

        protected override object[] GetDbObjectRow(DbObject dbObject)
        {
            if (dbObject is SqlSchema)
            {
                SqlSchema schema = (SqlSchema) dbObject;
                // The values follow the table's columns: the base name and object columns, then
                // the Principal column added in InitializeComponent.
                return new object[] { schema.Name, schema, schema.PrincipalName };
            }
            // Objects that are not SqlSchema get no row values.
            return null;
        }
    }
}

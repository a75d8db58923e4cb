/*
 * SQL Server variant of the SQL search tool window: it hands the SQL provider id to the base class
 * and, only inside SQL Server Management Studio, shows an embedded logo before base initialization
 * runs.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.SqlSearch.SqlServer
{
    /// <summary>
    /// SqlServerSqlSearchToolWindow
    /// </summary>
    class SqlServerSqlSearchToolWindow : SqlSearchToolWindow
    {
        public SqlServerSqlSearchToolWindow()
            : base(Constants.SqlProviderId)
        {
        }

        protected override void Initialize()
        {
            if (ServiceManager.Shell.IdeType == IdeType.SqlServerManagementStudio)
            {
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Devart.SytaTor.SqlSearch.Images.devart.png");
                // A null stream means the embedded resource was not found, so no logo is set.
                if (stream != null)
                {
                    logoBox.Image = Image.FromStream(stream);
                    logoBox.Size = new Size(logoBox.Image.Width, 40);
                    logoBox.Visible = true;
                }
            }

            base.Initialize();
        }
    }
}

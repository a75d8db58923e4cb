/*
 * Maps the with-grant-option checkbox onto the privilege's state: after the base class stores the
 * check state, a check sets GrantedWithGrantOption.
 */
using System.Windows.Forms;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlPrivilegeAdminView : PrivilegeAdminView
    {
        public SqlPrivilegeAdminView(PrivilegeBase privilege, PrivilegeCollection container, PrivilegeView dependentView)
            : base(privilege, container, dependentView)
        {
        }

        public override CheckState CheckState
        {
            get
            {
                return base.CheckState;
            }
            set
            {
                base.CheckState = value;
                // Any value other than Checked, including Indeterminate, falls back to plain
                // Granted rather than clearing the privilege.
                if (value == CheckState.Checked)
                    ((ISqlPrivilege)privilege).State = SqlPrivilegeState.GrantedWithGrantOption;
                else
                    ((ISqlPrivilege)privilege).State = SqlPrivilegeState.Granted;
            }
        }
    }
}

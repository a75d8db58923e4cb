/*
 * Checkbox view over one SQL privilege for a single column, bound to a target state (Granted or
 * Denied) fixed at construction. Reading derives the box from whether the privilege is in the
 * shared collection and from its current state. Writing adds the privilege to that collection if
 * needed and sets the target state.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.Security.SqlServer
{
    public class SqlPrivilegeView : PrivilegeView
    {
        private SqlPrivilegeState checkState;

        public SqlPrivilegeView(PrivilegeBase privilege, PrivilegeCollection container, SqlPrivilegeState checkState)
            : base(privilege, container)
        {
            this.checkState = checkState;
        }

        public override CheckState CheckState
        {
            get
            {
                if (container.IndexOf(Privilege.Name) < 0)
                    return CheckState.Unchecked;
                SqlGroupPrivilege gPrivilege = Privilege as SqlGroupPrivilege;
                if (gPrivilege != null)
                {
                    // Group privileges show Indeterminate in the Granted column unless
                    // BelongsToAllUsers is true, and in the Denied column unless
                    // DenyOptionHasValue is true.
                    if ((checkState == SqlPrivilegeState.Granted && !gPrivilege.BelongsToAllUsers)
                     || (checkState == SqlPrivilegeState.Denied && !gPrivilege.DenyOptionHasValue))
                        return CheckState.Indeterminate;
                } 

                SqlPrivilegeState state = ((ISqlPrivilege)Privilege).State;
                CheckState result = state == checkState ? CheckState.Checked : CheckState.Unchecked;
                // A grant with grant option still counts as granted: state GrantedWithGrantOption
                // read by a Granted column gives Checked.
                if (checkState == SqlPrivilegeState.Granted && state == SqlPrivilegeState.GrantedWithGrantOption)
                    result = CheckState.Checked;
                return result;
            }
            set
            {
                // Checking adds the privilege only when it is absent, then re-sorts the
                // collection. Other values go to the base setter.
                if (value == CheckState.Checked)
                {
                    if (this.CheckState == CheckState.Unchecked && container.IndexOf(Privilege.Name) < 0)
                        container.Add(Privilege);
                    container.Sort();
                }
                else
                    base.CheckState = value;
                ((ISqlPrivilege)Privilege).State = checkState;
                // Every write clears AdminOption, whatever value was set.
                base.Privilege.AdminOption = false;
            }
        }
    }
}

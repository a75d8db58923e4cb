/*
 * Security editor control for schemas. It registers only the General tab and creates a
 * MinimalSecurityEditor that shares this control's security manager.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security;
using Devart.Shell;
using Devart.Shell.Common;
using MinimalEditors;

namespace App.Security.SchemaEditors
{
    internal class SchemaSecurityEditorControl : DbSecurityEditorControl
    {
        // Methods
        public SchemaSecurityEditorControl(IIocContainer container, ISecurityManager securityManager)
            : base(container, securityManager)
        {
            base.RegisterTabPage("General", 1040, this.tpGeneral);
            commandHelper = new CommandTargetHelper();
        }

        protected override DbObjectEditor CreateObjectEditor()
        {
            MinimalSecurityEditor editor = new MinimalSecurityEditor(base.IocContainer);
            editor.SecurityManager = securityManager;
            // The editor keeps a back-reference to this control, so both sides work on the same
            // tabs.
            editor.EditorControl = this;
            return editor;
        }
    }
}

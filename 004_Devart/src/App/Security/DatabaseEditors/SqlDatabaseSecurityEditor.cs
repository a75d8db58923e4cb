/*
 * Configures the General page of a database security editor and lets callers select a child node
 * by a path given relative to the database object.
 */
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.SqlServer;
using Devart.Shell;
using HelpKeywords;

namespace App.Security.DatabaseEditors
{
    internal class SqlDatabaseSecurityEditor : DbSecurityEditor
    {
        public SqlDatabaseSecurityEditor(IIocContainer container)
            : base(container)
        {
            EditorPageInfo info = editorPages["General"];
            info.EditorPageType = typeof(SqlDatabaseSecurityGeneralPage);
            info.ImageId = 1400;
            info.HelpKeyword = HelpKeywordRegistry.SqlDatabaseSecurityPageName;
        }

        public void SelectNodeByPath(string path)
        {
            INode node = base.Hierarchy.ExpandPath(this.GetDbObject().GetPath() + "\u0001" + path, false, false, true);
            if (node == null)
                return;
            ((SqlDatabaseSecurityEditorControl)base.EditorControl).SelectCollectionNode(node);
        }
    }
}

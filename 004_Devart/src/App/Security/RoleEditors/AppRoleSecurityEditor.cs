/*
 * Configures the editor pages for an application role. It switches the General page to the
 * application-role page type, then adds Owned Schemas and Object Privileges pages. Reload
 * refreshes the Owned Schemas page after the base reload. AddAditionalObjects lets that page
 * append its modified schema objects to the change lists.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Security.SqlServer;
using Devart.SytaTor.DbObjects.SqlServer;
using HelpKeywords;
using ObjectPrivilegeEditors;

namespace App.Security.RoleEditors
{
    internal class AppRoleSecurityEditor : SqlDbPrincipalSecurityEditor
    {
        public AppRoleSecurityEditor(IIocContainer container)
            : base(container)
        {
            EditorPageInfo info = editorPages["General"];
            info.EditorPageType = typeof(SqlAppRoleEditorGeneralPage);
            info.ImageId = 1416;
            info.HelpKeyword = HelpKeywordRegistry.ApplicationRolesGeneralPageName;

            // The key "OwnedSchemas" must match the lookups in Reload and AddAditionalObjects, or
            // those calls will not find this page.
            info = new EditorPageInfo("OwnedSchemas", SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpOwnedSchemas_Text, null, 1040, typeof(SqlEditorOwnedSchemasPage));
            info.HelpKeyword = HelpKeywordRegistry.ApplicationRolesOwnedSchemasPageName;
            editorPages.Add("OwnedSchemas", info);

            info = new EditorPageInfo("ObjectPrivileges", SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpObject_Text, null, 1406, typeof(SqlObjectPrivilegeEditorPage));
            info.HelpKeyword = HelpKeywordRegistry.ApplicationRolesObjectPrivilegesPageName;
            editorPages.Add("ObjectPrivileges", info);
        }

        public override void Reload(IDbObject dbObject, bool setDefaults)
        {
            base.Reload(dbObject,setDefaults);
            // The Owned Schemas page is reloaded only after the base reload has finished.
            ReloadPage("OwnedSchemas");
        }

        protected override void AddAditionalObjects(List<IDbObject> changedObjects, List<IDbObject> originalObjects, IOptionGroup options)
        {
            // Add owned schemas
            var page = editorPages["OwnedSchemas"].EditorPage as SqlEditorOwnedSchemasPage;
            // The "as" cast gives null when the page has not been created or is of another type,
            // and then no schema changes are appended.
            if (page != null)
                page.AppendModifiedObjects(originalObjects, changedObjects);
        }
    }
}

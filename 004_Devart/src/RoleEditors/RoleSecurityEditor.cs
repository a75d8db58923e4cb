/*
 * Builds the role editor. It retargets the general page and adds role members, owned schemas and
 * object privileges pages. It reuses the shared principal logic for scripts and cache resets.
 * Ownership changes from the owned schemas page enter the comparison through AddAditionalObjects,
 * and the owned schemas page is refreshed after every reload.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common;
using Devart.SytaTor.Data;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.IDE;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.Security.SqlServer;
using HelpKeywords;
using ObjectPrivilegeEditors;

namespace RoleEditors
{
	internal class RoleSecurityEditor : SqlDbPrincipalSecurityEditor
	{
		#region  constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RoleSecurityEditor(IIocContainer container)
			: base(container)
		{
			// The general page entry already registered is retargeted to the role general page;
			// the new pages are stored under the keys used by lookups below.
			EditorPageInfo editorPage = editorPages["General"];
			editorPage.EditorPageType = typeof(SqlRoleEditorGeneralPage);
			editorPage.ImageId = 1403;
			editorPage.HelpKeyword = HelpKeywordRegistry.RolesGeneralPageName;

			editorPage = new EditorPageInfo("RoleMembers",
				SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpRoleMembers_Text,
				null,
				828, typeof(SqlRoleMembersPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.RoleMembersPageName;
			editorPages.Add("RoleMembers", editorPage);

			editorPage = new EditorPageInfo("OwnedSchemas", SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpOwnedSchemas_Text, null, 1040, typeof(SqlEditorOwnedSchemasPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.RolesOwnedSchemasPageName;
			editorPages.Add("OwnedSchemas", editorPage);

			editorPage = new EditorPageInfo("ObjectPrivileges", SqlSecurityManagerRes.SqlRoleSecurityEditorControl_tpObject_Text, null, 1406, typeof(SqlObjectPrivilegeEditorPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.RolesObjectPrivilegesPageName;
			editorPages.Add("ObjectPrivileges", editorPage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Reload(IDbObject dbObject, bool reDescribe)
		{
			// The base reload, with its cache resets, runs first; then the owned schemas page is
			// refreshed unless it is the active page.
			base.Reload(dbObject, reDescribe);
			ReloadPage("OwnedSchemas");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void AddAditionalObjects(List<IDbObject> changedObjects, List<IDbObject> originalObjects, IOptionGroup options)
		{
			// Only the owned schemas page adds objects to the comparison; if it was never created,
			// the role is compared alone.
			SqlEditorOwnedSchemasPage ownedSchemasPage = editorPages["OwnedSchemas"].EditorPage as SqlEditorOwnedSchemasPage;

			if (ownedSchemasPage != null)
				ownedSchemasPage.AppendModifiedObjects(originalObjects, changedObjects);
		}
		#endregion
	}
}

/*
 * Builds the user editor. It retargets the general page and adds role membership, owned schemas
 * and object privileges pages. Role membership and schema ownership changes are added to the
 * comparison lists through AddAditionalObjects, and both pages are refreshed after each reload.
 * ConfirmApplyChanges stops the creation of a password-authenticated user that has no credential
 * source at all.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common;
using Devart.SytaTor.Data;
using Devart.SytaTor.IDE;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.Security.SqlServer;
using HelpKeywords;
using ObjectPrivilegeEditors;

namespace UserEditors
{
	internal class UserSecurityEditor : SqlDbPrincipalSecurityEditor
	{
		#region constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UserSecurityEditor(IIocContainer container)
			: base(container)
		{
			// The base editor's general page entry is reused with the user page type; the pages
			// added below are looked up by these same keys.
			EditorPageInfo editorPage = editorPages["General"];
			editorPage.EditorPageType = typeof(SqlUserEditorGeneralPage);
			editorPage.ImageId = 1400;
			editorPage.HelpKeyword = HelpKeywordRegistry.UsersGeneralPageName;

			editorPage = new EditorPageInfo("Roles",
				SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpRole_Text,
				null,
				1403, typeof(SqlUserRoleMembershipPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.UsersRoleMembershipPageName;
			editorPages.Add("Roles", editorPage);

			editorPage = new EditorPageInfo("OwnedSchemas", SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpOwnedSchemas_Text, null, 1040, typeof(SqlEditorOwnedSchemasPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.UsersOwnedSchemasPageName;
			editorPages.Add("OwnedSchemas", editorPage);

			editorPage = new EditorPageInfo("ObjectPrivileges", SqlSecurityManagerRes.SqlUserSecurityEditorControl_tpObject_Text, null, 1406, typeof(SqlObjectPrivilegeEditorPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.UserObjectPrivilegesPageName;
			editorPages.Add("ObjectPrivileges", editorPage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void AddAditionalObjects(List<IDbObject> changedObjects, List<IDbObject> originalObjects, IOptionGroup options)
		{
			// Role membership changes are added first, then schema ownership changes, each only
			// when its page was created.
			SqlUserRoleMembershipPage rolesPage = editorPages["Roles"].EditorPage as SqlUserRoleMembershipPage;

			if (rolesPage != null)
				rolesPage.AppendModifiedObjects(originalObjects, changedObjects);

			SqlEditorOwnedSchemasPage ownedSchemasPage = editorPages["OwnedSchemas"].EditorPage as SqlEditorOwnedSchemasPage;

			if (ownedSchemasPage != null)
				ownedSchemasPage.AppendModifiedObjects(originalObjects, changedObjects);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Reload(IDbObject dbObject, bool reDescribe)
		{
			// Both extra pages are refreshed after the base reload; the active page is left
			// untouched.
			base.Reload(dbObject, reDescribe);
			ReloadPage("Roles");
			ReloadPage("OwnedSchemas");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ConfirmApplyChanges()
		{
			if(!base.ConfirmApplyChanges())
				return false;

			// The check applies only to a user not yet created; existing users pass straight
			// through.
			if (LocalObject.IsNotCreated)
			{
				SqlUser sqlUser = LocalObject as SqlUser;
				// Applies only to users authenticated by password on servers supporting default
				// language.
				if (sqlUser != null && sqlUser.AutentificationType == AutentificationType.SqlServer && sqlUser.ServerInformation.IsPropertySupported("SupportsDefaultLanguage"))
				{
					// All four sources must be empty to block: for example, a user with no
					// certificate, key or login but with a password passes, while one with all
					// four empty gets a warning and apply returns false.
					if (string.IsNullOrEmpty(sqlUser.CertificateName) && string.IsNullOrEmpty(sqlUser.AsymmetricKey) && string.IsNullOrEmpty(sqlUser.LoginName) && string.IsNullOrEmpty(sqlUser.Password))
					{
						ServiceManager.Messages.ShowWarning(EditorControl, DbErrorsRes.ErrorNoUserPassword);
						return false;
					}
				}
			}
			
			return true;
		}

		#endregion
	}
}

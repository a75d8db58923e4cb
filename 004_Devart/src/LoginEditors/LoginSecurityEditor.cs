/*
 * Builds the login editor: it retargets the general page and adds user mapping, server roles and
 * server permissions pages. Alter and DDL scripts are the base comparison script plus the user
 * mapping page's own script. Changes to server role membership enter the comparison through
 * AddAditionalObjects. Reload also resets server-wide and per-database security caches and
 * refreshes the role and mapping pages. Initialize forces one full reload when an object is first
 * assigned. ConfirmApplyChanges blocks creating a SQL-authenticated login that has no password.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Data;
using Devart.SytaTor.IDE;
using Devart.SytaTor.Common;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.Security.SqlServer;
using HelpKeywords;
using PrivilegeEditors;
using SqlLoginEditor;
using SqlLoginUserMappingPage = LoginEditors.SqlLoginEditorUserMappingPage;

namespace LoginEditors
{
	internal class LoginSecurityEditor : SqlDbPrincipalSecurityEditor
	{
		#region constructor
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LoginSecurityEditor(IIocContainer container)
			: base(container)
		{
			// The general page entry already in editorPages is reused with a login page type;
			// later lookups in this class depend on the keys added below.
			EditorPageInfo editorPage = editorPages["General"];
			editorPage.EditorPageType = typeof(SqlLoginGeneralPage);
			editorPage.ImageId = 1414;
			editorPage.HelpKeyword = HelpKeywordRegistry.LoginsGeneralPageName;

			editorPage = new EditorPageInfo("UserMapping",
				SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpUserMapping_Text,
				null,
				1400, typeof(SqlLoginUserMappingPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.LoginsUserMappingPageName;
			editorPages.Add("UserMapping", editorPage);

			editorPage = new EditorPageInfo("ServerRoles",
				SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpUserMapping_Text,
				null,
				828, typeof(SqlLoginRoleMembershipPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.LoginsServerRolesName;
			editorPages.Add("ServerRoles", editorPage);			

			editorPage = new EditorPageInfo("ServerPermissions", SqlSecurityManagerRes.SqlLoginSecurityEditorControl_tpServerPermissions_Text, null, 1401, typeof(ServerPermissionsEditorPage));
			editorPage.HelpKeyword = HelpKeywordRegistry.LoginsServerPermissionsPageName;
			editorPages.Add("ServerPermissions", editorPage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetCurrentAlterText(bool toUpdateDatabase)
		{
			StringBuilder result = new StringBuilder(base.GetCurrentAlterText(toUpdateDatabase));

			// User mapping changes are appended after the comparison script; if that page was
			// never created, the base script is returned alone.
			SqlLoginUserMappingPage userMappingsPage = editorPages["UserMapping"].EditorPage as SqlLoginUserMappingPage;
			if (userMappingsPage != null)
				userMappingsPage.AppendAlterScript(result, SynchronizationOptions);

			return result.ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetCurrentDdlText(bool toUpdateDatabase)
		{
			StringBuilder result = new StringBuilder(base.GetCurrentDdlText(toUpdateDatabase));

			// DDL text gets the same user mapping script appended as alter text.
			SqlLoginUserMappingPage userMappingsPage = editorPages["UserMapping"].EditorPage as SqlLoginUserMappingPage;
			if (userMappingsPage != null)
				userMappingsPage.AppendAlterScript(result, SynchronizationOptions);

			return result.ToString();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void TuneSynchronizationOptions(IOptionGroup options)
		{
			// Base options are kept, and server-level object comparison is added on top of them.
			base.TuneSynchronizationOptions(options);
			options.SetValue("CompareServerObjects", true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void AddAditionalObjects(List<IDbObject> changedObjects, List<IDbObject> originalObjects, IOptionGroup options)
		{
			// Server role membership changes are added to both lists, so the comparison scripts
			// them together with the login.
			SqlLoginRoleMembershipPage serverRolesPage = editorPages["ServerRoles"].EditorPage as SqlLoginRoleMembershipPage;

			if (serverRolesPage != null)
				serverRolesPage.AppendModifiedObjects(originalObjects, changedObjects);
		}
		#endregion

		#region internal methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Reload(IDbObject dbObject, bool reDescribe)
		{
			if (reDescribe)
			{
				SqlSecurity security = (SqlSecurity)dbObject.ConnectionSupport.GetProperty("SecurityObject");
				// For a login, the cached security of every database is reset, not only that of
				// the owner.
				if (dbObject is SqlLogin)
				{
					foreach (SqlDatabaseSecurity dbSecurity in security.DatabaseSecurity)
						dbSecurity.ResetProperties();
				}

				// Server-level security is reset only for a login that already exists.
				if (!((DbObject)dbObject).IsNotCreated)
					security.ServerSecurity.ResetProperties();
			}
			base.Reload(dbObject, reDescribe);
			// The server roles and user mapping pages are refreshed only for a single principal on
			// a server whose IsSqlAzure property is false.
			bool IsSqlAzure = (bool)dbObject.ServerInformation.GetProperty("IsSqlAzure");

			if (!(dbObject is DbPrincipalGroup) && !IsSqlAzure)
			{
				ReloadPage("ServerRoles");
				ReloadPage("UserMapping");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Initialize(IDbObject dbObject, IDbObjectDocument sourceDocument)
		{
			// Captured before base.Initialize assigns localObject, so the forced re-describe
			// reload happens only on the first initialization.
			bool reload = localObject == null;
			base.Initialize(dbObject, sourceDocument);
			if (localObject != null && reload)
				Reload(dbObject, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ConfirmApplyChanges()
		{
			if (!base.ConfirmApplyChanges())
				return false;
			if (LocalObject.IsNotCreated)
			{
				SqlLogin sqlLogin = LocalObject as SqlLogin;
				// Only a new SQL-authenticated login with a null or empty password is stopped,
				// after a warning; other login types and existing logins pass.
				if (sqlLogin != null && sqlLogin.LoginType == SqlLoginType.Sql && string.IsNullOrEmpty(sqlLogin.Password))
				{
					ServiceManager.Messages.ShowWarning(EditorControl, DbErrorsRes.ErrorNoUserPassword);
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}

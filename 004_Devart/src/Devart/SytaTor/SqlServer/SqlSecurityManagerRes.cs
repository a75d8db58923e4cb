/*
 * Gives the Security Manager window, its editor tabs and its collection viewers typed access to
 * localized texts: each property reads, from the SqlSecurityManagerRes resources of this assembly,
 * the string whose key equals the property's own name. All reads share one ResourceManager,
 * created when the class is first used. Nothing is cached, so every read resolves again against
 * the current UI culture with fallback toward the neutral resources. A missing key yields null
 * rather than an exception.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the Security Manager, read from the SqlSecurityManagerRes resources.
	/// </summary>
	internal static class SqlSecurityManagerRes
	{
		/// <summary>
		/// The base name must match the namespace-qualified name of the embedded resources;
		/// otherwise the first lookup throws MissingManifestResourceException.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlSecurityManagerRes", typeof(SqlSecurityManagerRes).Assembly);

		/// <summary>
		/// The general tab caption, shared by the security editors.
		/// </summary>
		internal static string DbSecurityEditorControl_tpGeneral_Text { get { return ResourceManager.GetString("DbSecurityEditorControl_tpGeneral_Text"); } }
		/// <summary>
		/// Texts used by the manager itself when it creates an object and when it asks about saving
		/// changes; keys are literals, so they must be kept equal to the property names by hand.
		/// </summary>
		internal static string DbSecurityManager_NewObject { get { return ResourceManager.GetString("DbSecurityManager_NewObject"); } }
		internal static string DbSecurityManager_SaveChanges { get { return ResourceManager.GetString("DbSecurityManager_SaveChanges"); } }
		/// <summary>
		/// Captions of the manager's apply, cancel, refresh, script-changes and script buttons.
		/// </summary>
		internal static string DbSecurityManager_btApply_Caption { get { return ResourceManager.GetString("DbSecurityManager_btApply_Caption"); } }
		internal static string DbSecurityManager_btCancel_Caption { get { return ResourceManager.GetString("DbSecurityManager_btCancel_Caption"); } }
		internal static string DbSecurityManager_btRefresh_Caption { get { return ResourceManager.GetString("DbSecurityManager_btRefresh_Caption"); } }
		internal static string DbSecurityManager_btScriptChanges_Caption { get { return ResourceManager.GetString("DbSecurityManager_btScriptChanges_Caption"); } }
		internal static string DbSecurityManager_btScript_Caption { get { return ResourceManager.GetString("DbSecurityManager_btScript_Caption"); } }
		/// <summary>
		/// Create and delete button texts and the connection label of the manager.
		/// </summary>
		internal static string DbSecurityManager_btnCreate_Text { get { return ResourceManager.GetString("DbSecurityManager_btnCreate_Text"); } }
		internal static string DbSecurityManager_btnDelete_Text { get { return ResourceManager.GetString("DbSecurityManager_btnDelete_Text"); } }
		internal static string DbSecurityManager_lbConnection_Text { get { return ResourceManager.GetString("DbSecurityManager_lbConnection_Text"); } }
		/// <summary>
		/// Tab captions of the application role editor.
		/// </summary>
		internal static string SqlAppRoleSecurityEditorControl_tpObject_Text { get { return ResourceManager.GetString("SqlAppRoleSecurityEditorControl_tpObject_Text"); } }
		internal static string SqlAppRoleSecurityEditorControl_tpOwnedSchemas_Text { get { return ResourceManager.GetString("SqlAppRoleSecurityEditorControl_tpOwnedSchemas_Text"); } }
		/// <summary>
		/// Column captions of the login list, from creation date through type, including the
		/// password and security identifier columns.
		/// </summary>
		internal static string SqlLoginCollectionViewer_colCreated_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colCreated_Caption"); } }
		internal static string SqlLoginCollectionViewer_colCredentialName_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colCredentialName_Caption"); } }
		internal static string SqlLoginCollectionViewer_colDefaultDatabaseName_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colDefaultDatabaseName_Caption"); } }
		internal static string SqlLoginCollectionViewer_colDefaultLanguageName_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colDefaultLanguageName_Caption"); } }
		internal static string SqlLoginCollectionViewer_colDisabled_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colDisabled_Caption"); } }
		internal static string SqlLoginCollectionViewer_colExpirationChecked_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colExpirationChecked_Caption"); } }
		internal static string SqlLoginCollectionViewer_colPassword_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colPassword_Caption"); } }
		internal static string SqlLoginCollectionViewer_colPolicyChecked_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colPolicyChecked_Caption"); } }
		internal static string SqlLoginCollectionViewer_colSid_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colSid_Caption"); } }
		internal static string SqlLoginCollectionViewer_colType_Caption { get { return ResourceManager.GetString("SqlLoginCollectionViewer_colType_Caption"); } }
		/// <summary>
		/// Tab captions of the login editor for server permissions, server role mapping and user
		/// mapping.
		/// </summary>
		internal static string SqlLoginSecurityEditorControl_tpServerPermissions_Text { get { return ResourceManager.GetString("SqlLoginSecurityEditorControl_tpServerPermissions_Text"); } }
		internal static string SqlLoginSecurityEditorControl_tpServerRolesMapping_Text { get { return ResourceManager.GetString("SqlLoginSecurityEditorControl_tpServerRolesMapping_Text"); } }
		internal static string SqlLoginSecurityEditorControl_tpUserMapping_Text { get { return ResourceManager.GetString("SqlLoginSecurityEditorControl_tpUserMapping_Text"); } }
		/// <summary>
		/// Extra column captions of the role list.
		/// </summary>
		internal static string SqlRoleCollectionViewer_colDefaultSchema_Caption { get { return ResourceManager.GetString("SqlRoleCollectionViewer_colDefaultSchema_Caption"); } }
		internal static string SqlRoleCollectionViewer_colIsSystem_Caption { get { return ResourceManager.GetString("SqlRoleCollectionViewer_colIsSystem_Caption"); } }
		/// <summary>
		/// Tab captions of the role editor for objects, owned schemas and role members.
		/// </summary>
		internal static string SqlRoleSecurityEditorControl_tpObject_Text { get { return ResourceManager.GetString("SqlRoleSecurityEditorControl_tpObject_Text"); } }
		internal static string SqlRoleSecurityEditorControl_tpOwnedSchemas_Text { get { return ResourceManager.GetString("SqlRoleSecurityEditorControl_tpOwnedSchemas_Text"); } }
		internal static string SqlRoleSecurityEditorControl_tpRoleMembers_Text { get { return ResourceManager.GetString("SqlRoleSecurityEditorControl_tpRoleMembers_Text"); } }
		/// <summary>
		/// Caption and hint of the manager's show-all-objects button, which are read as two
		/// separate keys.
		/// </summary>
		internal static string SqlSecurityManager_btShowAllObjects_Caption { get { return ResourceManager.GetString("SqlSecurityManager_btShowAllObjects_Caption"); } }
		internal static string SqlSecurityManager_btShowAllObjects_Hint { get { return ResourceManager.GetString("SqlSecurityManager_btShowAllObjects_Hint"); } }
		/// <summary>
		/// Column captions of the user list for key, certificate, default language, default schema
		/// and login name.
		/// </summary>
		internal static string SqlUserCollectionViewer_colAsmKeyName_Caption { get { return ResourceManager.GetString("SqlUserCollectionViewer_colAsmKeyName_Caption"); } }
		internal static string SqlUserCollectionViewer_colCertificateName_Caption { get { return ResourceManager.GetString("SqlUserCollectionViewer_colCertificateName_Caption"); } }
		internal static string SqlUserCollectionViewer_colDefaultLanguage_Caption { get { return ResourceManager.GetString("SqlUserCollectionViewer_colDefaultLanguage_Caption"); } }
		internal static string SqlUserCollectionViewer_colDefaultSchema_Caption { get { return ResourceManager.GetString("SqlUserCollectionViewer_colDefaultSchema_Caption"); } }
		internal static string SqlUserCollectionViewer_colLoginName_Caption { get { return ResourceManager.GetString("SqlUserCollectionViewer_colLoginName_Caption"); } }
		/// <summary>
		/// Tab captions of the user editor for objects, owned schemas and roles; each read again
		/// goes through the shared ResourceManager.
		/// </summary>
		internal static string SqlUserSecurityEditorControl_tpObject_Text { get { return ResourceManager.GetString("SqlUserSecurityEditorControl_tpObject_Text"); } }
		internal static string SqlUserSecurityEditorControl_tpOwnedSchemas_Text { get { return ResourceManager.GetString("SqlUserSecurityEditorControl_tpOwnedSchemas_Text"); } }
		internal static string SqlUserSecurityEditorControl_tpRole_Text { get { return ResourceManager.GetString("SqlUserSecurityEditorControl_tpRole_Text"); } }
	}
}

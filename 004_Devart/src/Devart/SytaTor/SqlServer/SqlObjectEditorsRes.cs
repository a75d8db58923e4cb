/*
 * Gives the security editor pages typed access to their localized texts: each property reads, from
 * the SqlObjectEditorsRes resources of this assembly, the string whose key equals the property's
 * own name. One shared ResourceManager serves all of them and is created when the class is first
 * used. Nothing is cached here, so every read calls GetString, which resolves against the current
 * UI culture and falls back toward the neutral resources. A key that is missing from all cultures
 * gives null rather than an exception.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the security editors' pages, read from the SqlObjectEditorsRes resources.
	/// </summary>
	internal static class SqlObjectEditorsRes
	{
		/// <summary>
		/// The base name must be the namespace-qualified name of the embedded resources; if none
		/// matches, the first GetString throws MissingManifestResourceException instead of
		/// returning null.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlObjectEditorsRes", typeof(SqlObjectEditorsRes).Assembly);

		/// <summary>
		/// The key is written out as a literal and not derived from the property, so renaming a
		/// property, or copying a line and changing only its name, leaves it reading the old key.
		/// These first entries serve the generic privilege grid: its grant-all menu item and its
		/// granted, name and grant-option columns.
		/// </summary>
		internal static string DbObjectPrivilegeEditorPage_miGrantAll_Caption { get { return ResourceManager.GetString("DbObjectPrivilegeEditorPage_miGrantAll_Caption"); } }
		internal static string DbPrivilegeEditorPage_colGranted_Caption { get { return ResourceManager.GetString("DbPrivilegeEditorPage_colGranted_Caption"); } }
		internal static string DbPrivilegeEditorPage_colName_Caption { get { return ResourceManager.GetString("DbPrivilegeEditorPage_colName_Caption"); } }
		internal static string DbPrivilegeEditorPage_colWithGrantOption_Caption { get { return ResourceManager.GetString("DbPrivilegeEditorPage_colWithGrantOption_Caption"); } }
		/// <summary>
		/// Labels of the generic user page: name, password and the password confirmation.
		/// </summary>
		internal static string DbUserEditorPage_lbConfirmPassword_Text { get { return ResourceManager.GetString("DbUserEditorPage_lbConfirmPassword_Text"); } }
		internal static string DbUserEditorPage_lbName_Text { get { return ResourceManager.GetString("DbUserEditorPage_lbName_Text"); } }
		internal static string DbUserEditorPage_lbPassword_Text { get { return ResourceManager.GetString("DbUserEditorPage_lbPassword_Text"); } }
		/// <summary>
		/// Only the default-schema label comes from here for the application role page.
		/// </summary>
		internal static string SqlAppRoleEditorGeneralPage_lbDefaultSchema_Text { get { return ResourceManager.GetString("SqlAppRoleEditorGeneralPage_lbDefaultSchema_Text"); } }
		/// <summary>
		/// Check boxes of the login general page, read the same way as labels: disabled, password
		/// expiration, password policy and must-change.
		/// </summary>
		internal static string SqlLoginEditorGeneralPage_chkDisabled_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_chkDisabled_Text"); } }
		internal static string SqlLoginEditorGeneralPage_chkEnforcePwdExpiration_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_chkEnforcePwdExpiration_Text"); } }
		internal static string SqlLoginEditorGeneralPage_chkEnforcePwdPolicy_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_chkEnforcePwdPolicy_Text"); } }
		internal static string SqlLoginEditorGeneralPage_chkMustChange_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_chkMustChange_Text"); } }
		/// <summary>
		/// Labels of the login general page for its key, certificate, credential, default database,
		/// default language, old password and type fields.
		/// </summary>
		internal static string SqlLoginEditorGeneralPage_lbAsmKeyName_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbAsmKeyName_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbCertName_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbCertName_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbCredential_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbCredential_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbDefaultDb_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbDefaultDb_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbDefaultLang_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbDefaultLang_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbOldPwd_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbOldPwd_Text"); } }
		internal static string SqlLoginEditorGeneralPage_lbType_Text { get { return ResourceManager.GetString("SqlLoginEditorGeneralPage_lbType_Text"); } }
		/// <summary>
		/// Labels of the page that maps a login to database users and their roles.
		/// </summary>
		internal static string SqlLoginEditorUserMappingPage_lbRoleMembership_Text { get { return ResourceManager.GetString("SqlLoginEditorUserMappingPage_lbRoleMembership_Text"); } }
		internal static string SqlLoginEditorUserMappingPage_lbUsers_Text { get { return ResourceManager.GetString("SqlLoginEditorUserMappingPage_lbUsers_Text"); } }
		/// <summary>
		/// The server permissions page takes its deny column name from here, apart from the object
		/// privilege page's own deny column below.
		/// </summary>
		internal static string SqlLoginServerPermissionsPage_colDeny_ColumnName { get { return ResourceManager.GetString("SqlLoginServerPermissionsPage_colDeny_ColumnName"); } }
		/// <summary>
		/// Grant and deny column names, the users label and the deny-all menu item of the object
		/// privilege page.
		/// </summary>
		internal static string SqlObjectPrivilegeEditorPage_colDeny_ColumnName { get { return ResourceManager.GetString("SqlObjectPrivilegeEditorPage_colDeny_ColumnName"); } }
		internal static string SqlObjectPrivilegeEditorPage_colGrant_ColumnName { get { return ResourceManager.GetString("SqlObjectPrivilegeEditorPage_colGrant_ColumnName"); } }
		internal static string SqlObjectPrivilegeEditorPage_lbUsers_Text { get { return ResourceManager.GetString("SqlObjectPrivilegeEditorPage_lbUsers_Text"); } }
		internal static string SqlObjectPrivilegeEditorPage_miDenyAll_Caption { get { return ResourceManager.GetString("SqlObjectPrivilegeEditorPage_miDenyAll_Caption"); } }
		/// <summary>
		/// Name and owner labels of the role general page.
		/// </summary>
		internal static string SqlRoleEditorGeneralPage_lbName_Text { get { return ResourceManager.GetString("SqlRoleEditorGeneralPage_lbName_Text"); } }
		internal static string SqlRoleEditorGeneralPage_lbRoleOwner_Text { get { return ResourceManager.GetString("SqlRoleEditorGeneralPage_lbRoleOwner_Text"); } }
		/// <summary>
		/// Database and owner labels of the schema general page.
		/// </summary>
		internal static string SqlSchemaEditorGeneralPage_lbDatabase_Text { get { return ResourceManager.GetString("SqlSchemaEditorGeneralPage_lbDatabase_Text"); } }
		internal static string SqlSchemaEditorGeneralPage_lbOwner_Text { get { return ResourceManager.GetString("SqlSchemaEditorGeneralPage_lbOwner_Text"); } }
		/// <summary>
		/// The old-password check box and the labels of the user general page, from asymmetric key
		/// through type; every read again goes through the shared ResourceManager.
		/// </summary>
		internal static string SqlUserEditorGeneralPage_chkOldPassword_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_chkOldPassword_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbAsymmetricKey_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbAsymmetricKey_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbCertificate_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbCertificate_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbDatabase_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbDatabase_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbDefaultLanguage_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbDefaultLanguage_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbDefaultSchema_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbDefaultSchema_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbLogin_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbLogin_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbOldPassword_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbOldPassword_Text"); } }
		internal static string SqlUserEditorGeneralPage_lbType_Text { get { return ResourceManager.GetString("SqlUserEditorGeneralPage_lbType_Text"); } }
	}
}

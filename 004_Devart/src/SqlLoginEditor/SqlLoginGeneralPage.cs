/*
 * Edits the general properties of a SQL Server login. LoadToControlsInternal first clears the
 * page. It then fills the database, language, credential, certificate and asymmetric-key lists
 * from the connection's security object, copies the login's values into the controls, and enables
 * only the controls that fit its login type and server. After loading, each control's change event
 * passes a small setter to SetPropertyByAction, which writes that one value back to the SqlLogin
 * in LocalObject. The clearing flag blocks these write-backs while the controls are being reset.
 */
namespace SqlLoginEditor;

using DevExpress.XtraEditors;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.SqlServer;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal class SqlLoginGeneralPage : DbUserEditorPageWithLayout
{
private LabelControl lbType;
private LabelControl lbOldPwd;
private LabelControl lbCredential;
private LabelControl lbDefaultDb;
private LabelControl lbDefaultLang;
private LabelControl lbCertName;
private LabelControl lbAsmKeyName;
private TextEdit edOldPwd;
private CheckEdit chkDisabled;
private CheckEdit chkEnforcePwdPolicy;
private CheckEdit chkEnforcePwdExpiration;
private CheckEdit chkMustChange;
private ComboBoxEdit edDefaultDb;
private ComboBoxEdit edCredential;
private ComboBoxEdit edCertName;
private ComboBoxEdit edAsmKeyName;
private LookUpEdit cbDefaultLang;
private LookUpEdit cbType;
/// <summary>
/// Set only for the duration of ClearControls; while true, SetPropertyByAction drops every
/// write-back, so resetting the controls never pushes blank values into the login.
/// </summary>
private bool clearing = false;

/// <summary>
/// LocalizeControls must run after InitializeComponent, because it overwrites the hard-coded
/// captions set there.
/// </summary>
public SqlLoginGeneralPage()
{
 this.InitializeComponent();
 this.LocalizeControls();
}

protected override void LoadToControlsInternal(DbObject dbObject)
{
 // Clearing happens before the type check, so a non-SqlLogin object still leaves the page emptied.
 this.ClearControls();
 SqlLogin login = dbObject as SqlLogin;
 if ( login == null ) return;
 base.LoadToControlsInternal(dbObject);
 // Resets the base password-change flag after the base load, so filling the page does not count as
 // a user edit.
 passwordWasChanged = false;
 SqlSecurity security = (SqlSecurity)dbObject.ConnectionSupport.GetProperty("SecurityObject");
 this.FillLists(security);
 this.edPrivilegeGroupName.Text = dbObject.Name;
 this.cbType.Capture = false;
 // The list is filtered by server, so DropDownRows is set to its count to show every available
 // type in the popup.
 IList<KeyValuePair<SqlLoginType, string>> loginTypes = this.GetLoginTypes(login.ServerInformation);
 this.cbType.Properties.DataSource = loginTypes;
 this.cbType.EditValue = login.LoginType;
 this.cbType.Properties.DropDownRows = loginTypes.Count;
 this.edCredential.Text = login.CredentialName;
 this.edDefaultDb.EditValue = login.DefaultDatabase;
 this.cbDefaultLang.EditValue = login.DefaultLanguage;
 // Certificate and asymmetric-key logins share the single SourceName property, so it is routed to
 // whichever editor matches the type.
 if ( login.LoginType == SqlLoginType.CertSql ) this.edCertName.Text = login.SourceName;
 else if ( login.LoginType == SqlLoginType.ExternalSql ) this.edAsmKeyName.Text = login.SourceName;
 // The disabled and password-policy flags are only loaded above this version number; below it the
 // checkboxes keep the false values from ClearControls.
 if ( login.ServerInformation.ServerVersionNumber > 9000000 )
 {
  this.chkDisabled.Checked = !login.IsEnabled;
  this.chkEnforcePwdPolicy.Checked = login.NeedCheckPolicy;
  this.chkEnforcePwdExpiration.Checked = login.NeedCheckExpiration;
 }

 // Runs last so that enablement reflects the fully loaded type, creation state and server.
 this.UpdateControlsState(login.LoginType, login.IsNotCreated, login.ServerInformation);
}

private void ClearControls()
{
 this.clearing = true;
 this.passwordWasChanged = false;
 this.chkEnforcePwdExpiration.Checked = this.chkMustChange.Checked = this.chkEnforcePwdPolicy.Checked = false;
 // chkDisabled is not reset here, so an older server keeps whatever state the previous login left
 // in it.
 this.edConfirmPassword.Text = this.edOldPwd.Text = this.edPassword.Text = this.edAsmKeyName.Text = this.edCertName.Text = this.edCredential.Text = this.edDefaultDb.Text = string.Empty;
 this.cbDefaultLang.EditValue = string.Empty;
 this.clearing = false;
}

private void FillLists(SqlSecurity security)
{
 this.edDefaultDb.Properties.Items.Clear();
 this.edDefaultDb.Properties.Items.AddRange(base.LocalObject.ConnectionSupport.GetDatabaseNames(false));
 SqlServerSecurity serverSecurity = security.ServerSecurity;
 this.cbDefaultLang.Properties.DataSource = null;
 this.cbDefaultLang.Properties.DataSource = serverSecurity.Languages;
 this.edCredential.Properties.Items.Clear();
 this.edCertName.Properties.Items.Clear();
 this.edAsmKeyName.Properties.Items.Clear();
 // Credential, certificate and key names are offered only when the server reports
 // SupportsServerPrivileges; otherwise those three lists stay empty.
 if ( security.ServerInformation.IsPropertySupported("SupportsServerPrivileges") )
 {
  // A leading empty item lets the user choose no credential.
  this.edCredential.Properties.Items.Add(string.Empty);
  foreach ( string credentialName in serverSecurity.CredentialNames ) this.edCredential.Properties.Items.Add(credentialName);
  foreach ( string certificateName in serverSecurity.CerificateNames ) this.edCertName.Properties.Items.Add(certificateName);
  foreach ( string asmKeyName in serverSecurity.AsmKeyNames ) this.edAsmKeyName.Properties.Items.Add(asmKeyName);
 }
}

protected override void OnResize(EventArgs e)
{
 base.OnResize(e);
 // Every field editor is stretched to the width of the name editor; the null check skips resizes
 // that happen before that base-class control exists.
 if ( base.Parent != null && this.edPrivilegeGroupName != null ) this.edAsmKeyName.Width = this.edCredential.Width = this.edCertName.Width = this.cbType.Width = this.cbDefaultLang.Width = this.edDefaultDb.Width = this.edOldPwd.Width = this.edPrivilegeGroupName.Width;
}

/// <summary>
/// Stores the typed password and clears IsPasswordHashed, because text from the editor is a plain
/// password and not a hash.
/// </summary>
protected override void SetPasswordToEntity(string password)
{
 ((SqlLogin)base.LocalObject).Password = password;
 ((SqlLogin)base.LocalObject).IsPasswordHashed = false;
}

/// <summary>
/// Walks every SqlLoginType value in declaration order and keeps the supported ones, paired with
/// their captions, as the lookup's Key/Value rows.
/// </summary>
private IList<KeyValuePair<SqlLoginType, string>> GetLoginTypes(IServerInformation serverInfo)
{
 List<KeyValuePair<SqlLoginType, string>> result = new List<KeyValuePair<SqlLoginType, string>>();
 foreach ( SqlLoginType loginType in Enum.GetValues(typeof(SqlLoginType)) )
 {
  if ( !this.IsLoginTypeSupported(serverInfo, loginType) ) continue;
  result.Add(new KeyValuePair<SqlLoginType, string>(loginType, this.GetLoginTypeCaption(loginType)));
 }

 return result;
}

/// <summary>
/// Below version 9000000, certificate and asymmetric-key types are rejected; on Azure, Windows is
/// rejected as well. For example, on Azure only Sql remains of the four captioned types.
/// </summary>
private bool IsLoginTypeSupported(IServerInformation serverInfo, SqlLoginType loginType)
{
 if ( serverInfo.ServerVersionNumber < 9000000 )
 {
  switch ( loginType )
  {
   case SqlLoginType.CertSql:
   case SqlLoginType.ExternalSql:
    return false;
   default:
    break;
  }
 }

 if ( (bool)serverInfo.GetProperty("IsSqlAzure") )
 {
  switch ( loginType )
  {
   case SqlLoginType.Windows:
   case SqlLoginType.CertSql:
   case SqlLoginType.ExternalSql:
    return false;
   default:
    break;
  }
 }

 return true;
}

private string GetLoginTypeCaption(SqlLoginType loginType)
{
 switch ( loginType )
 {
  case SqlLoginType.Sql:
   return MsSqlSR.SqlLoginType_SqlServerCaption;
  case SqlLoginType.Windows:
   return MsSqlSR.SqlLoginType_WindowsCaption;
  case SqlLoginType.CertSql:
   return MsSqlSR.SqlLoginType_CertificateCaption;
  case SqlLoginType.ExternalSql:
   return MsSqlSR.SqlLoginType_AsymmetricKeyCaption;
 }

 // Any enum value without a caption case reaches here, so a new SqlLoginType must get a case
 // before GetLoginTypes can list it.
 throw new ArgumentException();
}

private void UpdateControlsState(SqlLoginType loginType, bool isNotCreated, IServerInformation serverInfo)
{
 // Everything is switched off first and then selectively re-enabled below, so each login type
 // starts from the same baseline.
 this.edDefaultDb.Enabled = this.cbDefaultLang.Enabled = this.chkMustChange.Enabled = this.chkEnforcePwdExpiration.Enabled = this.chkEnforcePwdPolicy.Enabled = this.edOldPwd.Enabled = this.edConfirmPassword.Enabled = this.edPassword.Enabled = this.edAsmKeyName.Enabled = this.edCertName.Enabled = this.lbDefaultLang.Enabled = this.lbDefaultDb.Enabled = this.lbOldPwd.Enabled = this.lbConfirmPassword.Enabled = this.lbPassword.Enabled = this.lbAsmKeyName.Enabled = this.lbCertName.Enabled = false;
 // The credential editor's state depends only on the server, not on the login type.
 this.edCredential.Enabled = this.lbCredential.Enabled = serverInfo.IsPropertySupported("SupportsServerPrivileges");
 // Disabling is offered only for existing, non-Windows logins on servers at or above version
 // 9000000.
 this.chkDisabled.Enabled = serverInfo.ServerVersionNumber >= 9000000 && !isNotCreated && loginType != SqlLoginType.Windows;
 switch ( loginType )
 {
  case SqlLoginType.Sql:
   // The old password only makes sense for a login that already exists on the server.
   this.edOldPwd.Enabled = this.lbOldPwd.Enabled = !isNotCreated;
   this.lbPassword.Enabled = this.lbConfirmPassword.Enabled = this.lbOldPwd.Enabled = this.edPassword.Enabled = this.edConfirmPassword.Enabled = true;
   if ( !(bool)serverInfo.GetProperty("IsSqlAzure") )
   {
    this.lbDefaultDb.Enabled = this.lbDefaultLang.Enabled = this.edDefaultDb.Enabled = this.cbDefaultLang.Enabled = true;
   }

   // Example: an existing Sql login on a non-Azure server at version 9000000 or above gets the
   // password fields, default database and language, and all three policy checkboxes.
   if ( serverInfo.ServerVersionNumber >= 9000000 && !(bool)serverInfo.GetProperty("IsSqlAzure") )
   {
    this.chkEnforcePwdPolicy.Enabled = this.chkEnforcePwdExpiration.Enabled = this.chkMustChange.Enabled = true;
   }

   break;
  case SqlLoginType.Windows:
   if ( serverInfo.ServerVersionNumber >= 9000000 )
   {
    this.lbDefaultDb.Enabled = this.lbDefaultLang.Enabled = this.edDefaultDb.Enabled = this.cbDefaultLang.Enabled = true;
   }

   break;
  case SqlLoginType.CertSql:
   this.lbCertName.Enabled = this.edCertName.Enabled = true;
   break;
  case SqlLoginType.ExternalSql:
   this.lbAsmKeyName.Enabled = this.edAsmKeyName.Enabled = true;
   break;
 }
}

/// <summary>
/// Every field setter goes through here, so the clearing guard covers all of them; cbType bypasses
/// it and checks Loading instead.
/// </summary>
protected override void SetPropertyByAction(DbUserEditorPage.ActionDelegate action)
{
 if ( !this.clearing ) base.SetPropertyByAction(action);
}

private void edOldPwd_EditValueChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetOldPassword);
}

/// <summary>
/// Enablement is refreshed on every change, including during load; the login's type is written and
/// the page marked changed only after loading is done.
/// </summary>
private void cbType_EditValueChanged(object sender, EventArgs e)
{
 SqlLoginType loginType = (SqlLoginType)this.cbType.EditValue;
 this.UpdateControlsState(loginType, base.LocalObject.IsNotCreated, base.LocalObject.ServerInformation);
 if ( !base.Loading )
 {
  ((SqlLogin)base.LocalObject).LoginType = loginType;
  this.WasChanged = true;
 }
}

/// <summary>
/// Turning expiration off also clears must-change; that change fires chkMustChange_CheckedChanged,
/// which writes its own value.
/// </summary>
private void chkEnforcePwdExpiration_CheckedChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetNeedCheckExpiration);
 if ( !this.chkEnforcePwdExpiration.Checked )
 {
  this.chkMustChange.Checked = false;
 }
}

/// <summary>
/// Turning the policy off clears both dependent boxes, and each cleared box fires its own handler
/// to update the login.
/// </summary>
private void chkEnforcePwdPolicy_CheckedChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetNeedCheckPolicy);
 if ( !this.chkEnforcePwdPolicy.Checked )
 {
  this.chkMustChange.Checked = false;
  this.chkEnforcePwdExpiration.Checked = false;
 }
}

private void chkDisabled_CheckedChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetIsEnabled);
}

private void edAsmKeyName_TextChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetAsmKeySourceName);
}

private void edCertName_TextChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetCertSourceName);
}

private void cbDefaultLang_TextChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetDefaultLanguage);
}

private void edDefaultDb_TextChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetDefaultDatabase);
}

private void edCredential_TextChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetCredentialName);
}

/// <summary>
/// The reverse cascade: requiring a change forces policy and expiration on, so the three boxes
/// never show must-change without both.
/// </summary>
private void chkMustChange_CheckedChanged(object sender, EventArgs e)
{
 this.SetPropertyByAction(this.SetPasswordMustBeChanged);
 if ( this.chkMustChange.Checked )
 {
  this.chkEnforcePwdPolicy.Checked = this.chkEnforcePwdExpiration.Checked = true;
 }
}

/// <summary>
/// Creates and places the controls. The order of the AddPairToTableLayout calls sets the row order
/// on the page, and the BeginInit and EndInit pairs bracket the editor property setup.
/// </summary>
private void InitializeComponent()
{
 this.lbType = new LabelControl();
 this.lbOldPwd = new LabelControl();
 this.lbCredential = new LabelControl();
 this.lbDefaultDb = new LabelControl();
 this.lbDefaultLang = new LabelControl();
 this.lbCertName = new LabelControl();
 this.lbAsmKeyName = new LabelControl();
 this.chkDisabled = new CheckEdit();
 this.chkEnforcePwdPolicy = new CheckEdit();
 this.chkEnforcePwdExpiration = new CheckEdit();
 this.chkMustChange = new CheckEdit();
 this.edOldPwd = new TextEdit();
 this.cbType = new LookUpEdit();
 this.edDefaultDb = new ComboBoxEdit();
 this.cbDefaultLang = new LookUpEdit();
 this.edCertName = new ComboBoxEdit();
 this.edAsmKeyName = new ComboBoxEdit();
 this.edCredential = new ComboBoxEdit();
 this.cbType.Properties.BeginInit();
 this.edDefaultDb.Properties.BeginInit();
 this.cbDefaultLang.Properties.BeginInit();
 this.edCredential.Properties.BeginInit();
 this.edCertName.Properties.BeginInit();
 this.edAsmKeyName.Properties.BeginInit();
 this.SuspendLayout();
 this.lbName.TabIndex = 0;
 this.edPrivilegeGroupName.Location = new System.Drawing.Point(145, 8);
 this.edPrivilegeGroupName.TabIndex = 1;
 this.lbType.Location = new System.Drawing.Point(16, 44);
 this.lbType.Name = "lbType";
 this.lbType.Text = "Authentication t&ype:";
 this.lbType.TabIndex = 2;
 this.cbType.Location = new System.Drawing.Point(145, 42);
 this.cbType.Name = "cbType";
 this.cbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
 this.cbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.cbType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] { new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value") });
 this.cbType.Properties.DisplayMember = "Value";
 this.cbType.Properties.ValueMember = "Key";
 this.cbType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
 this.cbType.Properties.ShowHeader = false;
 this.cbType.Properties.ShowFooter = false;
 this.cbType.Size = new System.Drawing.Size(175, 21);
 this.cbType.Properties.PopupFormMinSize = new System.Drawing.Size(10, 10);
 this.cbType.EditValueChanged += new EventHandler(this.cbType_EditValueChanged);
 this.cbType.TabIndex = 3;
 this.lbPassword.Location = new System.Drawing.Point(16, 89);
 this.lbPassword.TabIndex = 4;
 this.edPassword.Location = new System.Drawing.Point(145, 85);
 this.edPassword.Size = new System.Drawing.Size(256, 20);
 this.edPassword.TabIndex = 5;
 this.lbConfirmPassword.Location = new System.Drawing.Point(16, 119);
 this.lbConfirmPassword.TabIndex = 6;
 this.edConfirmPassword.Location = new System.Drawing.Point(145, 117);
 this.edConfirmPassword.Size = new System.Drawing.Size(256, 20);
 this.edConfirmPassword.TabIndex = 7;
 this.lbOldPwd.Location = new System.Drawing.Point(16, 153);
 this.lbOldPwd.Name = "lbOldPwd";
 this.lbOldPwd.Text = "&Old Password:";
 this.lbOldPwd.TabIndex = 8;
 this.edOldPwd.Location = new System.Drawing.Point(145, 149);
 this.edOldPwd.Size = new System.Drawing.Size(256, 20);
 this.edOldPwd.Name = "edOldPwd";
 this.edOldPwd.Properties.PasswordChar = '*';
 this.edOldPwd.TabIndex = 9;
 this.edOldPwd.EditValueChanged += new EventHandler(this.edOldPwd_EditValueChanged);
 this.chkEnforcePwdPolicy.Location = new System.Drawing.Point(145, 181);
 this.chkEnforcePwdPolicy.Properties.AutoWidth = true;
 this.chkEnforcePwdPolicy.Name = "chkEnforcePwdPolicy";
 this.chkEnforcePwdPolicy.Text = "Enforce password po&licy";
 this.chkEnforcePwdPolicy.TabIndex = 10;
 this.chkEnforcePwdPolicy.CheckedChanged += new EventHandler(this.chkEnforcePwdPolicy_CheckedChanged);
 this.chkEnforcePwdExpiration.Location = new System.Drawing.Point(145, 203);
 this.chkEnforcePwdExpiration.Properties.AutoWidth = true;
 this.chkEnforcePwdExpiration.Name = "chkEnforcePwdExpiration";
 this.chkEnforcePwdExpiration.Text = "Enforce password e&xpiration";
 this.chkEnforcePwdExpiration.TabIndex = 11;
 this.chkEnforcePwdExpiration.CheckedChanged += new EventHandler(this.chkEnforcePwdExpiration_CheckedChanged);
 this.chkMustChange.Location = new System.Drawing.Point(145, 225);
 this.chkMustChange.Properties.AutoWidth = true;
 this.chkMustChange.Name = "chkMustChange";
 this.chkMustChange.Text = "&User must change password at next login";
 this.chkMustChange.TabIndex = 12;
 this.chkMustChange.CheckedChanged += new EventHandler(this.chkMustChange_CheckedChanged);
 this.lbCredential.Location = new System.Drawing.Point(16, 262);
 this.lbCredential.Name = "lbCredential";
 this.lbCredential.Text = "C&redential name:";
 this.lbCredential.TabIndex = 13;
 this.edCredential.Location = new System.Drawing.Point(145, 260);
 this.edCredential.Size = new System.Drawing.Size(256, 20);
 this.edCredential.Name = "edCredential";
 this.edCredential.TabIndex = 14;
 this.edCredential.TextChanged += new EventHandler(this.edCredential_TextChanged);
 this.edCredential.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
 this.edCredential.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
 this.edCredential.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.lbDefaultDb.Location = new System.Drawing.Point(16, 294);
 this.lbDefaultDb.Name = "lbDefaultDb";
 this.lbDefaultDb.Text = "Default databa&se:";
 this.lbDefaultDb.TabIndex = 15;
 this.edDefaultDb.Location = new System.Drawing.Point(145, 292);
 this.edDefaultDb.Size = new System.Drawing.Size(256, 20);
 this.edDefaultDb.Name = "edDefaultDb";
 this.edDefaultDb.TabIndex = 16;
 this.edDefaultDb.Properties.NullText = string.Empty;
 this.edDefaultDb.TextChanged += new EventHandler(this.edDefaultDb_TextChanged);
 this.edDefaultDb.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
 this.edDefaultDb.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
 this.edDefaultDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.lbDefaultLang.Location = new System.Drawing.Point(16, 326);
 this.lbDefaultLang.Name = "lbDefaultLang";
 this.lbDefaultLang.Text = "Default lan&guage:";
 this.lbDefaultLang.TabIndex = 17;
 this.cbDefaultLang.Location = new System.Drawing.Point(145, 324);
 this.cbDefaultLang.Size = new System.Drawing.Size(256, 20);
 this.cbDefaultLang.Name = "cbDefaultLang";
 this.cbDefaultLang.Properties.NullText = string.Empty;
 this.cbDefaultLang.TextChanged += new EventHandler(this.cbDefaultLang_TextChanged);
 this.cbDefaultLang.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
 this.cbDefaultLang.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
 this.cbDefaultLang.Properties.DisplayMember = "Value";
 this.cbDefaultLang.Properties.ValueMember = "Value";
 this.cbDefaultLang.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.cbDefaultLang.Properties.Columns.Clear();
 this.cbDefaultLang.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value"));
 this.cbDefaultLang.Properties.ShowFooter = false;
 this.cbDefaultLang.Properties.ShowHeader = false;
 this.cbDefaultLang.TabIndex = 18;
 this.lbCertName.Location = new System.Drawing.Point(16, 358);
 this.lbCertName.Name = "lbCertName";
 this.lbCertName.Text = "Cert&ificate name:";
 this.lbCertName.TabIndex = 19;
 this.edCertName.Location = new System.Drawing.Point(145, 356);
 this.edCertName.Size = new System.Drawing.Size(256, 20);
 this.edCertName.Name = "edCertName";
 this.edCertName.TabIndex = 20;
 this.edCertName.TextChanged += new EventHandler(this.edCertName_TextChanged);
 this.edCertName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
 this.edCertName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
 this.edCertName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.lbAsmKeyName.Location = new System.Drawing.Point(16, 390);
 this.lbAsmKeyName.Name = "lbAsmKeyName";
 this.lbAsmKeyName.Text = "Asymmetric &key name:";
 this.lbAsmKeyName.TabIndex = 21;
 this.edAsmKeyName.Location = new System.Drawing.Point(145, 388);
 this.edAsmKeyName.Size = new System.Drawing.Size(256, 20);
 this.edAsmKeyName.Name = "edAsmKeyName";
 this.edAsmKeyName.TabIndex = 22;
 this.edAsmKeyName.TextChanged += new EventHandler(this.edAsmKeyName_TextChanged);
 this.edAsmKeyName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
 this.edAsmKeyName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
 this.edAsmKeyName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
 this.chkDisabled.Location = new System.Drawing.Point(145, 420);
 this.chkDisabled.Name = "chkDisabled";
 this.chkDisabled.Properties.AutoWidth = true;
 this.chkDisabled.Text = "Disable";
 this.chkDisabled.TabIndex = 23;
 this.chkDisabled.CheckedChanged += new EventHandler(this.chkDisabled_CheckedChanged);
 this.AddPairToTableLayout(this.lbType, this.cbType, 1);
 this.AddPairToTableLayout(this.lbOldPwd, this.edOldPwd);
 this.AddPairToTableLayout(null, this.chkEnforcePwdPolicy);
 this.AddPairToTableLayout(null, this.chkEnforcePwdExpiration);
 this.AddPairToTableLayout(null, this.chkMustChange);
 this.AddPairToTableLayout(this.lbCredential, this.edCredential);
 this.AddPairToTableLayout(this.lbDefaultDb, this.edDefaultDb);
 this.AddPairToTableLayout(this.lbDefaultLang, this.cbDefaultLang);
 this.AddPairToTableLayout(this.lbCertName, this.edCertName);
 this.AddPairToTableLayout(this.lbAsmKeyName, this.edAsmKeyName);
 this.AddPairToTableLayout(null, this.chkDisabled);
 this.Name = "SqlLoginEditorGeneralPage";
 this.ResumeLayout(false);
 this.cbType.Properties.EndInit();
 this.edDefaultDb.Properties.EndInit();
 this.cbDefaultLang.Properties.EndInit();
 this.edCredential.Properties.EndInit();
 this.edCertName.Properties.EndInit();
 this.edAsmKeyName.Properties.EndInit();
}

/// <summary>
/// Replaces the hard-coded captions from InitializeComponent with resource strings.
/// </summary>
private void LocalizeControls()
{
 this.lbType.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbType_Text;
 this.lbOldPwd.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbOldPwd_Text;
 this.chkEnforcePwdPolicy.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_chkEnforcePwdPolicy_Text;
 this.chkEnforcePwdExpiration.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_chkEnforcePwdExpiration_Text;
 this.chkMustChange.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_chkMustChange_Text;
 this.lbCredential.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbCredential_Text;
 this.lbDefaultDb.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbDefaultDb_Text;
 this.lbDefaultLang.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbDefaultLang_Text;
 this.lbCertName.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbCertName_Text;
 this.lbAsmKeyName.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_lbAsmKeyName_Text;
 this.chkDisabled.Text = SqlObjectEditorsRes.SqlLoginEditorGeneralPage_chkDisabled_Text;
}

private void SetOldPassword()
{
 ((SqlLogin)base.LocalObject).OldPassword = this.edOldPwd.Text;
}

private void SetNeedCheckExpiration()
{
 ((SqlLogin)base.LocalObject).NeedCheckExpiration = this.chkEnforcePwdExpiration.Checked;
}

private void SetNeedCheckPolicy()
{
 ((SqlLogin)base.LocalObject).NeedCheckPolicy = this.chkEnforcePwdPolicy.Checked;
}

/// <summary>
/// The checkbox means disabled, so its value is inverted before it is stored as IsEnabled.
/// </summary>
private void SetIsEnabled()
{
 ((SqlLogin)base.LocalObject).IsEnabled = !this.chkDisabled.Checked;
}

private void SetAsmKeySourceName()
{
 ((SqlLogin)base.LocalObject).SourceName = this.edAsmKeyName.Text;
}

private void SetCertSourceName()
{
 ((SqlLogin)base.LocalObject).SourceName = this.edCertName.Text;
}

/// <summary>
/// Reads EditValue rather than Text, since the lookup's ValueMember is the language name column.
/// </summary>
private void SetDefaultLanguage()
{
 ((SqlLogin)base.LocalObject).DefaultLanguage = (string)this.cbDefaultLang.EditValue;
}

private void SetDefaultDatabase()
{
 ((SqlLogin)base.LocalObject).DefaultDatabase = this.edDefaultDb.Text;
}

private void SetCredentialName()
{
 ((SqlLogin)base.LocalObject).CredentialName = this.edCredential.Text;
}

private void SetPasswordMustBeChanged()
{
 ((SqlLogin)base.LocalObject).PasswordMustBeChanged = this.chkMustChange.Checked;
}
}

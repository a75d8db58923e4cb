/*
 * Edits the general settings of a SQL Server database user on a DevExpress editor page.
 * LoadToControlsInternal reads the user, fetches the SqlSecurity object from the connection
 * support, fills the user-type and lookup lists and copies the user's values into the controls.
 * EnableControls decides which editors are active for the current user type. Text changes in the
 * combos write back to the user object through SetPropertyByAction, and a type change also resets
 * the credential fields and authentication type. Choosing a database loads its certificate,
 * asymmetric key and schema names, using the security object kept in a field from the last load.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

using Devart.Shell;
using Devart.SytaTor.Utils;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.UI;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.SqlServer;
using P = Devart.SytaTor.SqlServer.MsSqlSR;


namespace Devart.SytaTor.Security.SqlServer
{
	/// <summary>
	/// Extends the base page's name and password controls with user type, login, certificate, key,
	/// language and schema editors, all added as label/editor rows of the base table layout.
	/// </summary>
	public class SqlUserEditorGeneralPage : DbUserEditorPageWithLayout
	{
		/// <summary>
		/// Set on each load and used later by cbDatabase_EditValueChanged to query per-database
		/// security; it stays null until a SqlUser has been loaded.
		/// </summary>
		private SqlSecurity security;
		private LookUpEdit cbType;
		private LabelControl lbType;
		private CheckEdit chkOldPassword;
		private LabelControl lbOldPassword;
		private TextEdit edOldPassword;
		private LabelControl lbLogin;
		private ComboBoxEdit cbLogin;
		private LabelControl lbCertificate;
		private ComboBoxEdit cbCertificate;
		private LabelControl lbAsymmetricKey;
		private ComboBoxEdit cbAsymmetricKey;
		private LookUpEdit cbDefaultLanguage;
		private LabelControl lbDefaultLanguage;
		private LabelControl lbDefaultSchema;
		private ComboBoxEdit cbDefaultSchema;
		private LabelControl lbDatabase;
		private ComboBoxEdit cbDatabase;
		/// <summary>
		/// Only disposed in Dispose when not null; InitializeComponent never assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// ApplyResources must run after InitializeComponent, because it overwrites the label texts
		/// on controls that only exist once InitializeComponent has run.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SqlUserEditorGeneralPage()
		{
			InitializeComponent();
			this.ApplyResources();
		}
		/// <summary>
		/// Returns after the base load when the object is not a SqlUser, leaving every control on
		/// this page as it was.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void LoadToControlsInternal(DbObject localObject)
		{
			base.LoadToControlsInternal(localObject);
			SqlUser user = localObject as SqlUser;
			if (user == null)
				return;
			security = (SqlSecurity)localObject.ConnectionSupport.GetProperty("SecurityObject");

			cbType.Capture = false;
			this.cbType.Properties.DataSource = this.GetUserTypes(user.ServerInformation);

			// The type is derived before EnableControls so that only the editors matching the
			// user's kind of credential become active.
			SqlUserType userType = this.GetUserType(user);
			this.cbType.EditValue = userType;
			this.EnableControls(userType, user);
			// Runs after EnableControls, so the database row stays disabled for every user type.
			this.cbDatabase.Enabled = this.lbDatabase.Enabled = false;
			edPrivilegeGroupName.Text = user.Name;
			this.SetupDefaultSchemes(user, security);
			this.cbLogin.Text = user.LoginName;
			this.cbAsymmetricKey.Text = user.AsymmetricKey;
			this.cbCertificate.Text = user.CertificateName;
			// An empty or null language shows the database-language caption rather than a blank
			// field.
			if (string.IsNullOrEmpty(user.DefaultLanguage))
				cbDefaultLanguage.EditValue = MsSqlSR.DatabaseLanguage;
			else
				this.cbDefaultLanguage.EditValue = user.DefaultLanguage;
			this.cbDefaultSchema.Text = user.DefaultSchema;
			this.cbDatabase.Text = user.Owner;
		}
		/// <summary>
		/// Refills the login and database lists on each load. The language list gets a data source
		/// only when the language combo is visible and the user's database is contained; otherwise
		/// it stays null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetupDefaultSchemes(SqlUser user, SqlSecurity sec)
		{
			SqlServerSecurity securityObject = sec.ServerSecurity;
			this.cbLogin.Properties.Items.Clear();
			foreach (string item in securityObject.LoginNames)
				this.cbLogin.Properties.Items.Add(item);
			this.cbDatabase.Properties.Items.Clear();
			string[] databaseNames = sec.ConnectionSupport.GetDatabaseNames(false);
			this.cbDatabase.Properties.Items.AddRange(databaseNames);
			this.cbDefaultLanguage.Properties.DataSource = null;
			if (this.cbDefaultLanguage.Visible && ((SqlDatabase)user.Database).Containment)
			{
				System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>> values = securityObject.Languages;
				List<KeyValuePair<string, string>> ds = new List<KeyValuePair<string, string>>();
				// The null-keyed first entry stands for the database default;
				// cbDefaultLanguage_TextChanged maps index 0 back to a null DefaultLanguage.
				ds.Add(new KeyValuePair<string, string>(null, MsSqlSR.DatabaseLanguage));
				ds.AddRange(values);
				ds.TrimExcess();
				this.cbDefaultLanguage.Properties.DataSource = ds;
			}
		}
		/// <summary>
		/// The lists are cleared before the lookup, so a failed or null lookup leaves them empty
		/// instead of holding another database's names.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FillComboBoxes(SqlUser user, SqlSecurity sec, string dbName)
		{
			cbCertificate.Properties.Items.Clear();
			this.cbAsymmetricKey.Properties.Items.Clear();
			this.cbDefaultSchema.Properties.Items.Clear();
			SqlDatabaseSecurity databaseSecurity = null;
			try
			{
				// The wait indicator is stopped in finally, so it ends whether GetDbSecurity
				// returns or throws; an exception is shown to the user and databaseSecurity keeps
				// its null.
				Devart.Shell.ServiceManager.Wait.Start();
				databaseSecurity = sec.GetDbSecurity(dbName);
			}
			catch (Exception e)
			{
				Devart.Shell.ServiceManager.Messages.ShowError(this, e);
			}
			finally
			{
				Devart.Shell.ServiceManager.Wait.Stop();
			}
			if (databaseSecurity == null)
				return;

			foreach (string name in databaseSecurity.CerificateNames)
				cbCertificate.Properties.Items.Add(name);
			foreach (string name in databaseSecurity.AsmKeyNames)
				this.cbAsymmetricKey.Properties.Items.Add(name);
			// Schema names are only offered when the server version number is at least 9000000;
			// below that the schema list stays empty.
			if (user.ServerInformation.ServerVersionNumber >= 9000000)

				foreach (string name in databaseSecurity.SchemaNames)
					this.cbDefaultSchema.Properties.Items.Add(name);
		}
		/// <summary>
		/// The guard skips resizing until the page has a parent and the inherited name editor
		/// exists; after that every editor in the column takes the name editor's width.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (this.Parent != null && this.edPrivilegeGroupName != null)
			{
				int x = this.edPrivilegeGroupName.Width;
				cbCertificate.Width = edOldPassword.Width = cbLogin.Width = cbCertificate.Width = cbAsymmetricKey.Width = x;
				cbDefaultLanguage.Width = cbDefaultSchema.Width = cbDatabase.Width = cbType.Width = x;
			}
		}
		/// <summary>
		/// Filters the enum in declaration order. For version 10000000 without Azure, WithPassword
		/// and WindowsUser are skipped, and certificate and key types stay only when the server
		/// reports support. Below 9000000 only WithLogin survives. The version test short-circuits,
		/// so GetProperty("IsSqlAzure") is only called at 11000000 or above.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private List<KeyValuePair<SqlUserType, string>> GetUserTypes(Devart.SytaTor.IServerInformation srv)
		{
			List<KeyValuePair<SqlUserType, string>> ret = new List<KeyValuePair<SqlUserType, string>>();
			foreach (object o in Enum.GetValues(typeof(SqlUserType)))
			{
				SqlUserType u = (SqlUserType)o;
				if (u == SqlUserType.WithPassword || u == SqlUserType.WindowsUser)
					if (srv.ServerVersionNumber < 11000000 || ((bool)srv.GetProperty("IsSqlAzure", new object[0])) == true)
						continue;
				if (u != SqlUserType.WithLogin)
					if (srv.ServerVersionNumber < 9000000)
						continue;
				if (u == SqlUserType.FromAsymmetricKey)
					if (!srv.IsPropertySupported("AsymmetricKey"))
						continue;
				if (u == SqlUserType.FromCertificate)
					if (!srv.IsPropertySupported("Certificate"))
						continue;

				ret.Add(new KeyValuePair<SqlUserType, string>(u, this.GetUserTypeText(u)));
			}
			return ret;
		}
		/// <summary>
		/// Precedence is login, then certificate, then asymmetric key, then authentication type. A
		/// user with both a login and a certificate name counts as WithLogin, and an unlisted
		/// authentication value throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private SqlUserType GetUserType(SqlUser user)
		{
			SqlUserType res;
			if (!string.IsNullOrEmpty(user.LoginName))
				res = SqlUserType.WithLogin;
			else if (!string.IsNullOrEmpty(user.CertificateName))
				res = SqlUserType.FromCertificate;
			else if (!string.IsNullOrEmpty(user.AsymmetricKey))
				res = SqlUserType.FromAsymmetricKey;
			else switch (user.AutentificationType)
				{
					case SytaTor.Security.Sql.AutentificationType.None:
					case SytaTor.Security.Sql.AutentificationType.Azure:
						res = SqlUserType.WithoutLogin;
						break;
					case SytaTor.Security.Sql.AutentificationType.SqlServer:
						res = SqlUserType.WithPassword;
						break;
					case SytaTor.Security.Sql.AutentificationType.Windows:
						res = SqlUserType.WindowsUser;
						break;
					default:
						throw new InvalidOperationException("Unknown the type of authentication.");
				}
			return res;
		}
		/// <summary>
		/// Maps each type to its resource caption for the lookup; any value not listed throws
		/// ArgumentException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string GetUserTypeText(SqlUserType type)
		{
			switch (type)
			{
				case SqlUserType.FromAsymmetricKey:
					return MsSqlSR.SqlUserType_FromAsymmetricKeyCaption;
				case SqlUserType.FromCertificate:
					return MsSqlSR.SqlUserType_FromCertificateCaption;
				case SqlUserType.WindowsUser:
					return MsSqlSR.SqlUserType_WindowsUserCaption;
				case SqlUserType.WithLogin:
					return MsSqlSR.SqlUserType_WithLoginCaption;
				case SqlUserType.WithoutLogin:
					return MsSqlSR.SqlUserType_WithoutLoginCaption;
				case SqlUserType.WithPassword:
					return MsSqlSR.SqlUserType_WithPasswordCaption;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Starts by disabling every editor, so a system user ends with all of them off, including
		/// the type selector.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void EnableControls(SqlUserType userType, SqlUser user)
		{
			this.edOldPassword.Enabled = this.lbOldPassword.Enabled = false;
			this.chkOldPassword.Enabled = this.edPassword.Enabled = this.edConfirmPassword.Enabled = this.lbConfirmPassword.Enabled = this.edPassword.Enabled = this.lbPassword.Enabled = this.cbDefaultSchema.Enabled = this.lbDefaultSchema.Enabled = this.cbDefaultLanguage.Enabled = this.lbDefaultLanguage.Enabled = this.cbLogin.Enabled = this.lbLogin.Enabled = this.cbCertificate.Enabled = this.lbCertificate.Enabled = this.cbAsymmetricKey.Enabled = this.lbAsymmetricKey.Enabled = this.cbType.Enabled = this.lbType.Enabled = false;

			if (user.IsSystem)
				return;
			this.lbType.Enabled = this.cbType.Enabled = true;

			switch (userType)
			{
				case SqlUserType.WindowsUser:
					this.cbDefaultSchema.Enabled = this.lbDefaultSchema.Enabled = true;
					this.lbLogin.Enabled = this.cbLogin.Enabled = true;
					break;
				case SqlUserType.WithLogin:

					this.cbDefaultSchema.Enabled = this.lbDefaultSchema.Enabled = true;
					this.lbLogin.Enabled = this.cbLogin.Enabled = true;
					break;
				case SqlUserType.WithoutLogin:
					this.cbDefaultSchema.Enabled = this.lbDefaultSchema.Enabled = true;
					break;
				case SqlUserType.FromCertificate:
					this.lbCertificate.Enabled = this.cbCertificate.Enabled = true;
					break;
				case SqlUserType.FromAsymmetricKey:
					this.lbAsymmetricKey.Enabled = this.cbAsymmetricKey.Enabled = true;
					break;
				case SqlUserType.WithPassword:
					this.lbDefaultSchema.Enabled = this.cbDefaultSchema.Enabled =  this.lbConfirmPassword.Enabled = this.edConfirmPassword.Enabled = this.lbPassword.Enabled = this.edPassword.Enabled = true;
					// Old-password entry is only offered for users that already exist; changing
					// Enabled raises EnabledChanged, which re-evaluates the old-password editors.
					this.chkOldPassword.Enabled = !user.IsNotCreated;
					break;
			}
			// Overrides whatever the switch set: the default schema row follows only the server's
			// "SupportsSystemView" support, whatever the user type.
			this.cbDefaultSchema.Enabled = this.lbDefaultSchema.Enabled = base.LocalObject.ServerInformation.IsPropertySupported("SupportsSystemView");
			SqlDatabase db = (SqlDatabase)base.LocalObject.Database;
			// Language is editable only for password users in a contained database.
			this.lbDefaultLanguage.Enabled = this.cbDefaultLanguage.Enabled = db.Containment && userType == SqlUserType.WithPassword;
		}


		/// <summary>
		/// Reuses the checked handler so that disabling the checkbox also disables the old-password
		/// editors, even while it stays checked.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void chkOldPassword_EnabledChanged(object sender, EventArgs e)
		{
			this.chkOldPassword_CheckedChanged(sender, e);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void chkOldPassword_CheckedChanged(object sender, EventArgs e)
		{
			// Both conditions are needed; for example, checked but disabled gives false.
			this.lbOldPassword.Enabled = this.edOldPassword.Enabled = this.chkOldPassword.Checked && this.chkOldPassword.Enabled;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbLogin_TextChanged(object sender, EventArgs e)
		{
			SetPropertyByAction(
				delegate { ((SqlUser)base.LocalObject).LoginName = this.cbLogin.Text; });
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbAsymmetricKey_TextChanged(object sender, EventArgs e)
		{
			SetPropertyByAction(
				delegate { ((SqlUser)base.LocalObject).AsymmetricKey = this.cbAsymmetricKey.Text; });
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbCertificate_TextChanged(object sender, EventArgs e)
		{
			SetPropertyByAction(
				delegate { ((SqlUser)base.LocalObject).CertificateName = this.cbCertificate.Text; });
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbDefaultSchema_TextChanged(object sender, EventArgs e)
		{
			SetPropertyByAction(
				delegate { ((SqlUser)base.LocalObject).DefaultSchema = this.cbDefaultSchema.Text; });
		}
		/// <summary>
		/// An ItemIndex below 1 is the database-default entry or no selection, and both store null;
		/// otherwise the selected key is stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbDefaultLanguage_TextChanged(object sender, EventArgs e)
		{
			if (this.cbDefaultLanguage.ItemIndex < 1)
				SetPropertyByAction(
					delegate { ((SqlUser)base.LocalObject).DefaultLanguage = null; });
			else
				SetPropertyByAction(
					delegate { ((SqlUser)base.LocalObject).DefaultLanguage = this.cbDefaultLanguage.EditValue as string; });
		}
		/// <summary>
		/// Returns early while base.Loading is true, leaving the user object untouched.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbType_EditValueChanged(object sender, EventArgs e)
		{
			if (base.Loading)
				return;
			SqlUserType type = (SqlUserType)this.cbType.EditValue;
			SqlUser user = (SqlUser)base.LocalObject;
			this.EnableControls(type, (SqlUser)base.LocalObject);
			// Each clear that changes a text raises that combo's TextChanged handler, which
			// empties the matching property on the user.
			this.cbLogin.Text = this.cbAsymmetricKey.Text = this.cbCertificate.Text = string.Empty;
			if (type != SqlUserType.WithPassword)
				cbDefaultLanguage.EditValue = MsSqlSR.DatabaseLanguage;

			// Reset first so only WindowsUser ends with the flag set; WithLogin, certificate and
			// key types leave AutentificationType as it was.
			user.IsWindowsUser = false;
			if (type == SqlUserType.WithPassword)
				user.AutentificationType = SytaTor.Security.Sql.AutentificationType.SqlServer;
			else if (type == SqlUserType.WindowsUser)
			{
				user.AutentificationType = SytaTor.Security.Sql.AutentificationType.Windows;
				user.IsWindowsUser = true;
			}
			else if (type == SqlUserType.WithoutLogin)
			{
				user.AutentificationType = SytaTor.Security.Sql.AutentificationType.None;
			}

			// Marks the page as modified and returns focus to the type combo that raised the
			// event.
			this.WasChanged = true;
			((Control)sender).Focus();
		}
		/// <summary>
		/// Attached to cbType: it sizes the drop-down to the data source's item count so every type
		/// shows without scrolling.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbLogin_QueryPopUp(object sender, CancelEventArgs e)
		{
			LookUpEdit edt = sender as LookUpEdit;
			edt.Properties.DropDownRows = (edt.Properties.DataSource as System.Collections.IList).Count;
		}
		/// <summary>
		/// This handler is where the shown code fills the certificate, key and schema lists, using
		/// the security object stored by the last load.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void cbDatabase_EditValueChanged(object sender, EventArgs e)
		{
			this.FillComboBoxes((SqlUser)base.LocalObject, security, (string)this.cbDatabase.EditValue);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates this page's controls inside BeginInit/EndInit and a suspended layout, and
		/// positions the inherited name and password controls. The lookups bind Key as the value
		/// and Value as the display text, matching the KeyValuePair lists built elsewhere. The
		/// login, certificate, key and language editors disallow typed text, so their values come
		/// from the lists.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.cbType = new LookUpEdit();
			this.lbType = new LabelControl();
			this.chkOldPassword = new CheckEdit();
			this.lbOldPassword = new LabelControl();
			this.edOldPassword = new TextEdit();
			this.lbLogin = new LabelControl();
			this.cbLogin = new ComboBoxEdit();
			this.lbCertificate = new LabelControl();
			this.cbCertificate = new ComboBoxEdit();
			this.lbAsymmetricKey = new LabelControl();
			this.cbAsymmetricKey = new ComboBoxEdit();
			this.cbDefaultLanguage = new LookUpEdit();
			this.lbDefaultLanguage = new LabelControl();
			this.lbDefaultSchema = new LabelControl();
			this.cbDefaultSchema = new ComboBoxEdit();
			this.lbDatabase = new LabelControl();
			this.cbDatabase = new ComboBoxEdit();
			((ISupportInitialize)this.cbType.Properties).BeginInit();
			((ISupportInitialize)this.edOldPassword.Properties).BeginInit();
			((ISupportInitialize)this.cbLogin.Properties).BeginInit();
			((ISupportInitialize)this.cbCertificate.Properties).BeginInit();
			((ISupportInitialize)this.cbAsymmetricKey.Properties).BeginInit();
			((ISupportInitialize)this.cbDefaultSchema.Properties).BeginInit();
			((ISupportInitialize)this.cbDatabase.Properties).BeginInit();
			this.SuspendLayout();

			this.lbName.Location = new Point(16, 12);
			this.lbName.TabIndex = 0;

			this.edPrivilegeGroupName.Location = new Point(136, 8);
			this.edPrivilegeGroupName.TabIndex = 1;

			this.lbDatabase.Location = new Point(16, 42);
			this.lbDatabase.Name = "lbDatabase";
			this.lbDatabase.Size = new Size(47, 13);
			this.lbDatabase.Text = "Database:";
			this.lbDatabase.TabIndex = 2;

			this.cbDatabase.Location = new Point(136, 40);
			this.cbDatabase.Name = "cbDatabase";
			this.cbDatabase.Properties.BorderStyle = BorderStyles.Default;
			this.cbDatabase.Size = new Size(190, 20);
			this.cbDatabase.EditValueChanged += new EventHandler(this.cbDatabase_EditValueChanged);
			this.cbDatabase.TabIndex = 3;

			this.cbType.Location = new Point(136, 70);
			this.cbType.Name = "cbType";
			this.cbType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cbType.Properties.Columns.AddRange(new LookUpColumnInfo[] { new LookUpColumnInfo("Value") });
			this.cbType.Properties.DisplayMember = "Value";
			this.cbType.Properties.ValueMember = "Key";
			this.cbType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbType.Properties.ShowHeader = false;
			this.cbType.Properties.ShowFooter = false;
			this.cbType.Properties.BorderStyle = BorderStyles.Default;
			this.cbType.Size = new Size(190, 20);
			this.cbType.Properties.PopupFormMinSize = new Size(10, 10);
			this.cbType.EditValueChanged += new EventHandler(this.cbType_EditValueChanged);
			this.cbType.QueryPopUp += new CancelEventHandler(this.cbLogin_QueryPopUp);
			this.cbType.TabIndex = 5;

			this.lbType.Location = new Point(16, 72);
			this.lbType.Name = "lbType";
			this.lbType.Size = new Size(47, 13);
			this.lbType.Text = "Use&r type:";
			this.lbType.TabIndex = 4;

			this.lbPassword.Location = new Point(16, 104);
			this.lbPassword.TabIndex = 6;

			this.edPassword.Location = new Point(136, 102);
			this.edPassword.TabIndex = 7;

			this.lbConfirmPassword.Location = new Point(16, 134);
			this.lbConfirmPassword.TabIndex = 8;

			this.edConfirmPassword.Location = new Point(136, 132);
			this.edConfirmPassword.TabIndex = 9;

			this.chkOldPassword.Name = "chkOldPassword";
			this.chkOldPassword.Location = new Point(136, 166);
			this.chkOldPassword.Text = "Specif&y old password";
			this.chkOldPassword.EnabledChanged += new EventHandler(this.chkOldPassword_EnabledChanged);
			this.chkOldPassword.CheckedChanged += new EventHandler(this.chkOldPassword_CheckedChanged);
			this.chkOldPassword.TabIndex = 10;
			this.chkOldPassword.Properties.AutoWidth = true;

			this.lbOldPassword.Location = new Point(16, 198);
			this.lbOldPassword.Name = "lbOldPassword";
			this.lbOldPassword.Size = new Size(43, 13);
			this.lbOldPassword.Text = "&Old password:";
			this.lbOldPassword.TabIndex = 11;

			this.edOldPassword.Location = new Point(136, 196);
			this.edOldPassword.Name = "edOldPassword";
			this.edOldPassword.Properties.PasswordChar = '*';
			this.edOldPassword.Size = new Size(168, 20);
			this.edOldPassword.TabIndex = 12;
			this.edOldPassword.Text = "";

			this.lbLogin.Location = new Point(16, 230);
			this.lbLogin.Name = "lbLogin";
			this.lbLogin.Size = new Size(43, 13);
			this.lbLogin.Text = "&Login name:";
			this.lbLogin.TabIndex = 13;

			this.cbLogin.Location = new Point(136, 228);
			this.cbLogin.Name = "cbLogin";
			this.cbLogin.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cbLogin.Size = new Size(168, 20);
			this.cbLogin.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			this.cbLogin.TabIndex = 14;
			this.cbLogin.TextChanged += new EventHandler(this.cbLogin_TextChanged);

			this.lbCertificate.Location = new Point(16, 262);
			this.lbCertificate.Name = "lbCertificate";
			this.lbCertificate.Size = new Size(43, 13);
			this.lbCertificate.Text = "Cert&ificate name:";
			this.lbCertificate.TabIndex = 15;

			this.cbCertificate.Location = new Point(136, 260);
			this.cbCertificate.Name = "cbCertificate";
			this.cbCertificate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cbCertificate.Size = new Size(168, 20);
			this.cbCertificate.TabIndex = 16;
			this.cbCertificate.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			this.cbCertificate.TextChanged += new EventHandler(this.cbCertificate_TextChanged);

			this.lbAsymmetricKey.Location = new Point(16, 294);
			this.lbAsymmetricKey.Name = "lbAsymmetricKey";
			this.lbAsymmetricKey.Size = new Size(43, 13);
			this.lbAsymmetricKey.Text = "Asymmetric &key name:";
			this.lbAsymmetricKey.TabIndex = 17;

			this.cbAsymmetricKey.Location = new Point(136, 292);
			this.cbAsymmetricKey.Name = "cbCertificate";
			this.cbAsymmetricKey.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cbAsymmetricKey.Size = new Size(168, 20);
			this.cbAsymmetricKey.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			this.cbAsymmetricKey.TabIndex = 18;
			this.cbAsymmetricKey.TextChanged += new EventHandler(this.cbAsymmetricKey_TextChanged);

			this.cbDefaultLanguage.Location = new Point(136, 324);
			this.cbDefaultLanguage.Name = "cbDefaultLanguage";
			this.cbDefaultLanguage.Size = new Size(168, 20);
			this.cbDefaultLanguage.TabIndex = 20;
			this.cbDefaultLanguage.TextChanged += new EventHandler(this.cbDefaultLanguage_TextChanged);
			this.cbDefaultLanguage.Properties.BorderStyle = BorderStyles.Default;
			this.cbDefaultLanguage.Properties.DisplayMember = "Value";
			this.cbDefaultLanguage.Properties.ValueMember = "Key";
			this.cbDefaultLanguage.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbDefaultLanguage.Properties.Columns.Clear();
			this.cbDefaultLanguage.Properties.Columns.Add(new LookUpColumnInfo("Value"));
			this.cbDefaultLanguage.Properties.NullText = string.Empty;
			this.cbDefaultLanguage.Properties.ShowFooter = false;
			this.cbDefaultLanguage.Properties.ShowHeader = false;
			this.cbDefaultLanguage.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

			this.lbDefaultLanguage.Location = new Point(16, 322);
			this.lbDefaultLanguage.Name = "lbDefaultLanguage";
			this.lbDefaultLanguage.Size = new Size(82, 13);
			this.lbDefaultLanguage.Text = "Default lan&guage:";
			this.lbDefaultLanguage.TabIndex = 19;

			this.lbDefaultSchema.Location = new Point(16, 358);
			this.lbDefaultSchema.Name = "lbDefaultSchema";
			this.lbDefaultSchema.Size = new Size(74, 13);
			this.lbDefaultSchema.Text = "Defa&ult schema:";
			this.lbDefaultSchema.TabIndex = 21;

			this.cbDefaultSchema.Location = new Point(136, 356);
			this.cbDefaultSchema.Name = "cbDefaultSchema";
			this.cbDefaultSchema.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cbDefaultSchema.Size = new Size(168, 20);
			this.cbDefaultSchema.TabIndex = 22;
			this.cbDefaultSchema.TextChanged += new EventHandler(this.cbDefaultSchema_TextChanged);

			base.AddPairToTableLayout(this.lbDatabase, this.cbDatabase, 1);
			base.AddPairToTableLayout(this.lbType, this.cbType, 2);
			base.AddPairToTableLayout(null, this.chkOldPassword);
			base.AddPairToTableLayout(this.lbOldPassword, this.edOldPassword);
			base.AddPairToTableLayout(this.lbLogin, this.cbLogin);
			base.AddPairToTableLayout(this.lbCertificate, this.cbCertificate);
			base.AddPairToTableLayout(this.lbAsymmetricKey, this.cbAsymmetricKey);
			base.AddPairToTableLayout(this.lbDefaultLanguage, this.cbDefaultLanguage);
			base.AddPairToTableLayout(this.lbDefaultSchema, this.cbDefaultSchema);

			this.Name = "SqlUserEditorGeneralPage";
			((ISupportInitialize)this.cbType.Properties).EndInit();
			((ISupportInitialize)this.edOldPassword.Properties).EndInit();
			((ISupportInitialize)this.cbLogin.Properties).EndInit();
			((ISupportInitialize)this.cbCertificate.Properties).EndInit();
			((ISupportInitialize)this.cbAsymmetricKey.Properties).EndInit();
			((ISupportInitialize)this.cbDefaultSchema.Properties).EndInit();
			((ISupportInitialize)this.cbDatabase.Properties).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Replaces the hard-coded label texts set in InitializeComponent with resource strings;
		/// the inherited name and password labels are not touched here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyResources()
		{
			this.lbType.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbType_Text;
			this.lbDefaultLanguage.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbDefaultLanguage_Text;
			this.lbDefaultSchema.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbDefaultSchema_Text;
			this.chkOldPassword.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_chkOldPassword_Text;
			this.lbOldPassword.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbOldPassword_Text;
			this.lbLogin.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbLogin_Text;
			this.lbCertificate.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbCertificate_Text;
			this.lbAsymmetricKey.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbAsymmetricKey_Text;
			this.lbDatabase.Text = SqlObjectEditorsRes.SqlUserEditorGeneralPage_lbDatabase_Text;
		}
	}
}

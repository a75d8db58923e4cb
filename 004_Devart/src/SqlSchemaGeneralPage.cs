/*
 * Fills the general page of a schema editor with the name, the database and an owner combo listing
 * the database's users, roles and application roles. Loading fetches the database security model
 * under a wait indicator. Each owner choice is written back to the schema's PrincipalName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.Shell;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.SqlServer;

internal class SqlSchemaGeneralPage : DbUserEditorPageWithLayout
{
	private LabelControl lbDatabase;
	private LabelControl lbOwner;
	private TextEdit edDatabase;
	private ComboBoxEdit cbOwner;
	private SqlSecurity sqlSecurity;

	public SqlSchemaGeneralPage()
	{
		InitializeComponent();
		SetupLocalization();
	}

	protected override void LoadToControlsInternal(DbObject localObject)
	{
		base.LoadToControlsInternal(localObject);
		var sqlSchema = localObject as SqlSchema;
		if (sqlSchema == null)
			return;
		edPrivilegeGroupName.Text = sqlSchema.Name;
		edDatabase.Text = sqlSchema.Database.Name;
		sqlSecurity = (SqlSecurity) localObject.ConnectionSupport.GetProperty("SecurityObject");

		SqlDatabaseSecurity dbSec = null;
		try
		{
			ServiceManager.Wait.Start();
			dbSec = sqlSecurity.GetDbSecurity(sqlSchema.Database.Name);
		}
		catch (Exception ex)
		{
			// On failure the error is shown and dbSec stays null, so the page fills only the name
			// and database fields.
			ServiceManager.Messages.ShowError(this, ex);
		}
		finally
		{
			ServiceManager.Wait.Stop();
		}

		if (dbSec == null)
			return;

		List<string> list = new List<string>();
		// Each collection is described only if it is not yet filled, so reopening the page does
		// not query it again.
		if (!dbSec.Users.Filled)
			dbSec.DescribeUsers();
	    if (!dbSec.Roles.Filled)
            dbSec.DescribeRoles();
        if (!dbSec.ApplicationRoles.Filled)
            dbSec.DescribeAppRoles();

		foreach (IDbObject obj in dbSec.Users)
			list.Add(obj.Name);
        foreach (IDbObject obj in dbSec.Roles)
            list.Add(obj.Name);
	    foreach (IDbObject obj in dbSec.ApplicationRoles)
			list.Add(obj.Name);
		// The default string sort is culture-aware, not ordinal.
		list.Sort();
		cbOwner.Properties.Items.Clear();
		cbOwner.Properties.Items.AddRange(list);

		// A new schema without an owner defaults to dbo. Setting SelectedItem raises
		// cbOwner_EditValueChanged, which copies the choice into PrincipalName while Loading keeps
		// WasChanged unset.
		if (sqlSchema.IsNotCreated && string.IsNullOrEmpty(sqlSchema.PrincipalName))
		{
			cbOwner.SelectedItem = "dbo";
		}
		else
			cbOwner.SelectedItem = sqlSchema.PrincipalName;
		// Any nonzero ObjectState disables the name editor and the labels.
		SetupEnabled(localObject.ObjectState != 0);
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		// Resize can fire before the page has a parent or the name edit exists. After that, the
		// database and owner fields take the name edit's width.
		if (Parent != null)
			if (edPrivilegeGroupName != null)
			{
				edDatabase.Width = cbOwner.Width = edPrivilegeGroupName.Width;
			}
	}

	private void SetupEnabled(bool extEnabled)
	{
		lbName.Enabled = edPrivilegeGroupName.Enabled = lbDatabase.Enabled = lbOwner.Enabled = !extEnabled;
	}

	private void InitializeComponent()
	{
		lbDatabase = new LabelControl();
		lbOwner = new LabelControl();
		edDatabase = new TextEdit();
		cbOwner = new ComboBoxEdit();
		((ISupportInitialize) cbOwner.Properties).BeginInit();
		SuspendLayout();
		lbPassword.Visible = lbConfirmPassword.Visible = edPassword.Visible = edConfirmPassword.Visible = false;
		lbDatabase.AutoSizeMode = LabelAutoSizeMode.Vertical;
		lbDatabase.Name = "lbDatabase";
		lbDatabase.Text = "&Database:";
		lbDatabase.TabIndex = 2;
		edDatabase.Enabled = false;
		edDatabase.Name = "edDatabase";
		edDatabase.TabIndex = 3;
		lbOwner.AutoSizeMode = LabelAutoSizeMode.Vertical;
		lbOwner.Name = "lbOwner";
		lbOwner.Text = "&Owner:";
		lbOwner.TabIndex = 4;
		cbOwner.Name = "cbOwner";
		cbOwner.TabIndex = 5;
		cbOwner.Properties.BorderStyle = BorderStyles.Default;
		cbOwner.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
		cbOwner.Properties.AllowNullInput = DefaultBoolean.False;
		cbOwner.Properties.NullText = string.Empty;
		cbOwner.EditValueChanged += cbOwner_EditValueChanged;
		AddPairToTableLayout(lbDatabase, edDatabase, 2);
		AddPairToTableLayout(lbOwner, cbOwner, 3);
		AutoScaleMode = AutoScaleMode.Font;
		Name = "SqlSchemaEditorGeneralPage";
		((ISupportInitialize) cbOwner.Properties).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	private void SetupLocalization()
	{
		lbDatabase.Text = SqlObjectEditorsRes.SqlSchemaEditorGeneralPage_lbDatabase_Text;
		lbOwner.Text = SqlObjectEditorsRes.SqlSchemaEditorGeneralPage_lbOwner_Text;
	}

	private void cbOwner_EditValueChanged(object sender, EventArgs e)
	{
		var localObject = (SqlSchema) LocalObject;
		// PrincipalName is written even during loading. Only the change flag waits for edits made
		// after loading.
		localObject.PrincipalName = (string) cbOwner.SelectedItem;
		if (Loading)
            return;
		
		WasChanged = true;
	}
}

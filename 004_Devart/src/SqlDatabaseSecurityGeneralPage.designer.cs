using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Security.DatabaseEditors;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security.SqlServer;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

internal class SqlDatabaseSecurityGeneralPage : Devart.SytaTor.Security.DbUserEditorPageWithLayout
{
	private CustomGridControl gridControl;
	private CustomGridView gridView;

	public SqlDatabaseSecurityGeneralPage()
	{
		InitializeComponent();
		LocalizeComponent();
	}

	protected override void LoadToControlsInternal(DbObject dbObject)
	{
		SqlDatabaseSecurity security = dbObject as SqlDatabaseSecurity;
		gridView.BeginUpdate();
		try
		{
			DataTable table = new DataTable();
			table.Columns.Add(new DataColumn(null, typeof(Image)));
			table.Columns.Add(new DataColumn(GlossaryRes.Name, typeof(string)));
			table.Columns.Add(new DataColumn(DbStringsRes.ObjectsNumber, typeof(int)));

			System.Collections.ArrayList collections = new System.Collections.ArrayList();
			security.CreateChildren(collections, null, false, Devart.SytaTor.DbObjects.SchemaType.Full, null);
			foreach (DbObjectCollection collection in collections)
			{
				if (collection != null)
				{
					if (!collection.Filled)
					{
						collection.CreateChildren(null, null, false, Devart.SytaTor.DbObjects.SchemaType.Default, null);
					}
					DataRow row = table.NewRow();
					row.ItemArray = new object[]
					{
						ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(collection.ItemType)),
						SytaTorUtils.GetStringResourceByType(collection.ItemType, true), collection.Count
					};
					table.Rows.Add(row);
				}
			}
			gridControl.DataSource = table;
			gridView.PopulateColumns(table);
			SetupColumns(table);
		}
		finally
		{
			gridView.EndUpdate();
		}
	}

	private void SetupColumns(DataTable table)
	{
		gridView.OptionsBehavior.Editable = false;
		for (int i = 0; i < gridView.Columns.Count; i++)
		{
			System.Data.DataColumn column = table.Columns[i];
			gridView.Columns[i].OptionsColumn.AllowFocus = false;
			gridView.Columns[i].OptionsColumn.AllowMove = false;
			gridView.Columns[i].OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			gridView.Columns[i].OptionsFilter.AllowFilter = false;
			gridView.Columns[i].OptionsColumn.AllowEdit = false;
			gridView.Columns[i].OptionsColumn.FixedWidth = false;

			if (column.DataType == typeof(Image))
			{
				gridView.Columns[i].OptionsColumn.FixedWidth = true;
				gridView.Columns[i].OptionsColumn.AllowSize = false;
				gridView.Columns[i].OptionsFilter.AllowFilter = false;

				gridView.Columns[i].ToolTip = null;
				gridView.Columns[i].OptionsColumn.ShowCaption = false;

				gridView.Columns[i].Width = 20;
				DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit pictureEdit =
					new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
				gridView.Columns[i].ColumnEdit = pictureEdit;
				pictureEdit.CustomHeight = 16;
				pictureEdit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
			}

			gridView.BestFitColumns();
		}
	}

	private void gridView_DoubleClick(object sender, System.EventArgs e)
	{
		Point point = gridControl.PointToClient(System.Windows.Forms.Cursor.Position);
		GridHitInfo hitInfo = gridView.CalcHitInfo(point);
		DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
		if (row == null)
			return;
		SqlDatabaseSecurityEditor editor = (SqlDatabaseSecurityEditor) this.Editor;
		editor.SelectNodeByPath((string) row[1]);
	}

	private void InitializeComponent()
	{
		gridControl = new Devart.Shell.Controls.CustomGridControl();
		gridView = new Devart.Shell.Controls.CustomGridView();

		SuspendLayout();

		((System.ComponentModel.ISupportInitialize) (this.gridControl)).BeginInit();
		((System.ComponentModel.ISupportInitialize) (this.gridView)).BeginInit();

		gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
		gridControl.MainView = this.gridView;
		gridControl.Name = "gridControl";
		gridControl.TabIndex = 0;
		gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
		{
			this.gridView
		});
		gridControl.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;

		gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
		gridView.GridControl = this.gridControl;
		gridView.Name = "gridView";
		gridView.OptionsBehavior.Editable = false;
		gridView.OptionsCustomization.AllowFilter = false;
		gridView.OptionsCustomization.AllowGroup = false;
		gridView.OptionsCustomization.AllowSort = false;
		gridView.OptionsMenu.EnableColumnMenu = false;
		gridView.OptionsMenu.EnableFooterMenu = false;
		gridView.OptionsMenu.EnableGroupPanelMenu = false;
		gridView.OptionsNavigation.AutoFocusNewRow = true;
		gridView.OptionsNavigation.UseTabKey = false;
		gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
		gridView.OptionsView.ColumnAutoWidth = false;
		gridView.OptionsView.ShowGroupPanel = false;
		gridView.OptionsView.RowAutoHeight = true;
		gridView.OptionsView.ShowIndicator = false;

		gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
		gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		gridView.DoubleClick += new System.EventHandler(gridView_DoubleClick);

		this.Controls.Clear();
		this.Controls.Add(this.gridControl);

		Name = "SqlDatabaseSecurityEditorGeneralPage";
		ResumeLayout(false);

		((System.ComponentModel.ISupportInitialize) (this.gridView)).EndInit();
		((System.ComponentModel.ISupportInitialize) (this.gridControl)).EndInit();
	}

	private void LocalizeComponent()
	{
	}
}

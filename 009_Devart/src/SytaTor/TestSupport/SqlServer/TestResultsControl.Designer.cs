using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer
{
    partial class TestResultsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar toolBar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController;
        private DevExpress.XtraBars.BarButtonItem btRunCheckedTests;
        private DevExpress.XtraBars.BarButtonItem btRunSelected;
        private DevExpress.XtraBars.BarButtonItem btOpenTest;
        private Devart.Shell.Controls.CustomGridControl testsGrid;
        private DevExpress.XtraGrid.Columns.GridColumn checkColumn;
        private DevExpress.XtraGrid.Columns.GridColumn statusColumn;
        private DevExpress.XtraGrid.Columns.GridColumn nameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn errorColumn;
        private DevExpress.XtraBars.PopupMenu gridMenu;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit riPictureEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riImageComboBox;
        private Devart.Shell.Controls.CheckColumnGridView gvMainView;
        private DevExpress.XtraGrid.Columns.GridColumn classColumn;
        private DevExpress.XtraBars.BarButtonItem btStopTests;
        private DevExpress.XtraBars.BarButtonItem btRunAllTests;
        private DevExpress.XtraBars.BarEditItem biProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar riProgress;
        private DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            this.toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolBar = new DevExpress.XtraBars.Bar();
            this.btRunCheckedTests = new DevExpress.XtraBars.BarButtonItem();
            this.btRunAllTests = new DevExpress.XtraBars.BarButtonItem();
            this.btStopTests = new DevExpress.XtraBars.BarButtonItem();
            this.biProgress = new DevExpress.XtraBars.BarEditItem();
            this.riProgress = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btOpenTest = new DevExpress.XtraBars.BarButtonItem();
            this.btRunSelected = new DevExpress.XtraBars.BarButtonItem();
            this.testsGrid = new Devart.Shell.Controls.CustomGridControl();
            this.gvMainView = new Devart.Shell.Controls.CheckColumnGridView();
            this.checkColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.statusColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.nameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.classColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.errorColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riPictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.gridMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMainView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImageComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riPictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolBar});
            this.barManager.Controller = this.barAndDockingController;
            this.barManager.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.barManager.ToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btRunCheckedTests,
            this.btOpenTest,
            this.btRunSelected,
            this.btStopTests,
            this.btRunAllTests,
            this.biProgress});
            this.barManager.MaxItemId = 2;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riProgress});
            // 
            // toolBar
            // 
            this.toolBar.BarName = "Tools";
            this.toolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.toolBar.DockCol = 0;
            this.toolBar.DockRow = 0;
            this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btRunCheckedTests),
            new DevExpress.XtraBars.LinkPersistInfo(this.btRunAllTests),
            new DevExpress.XtraBars.LinkPersistInfo(this.btStopTests),
            new DevExpress.XtraBars.LinkPersistInfo(this.biProgress)});
            this.toolBar.OptionsBar.AllowQuickCustomization = false;
            this.toolBar.OptionsBar.DisableClose = true;
            this.toolBar.OptionsBar.DisableCustomization = true;
            this.toolBar.OptionsBar.DrawDragBorder = false;
            this.toolBar.OptionsBar.UseWholeRow = true;
            this.toolBar.Text = "Tools";
            // 
            // btRunCheckedTests
            // 
            this.btRunCheckedTests.Caption = "&Run Checked Tests";
            this.btRunCheckedTests.Description = "Run Checked Tests";
            this.btRunCheckedTests.Hint = "Run Checked Tests (Ctrl+R)";
            this.btRunCheckedTests.Id = 0;
            this.btRunCheckedTests.Name = "btRunCheckedTests";
            this.btRunCheckedTests.ShortcutKeyDisplayString = "Ctrl+R";
            this.toolTipTitleItem1.Text = "Run Checked Tests (Ctrl+R)";
            superToolTip5.Items.Add(this.toolTipTitleItem1);
            this.btRunCheckedTests.SuperTip = superToolTip5;
            this.btRunCheckedTests.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btRunTests_ItemClick);
            // 
            // btRunAllTests
            // 
            this.btRunAllTests.Caption = "Run All Tests";
            this.btRunAllTests.Hint = "Run All Tests";
            this.btRunAllTests.Id = 1;
            this.btRunAllTests.Name = "btRunAllTests";
            this.btRunAllTests.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btRunAllTests_ItemClick);
            // 
            // btStopTests
            // 
            this.btStopTests.Caption = "Stop Tests";
            this.btStopTests.Hint = "Stop Tests";
            this.btStopTests.Id = 0;
            this.btStopTests.Name = "btStopTests";
            this.btStopTests.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.btStopTests_ItemClick);
            // 
            // biProgress
            // 
            this.biProgress.Edit = this.riProgress;
            this.biProgress.Id = 3;
            this.biProgress.Name = "biProgress";
            this.biProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.biProgress.Width = 100;
            // 
            // riProgress
            // 
            this.riProgress.Name = "riProgress";
            // 
            // barAndDockingController
            // 
            this.barAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.barAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(567, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 234);
            this.barDockControlBottom.Size = new System.Drawing.Size(567, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 205);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(567, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 205);
            // 
            // btOpenTest
            // 
            this.btOpenTest.Caption = "&Open Test";
            this.btOpenTest.Id = 1;
            this.btOpenTest.Name = "btOpenTest";
            this.btOpenTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btOpenTest_ItemClick);
            // 
            // btRunSelected
            // 
            this.btRunSelected.Caption = "Run &Selected Test(s)";
            this.btRunSelected.Id = 2;
            this.btRunSelected.Name = "btRunSelected";
            this.btRunSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btRunSelected_ItemClick);
            // 
            // testsGrid
            // 
            this.testsGrid.CurrentPageOffset = 0;
            this.testsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.testsGrid.EditImmediatelly = false;
            this.testsGrid.Location = new System.Drawing.Point(0, 29);
            this.testsGrid.MainView = this.gvMainView;
            this.testsGrid.MenuManager = this.barManager;
            this.testsGrid.Name = "testsGrid";
            this.testsGrid.PopupMenu = null;
            this.testsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riCheckEdit,
            this.riPictureEdit,
            this.riImageComboBox});
            this.testsGrid.Size = new System.Drawing.Size(567, 205);
            this.testsGrid.TabIndex = 4;
            this.testsGrid.UseDisabledStatePainter = false;
            this.testsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMainView});
            this.testsGrid.DataSourceChanged += new System.EventHandler(this.testsGrid_DataSourceChanged);
            // 
            // gvMainView
            // 
            this.gvMainView.AllowEditorNullInput = false;
            this.gvMainView.AllowReorderingDuringCustomization = false;
            this.gvMainView.AlwaysShowHint = true;
            this.gvMainView.BestFitMaxColumnsCount = ((ushort)(0));
            this.gvMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.checkColumn,
            this.statusColumn,
            this.nameColumn,
            this.classColumn,
            this.errorColumn});
            this.gvMainView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gvMainView.DoubleClickSupressesClick = false;
            this.gvMainView.GridControl = this.testsGrid;
            this.gvMainView.KeepSelection = false;
            this.gvMainView.Name = "gvMainView";
            this.gvMainView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvMainView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvMainView.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            this.gvMainView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this.gvMainView.OptionsMenu.EnableColumnMenu = false;
            this.gvMainView.OptionsMenu.EnableFooterMenu = false;
            this.gvMainView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvMainView.OptionsSelection.MultiSelect = true;
            this.gvMainView.OptionsView.ShowFooter = true;
            this.gvMainView.OptionsView.ShowGroupPanel = false;
            this.gvMainView.OptionsView.ShowIndicator = false;
            this.gvMainView.SimulateMultiCheck = true;
            this.gvMainView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.statusColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvMainView.UseGdiPlusPainter = false;
            this.gvMainView.CustomDrawFooter += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gvMainView_CustomDrawFooter);
            this.gvMainView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gvMainView_PopupMenuShowing);
            this.gvMainView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvMainView_CellValueChanged);
            this.gvMainView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvMainView_KeyDown);
            this.gvMainView.DoubleClick += new System.EventHandler(this.gvMainView_DoubleClick);
            // 
            // checkColumn
            // 
            this.checkColumn.ColumnEdit = this.riCheckEdit;
            this.checkColumn.FieldName = "IsChecked";
            this.checkColumn.MaxWidth = 20;
            this.checkColumn.Name = "checkColumn";
            this.checkColumn.OptionsColumn.AllowSize = false;
            this.checkColumn.OptionsColumn.FixedWidth = true;
            this.checkColumn.OptionsColumn.ShowCaption = false;
            this.checkColumn.OptionsFilter.AllowAutoFilter = false;
            this.checkColumn.OptionsFilter.AllowFilter = false;
            this.checkColumn.Visible = true;
            this.checkColumn.VisibleIndex = 0;
            this.checkColumn.Width = 20;
            // 
            // riCheckEdit
            // 
            this.riCheckEdit.AutoHeight = false;
            this.riCheckEdit.AutoWidth = true;
            this.riCheckEdit.Caption = "Check";
            this.riCheckEdit.Name = "riCheckEdit";
            this.riCheckEdit.CheckedChanged += new System.EventHandler(this.riCheckEdit_CheckedChanged);
            // 
            // statusColumn
            // 
            this.statusColumn.Caption = "Status";
            this.statusColumn.ColumnEdit = this.riImageComboBox;
            this.statusColumn.FieldName = "Status";
            this.statusColumn.Name = "statusColumn";
            this.statusColumn.OptionsColumn.AllowEdit = false;
            this.statusColumn.OptionsColumn.FixedWidth = true;
            this.statusColumn.OptionsColumn.ReadOnly = true;
            this.statusColumn.OptionsFilter.AllowAutoFilter = false;
            this.statusColumn.OptionsFilter.AllowFilter = false;
            this.statusColumn.Visible = true;
            this.statusColumn.VisibleIndex = 1;
            // 
            // riImageComboBox
            // 
            this.riImageComboBox.Name = "riImageComboBox";
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = "Test Name";
            this.nameColumn.FieldName = "Name";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.OptionsColumn.AllowEdit = false;
            this.nameColumn.OptionsColumn.FixedWidth = true;
            this.nameColumn.OptionsColumn.ReadOnly = true;
            this.nameColumn.OptionsFilter.AllowAutoFilter = false;
            this.nameColumn.OptionsFilter.AllowFilter = false;
            this.nameColumn.Visible = true;
            this.nameColumn.VisibleIndex = 2;
            this.nameColumn.Width = 200;
            // 
            // classColumn
            // 
            this.classColumn.Caption = "Class Name";
            this.classColumn.FieldName = "Class";
            this.classColumn.Name = "classColumn";
            this.classColumn.OptionsColumn.AllowEdit = false;
            this.classColumn.OptionsColumn.FixedWidth = true;
            this.classColumn.OptionsColumn.ReadOnly = true;
            this.classColumn.OptionsFilter.AllowAutoFilter = false;
            this.classColumn.OptionsFilter.AllowFilter = false;
            this.classColumn.Visible = true;
            this.classColumn.VisibleIndex = 3;
            this.classColumn.Width = 200;
            // 
            // errorColumn
            // 
            this.errorColumn.Caption = "Error Message";
            this.errorColumn.FieldName = "ErrorMessage";
            this.errorColumn.Name = "errorColumn";
            this.errorColumn.OptionsColumn.AllowEdit = false;
            this.errorColumn.OptionsColumn.ReadOnly = true;
            this.errorColumn.OptionsFilter.AllowAutoFilter = false;
            this.errorColumn.OptionsFilter.AllowFilter = false;
            this.errorColumn.Visible = true;
            this.errorColumn.VisibleIndex = 4;
            // 
            // riPictureEdit
            // 
            this.riPictureEdit.Name = "riPictureEdit";
            // 
            // gridMenu
            // 
            this.gridMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btRunSelected),
            new DevExpress.XtraBars.LinkPersistInfo(this.btOpenTest),
            new DevExpress.XtraBars.LinkPersistInfo(this.btRunCheckedTests)});
            this.gridMenu.Manager = this.barManager;
            this.gridMenu.Name = "gridMenu";
            // 
            // TestResultsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.testsGrid);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TestResultsControl";
            this.Size = new System.Drawing.Size(567, 234);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMainView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImageComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riPictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        void InitializeStrings()
        {
            this.Text = TestSupportRes.TestResultsControl_Caption;
            this.btRunCheckedTests.Caption = TestSupportRes.TestResultsControl_btRunCheckedTests_Caption;
            this.statusColumn.Caption = TestSupportRes.TestResultsControl_statusColumn_Caption;
            this.nameColumn.Caption = TestSupportRes.TestResultsControl_nameColumn_Caption;
            this.errorColumn.Caption = TestSupportRes.TestResultsControl_errorColumn_Caption;
            this.riCheckEdit.Caption = TestSupportRes.TestResultsControl_riCheckEdit_Caption;
            this.btOpenTest.Caption = TestSupportRes.TestResultsControl_btOpenTest_Caption;
            this.btRunSelected.Caption = TestSupportRes.TestResultsControl_btRunSelected_Caption;
            this.toolBar.Text = TestSupportRes.TestResultsControl_toolBar_Text;
            this.classColumn.Caption = TestSupportRes.TestResultsControl_classColumn_Caption;
            this.btStopTests.Caption = TestSupportRes.TestResultsControl_btStopTests_Caption;
            this.btRunAllTests.Caption = TestSupportRes.TestResultsControl_btRunAllTests_Caption;
            this.btRunCheckedTests.Hint = TestSupportRes.TestResultsControl_btRunCheckedTests_Hint;
            this.btRunAllTests.Hint = TestSupportRes.TestResultsControl_btRunAllTests_Hint;
            this.btStopTests.Hint = TestSupportRes.TestResultsControl_btStopTests_Hint;
            this.btRunCheckedTests.Description = TestSupportRes.TestResultsControl_btRunCheckedTests_Description;
            this.toolTipTitleItem1.Text = TestSupportRes.TestResultsControl_toolTipTitleItem1_Text;
        }
    }
}

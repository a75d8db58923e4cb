namespace Devart.SytaTor.SqlServer.Trace.Views
{
    partial class ColumnsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gridControlEventFields = new DevExpress.XtraGrid.GridControl();
            this.gridViewFields = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControlColumns = new DevExpress.XtraGrid.GridControl();
            this.gridViewColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tlpLeftRightButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnMoveRightAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnMoveRightOne = new DevExpress.XtraEditors.SimpleButton();
            this.btnMoveLeftOne = new DevExpress.XtraEditors.SimpleButton();
            this.btnMoveLeftAll = new DevExpress.XtraEditors.SimpleButton();
            this.tlpUpDownButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnMoveUp = new DevExpress.XtraEditors.SimpleButton();
            this.btnMoveDown = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl = new DevExpress.XtraEditors.GroupControl();
            this.labelControlDesc = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnResetToDefault = new DevExpress.XtraEditors.SimpleButton();
            this.filterControl = new Devart.Shell.Controls.FilterGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEventFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumns)).BeginInit();
            this.tlpLeftRightButtons.SuspendLayout();
            this.tlpUpDownButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
            this.groupControl.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainer.Horizontal = false;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tableLayoutPanel);
            this.splitContainer.Panel1.MinSize = 180;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupControl);
            this.splitContainer.Panel2.MinSize = 50;
            this.splitContainer.Size = new System.Drawing.Size(334, 353);
            this.splitContainer.SplitterPosition = 80;
            this.splitContainer.TabIndex = 6;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.filterControl, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.gridControlEventFields, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.gridControlColumns, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.tlpLeftRightButtons, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.tlpUpDownButtons, 3, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(334, 268);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // filterControl
            // 
            this.filterControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filterControl.AutoSize = true;
            this.filterControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.filterControl.Margin = new System.Windows.Forms.Padding(0, 2, 4, 8);
            this.filterControl.Name = "filterControl";
            this.filterControl.Size = new System.Drawing.Size(230, 20);
            this.filterControl.TabIndex = 1;
            this.filterControl.View = this.gridViewFields;
            // 
            // gridControlEventFields
            // 
            this.gridControlEventFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlEventFields.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gridControlEventFields.Location = new System.Drawing.Point(0, 0);
            this.gridControlEventFields.MainView = this.gridViewFields;
            this.gridControlEventFields.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.gridControlEventFields.Name = "gridControlEventFields";
            this.gridControlEventFields.Size = new System.Drawing.Size(137, 268);
            this.gridControlEventFields.TabIndex = 11;
            this.gridControlEventFields.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFields});
            // 
            // gridViewFields
            // 
            this.gridViewFields.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewFields.GridControl = this.gridControlEventFields;
            this.gridViewFields.GroupFormat = "[#image]{1} {2}";
            this.gridViewFields.Name = "gridViewFields";
            this.gridViewFields.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.OptionsBehavior.Editable = false;
            this.gridViewFields.OptionsBehavior.FocusLeaveOnTab = true;
            this.gridViewFields.OptionsFind.AllowFindPanel = false;
            this.gridViewFields.OptionsNavigation.UseTabKey = false;
            this.gridViewFields.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewFields.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewFields.OptionsView.ShowColumnHeaders = false;
            this.gridViewFields.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewFields.OptionsView.ShowGroupPanel = false;
            this.gridViewFields.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.OptionsView.ShowIndicator = false;
            this.gridViewFields.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewFields_FocusedRowChanged);
            this.gridViewFields.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewFields_CustomColumnSort);
            this.gridViewFields.DoubleClick += new System.EventHandler(this.gridViewFields_DoubleClick);
            // 
            // gridControlColumns
            // 
            this.gridControlColumns.AllowDrop = true;
            this.gridControlColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlColumns.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gridControlColumns.Location = new System.Drawing.Point(169, 0);
            this.gridControlColumns.MainView = this.gridViewColumns;
            this.gridControlColumns.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.gridControlColumns.Name = "gridControlColumns";
            this.gridControlColumns.Size = new System.Drawing.Size(137, 268);
            this.gridControlColumns.TabIndex = 20;
            this.gridControlColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColumns});
            this.gridControlColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlColumns_DragDrop);
            this.gridControlColumns.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlColumns_DragOver);
            this.gridControlColumns.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControlColumns_MouseDown);
            this.gridControlColumns.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridControlColumns_MouseMove);
            // 
            // gridViewColumns
            // 
            this.gridViewColumns.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewColumns.GridControl = this.gridControlColumns;
            this.gridViewColumns.Name = "gridViewColumns";
            this.gridViewColumns.OptionsBehavior.Editable = false;
            this.gridViewColumns.OptionsFind.AllowFindPanel = false;
            this.gridViewColumns.OptionsNavigation.UseTabKey = false;
            this.gridViewColumns.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewColumns.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewColumns.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewColumns.OptionsView.ShowColumnHeaders = false;
            this.gridViewColumns.OptionsView.ShowGroupPanel = false;
            this.gridViewColumns.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewColumns.OptionsView.ShowIndicator = false;
            this.gridViewColumns.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewColumns.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewColumns_FocusedRowChanged);
            this.gridViewColumns.DoubleClick += new System.EventHandler(this.gridViewColumns_DoubleClick);
            // 
            // tlpLeftRightButtons
            // 
            this.tlpLeftRightButtons.AutoSize = true;
            this.tlpLeftRightButtons.ColumnCount = 1;
            this.tlpLeftRightButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLeftRightButtons.Controls.Add(this.btnMoveRightAll, 0, 1);
            this.tlpLeftRightButtons.Controls.Add(this.btnMoveRightOne, 0, 2);
            this.tlpLeftRightButtons.Controls.Add(this.btnMoveLeftOne, 0, 3);
            this.tlpLeftRightButtons.Controls.Add(this.btnMoveLeftAll, 0, 4);
            this.tlpLeftRightButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLeftRightButtons.Location = new System.Drawing.Point(141, 0);
            this.tlpLeftRightButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLeftRightButtons.Name = "tlpLeftRightButtons";
            this.tlpLeftRightButtons.RowCount = 6;
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeftRightButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLeftRightButtons.Size = new System.Drawing.Size(24, 268);
            this.tlpLeftRightButtons.TabIndex = 14;
            // 
            // btnMoveRightAll
            // 
            this.btnMoveRightAll.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveRightAll.Location = new System.Drawing.Point(0, 74);
            this.btnMoveRightAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.btnMoveRightAll.Name = "btnMoveRightAll";
            this.btnMoveRightAll.Size = new System.Drawing.Size(24, 24);
            this.btnMoveRightAll.TabIndex = 15;
            this.btnMoveRightAll.Click += new System.EventHandler(this.btnMoveRightAll_Click);
            // 
            // btnMoveRightOne
            // 
            this.btnMoveRightOne.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveRightOne.Location = new System.Drawing.Point(0, 106);
            this.btnMoveRightOne.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.btnMoveRightOne.Name = "btnMoveRightOne";
            this.btnMoveRightOne.Size = new System.Drawing.Size(24, 24);
            this.btnMoveRightOne.TabIndex = 16;
            this.btnMoveRightOne.Click += new System.EventHandler(this.btnMoveRightOne_Click);
            // 
            // btnMoveLeftOne
            // 
            this.btnMoveLeftOne.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveLeftOne.Location = new System.Drawing.Point(0, 138);
            this.btnMoveLeftOne.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.btnMoveLeftOne.Name = "btnMoveLeftOne";
            this.btnMoveLeftOne.Size = new System.Drawing.Size(24, 24);
            this.btnMoveLeftOne.TabIndex = 17;
            this.btnMoveLeftOne.Click += new System.EventHandler(this.btnMoveLeftOne_Click);
            // 
            // btnMoveLeftAll
            // 
            this.btnMoveLeftAll.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveLeftAll.Location = new System.Drawing.Point(0, 170);
            this.btnMoveLeftAll.Margin = new System.Windows.Forms.Padding(0);
            this.btnMoveLeftAll.Name = "btnMoveLeftAll";
            this.btnMoveLeftAll.Size = new System.Drawing.Size(24, 24);
            this.btnMoveLeftAll.TabIndex = 18;
            this.btnMoveLeftAll.Click += new System.EventHandler(this.btnMoveLeftAll_Click);
            // 
            // tlpUpDownButtons
            // 
            this.tlpUpDownButtons.AutoSize = true;
            this.tlpUpDownButtons.ColumnCount = 1;
            this.tlpUpDownButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpUpDownButtons.Controls.Add(this.btnMoveUp, 0, 0);
            this.tlpUpDownButtons.Controls.Add(this.btnMoveDown, 0, 1);
            this.tlpUpDownButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpUpDownButtons.Location = new System.Drawing.Point(310, 0);
            this.tlpUpDownButtons.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.tlpUpDownButtons.Name = "tlpUpDownButtons";
            this.tlpUpDownButtons.RowCount = 2;
            this.tlpUpDownButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpUpDownButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpUpDownButtons.Size = new System.Drawing.Size(24, 268);
            this.tlpUpDownButtons.TabIndex = 22;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveUp.Location = new System.Drawing.Point(0, 0);
            this.btnMoveUp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(24, 24);
            this.btnMoveUp.TabIndex = 23;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnMoveDown.Location = new System.Drawing.Point(0, 32);
            this.btnMoveDown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(24, 24);
            this.btnMoveDown.TabIndex = 24;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // groupControl
            // 
            this.groupControl.Controls.Add(this.labelControlDesc);
            this.groupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl.Location = new System.Drawing.Point(0, 0);
            this.groupControl.Margin = new System.Windows.Forms.Padding(0);
            this.groupControl.Name = "groupControl";
            this.groupControl.Size = new System.Drawing.Size(334, 80);
            this.groupControl.TabIndex = 6;
            this.groupControl.Text = "Description";
            // 
            // labelControlDesc
            // 
            this.labelControlDesc.AutoEllipsis = true;
            this.labelControlDesc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControlDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControlDesc.Location = new System.Drawing.Point(2, 24);
            this.labelControlDesc.Margin = new System.Windows.Forms.Padding(0);
            this.labelControlDesc.Name = "labelControlDesc";
            this.labelControlDesc.Padding = new System.Windows.Forms.Padding(5);
            this.labelControlDesc.ShowToolTips = false;
            this.labelControlDesc.Size = new System.Drawing.Size(330, 10);
            this.labelControlDesc.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnResetToDefault, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 8);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(334, 384);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnResetToDefault
            // 
            this.btnResetToDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetToDefault.Location = new System.Drawing.Point(222, 361);
            this.btnResetToDefault.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.Size = new System.Drawing.Size(112, 24);
            this.btnResetToDefault.TabIndex = 7;
            this.btnResetToDefault.Text = "Reset to default";
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            // 
            // ColumnsView
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ColumnsView";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(350, 400);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEventFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumns)).EndInit();
            this.tlpLeftRightButtons.ResumeLayout(false);
            this.tlpUpDownButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
            this.groupControl.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainer;
        private DevExpress.XtraEditors.GroupControl groupControl;
        private DevExpress.XtraEditors.LabelControl labelControlDesc;
        private DevExpress.XtraGrid.GridControl gridControlEventFields;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewFields;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private DevExpress.XtraGrid.GridControl gridControlColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColumns;
        private System.Windows.Forms.TableLayoutPanel tlpLeftRightButtons;
        private DevExpress.XtraEditors.SimpleButton btnMoveRightAll;
        private DevExpress.XtraEditors.SimpleButton btnMoveRightOne;
        private DevExpress.XtraEditors.SimpleButton btnMoveLeftOne;
        private DevExpress.XtraEditors.SimpleButton btnMoveLeftAll;
        private System.Windows.Forms.TableLayoutPanel tlpUpDownButtons;
        private DevExpress.XtraEditors.SimpleButton btnMoveUp;
        private DevExpress.XtraEditors.SimpleButton btnMoveDown;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnResetToDefault;
        private Devart.Shell.Controls.FilterGridControl filterControl;
    }
}

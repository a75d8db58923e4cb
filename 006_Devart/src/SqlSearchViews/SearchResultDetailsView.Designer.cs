namespace SqlSearchViews {
    internal partial class SearchResultDetailsView {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpLayoutPanel;
        private DevExpress.XtraBars.BarManager barManager;
        private Devart.Shell.Controls.StyledBarAndDockingController styledBarAndDockingController;
        private DevExpress.XtraBars.StandaloneBarDockControl barDockControlTop;
        private DevExpress.XtraBars.Bar toolBar;
        private DevExpress.XtraBars.BarButtonItem btnNavigate;
        private DevExpress.XtraBars.BarButtonItem btnEditObject;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraEditors.LabelControl lbTotalObjects;
        private Devart.Shell.Controls.TransparentButton btnSeparateWindows;
        private Devart.Shell.Controls.PanelWithCollapseButton btnExpandCollapse;
        private QueryTextViewer sqlViewer;
        private DataGridViewer dataViewer;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tlpLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.barDockControlTop = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.lbTotalObjects = new DevExpress.XtraEditors.LabelControl();
            this.btnSeparateWindows = new Devart.Shell.Controls.TransparentButton();
            this.btnExpandCollapse = new Devart.Shell.Controls.PanelWithCollapseButton();
            this.sqlViewer = new QueryTextViewer();
            this.dataViewer = new DataGridViewer();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolBar = new DevExpress.XtraBars.Bar();
            this.btnNavigate = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditObject = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.styledBarAndDockingController = new Devart.Shell.Controls.StyledBarAndDockingController(this.components);
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tlpLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.styledBarAndDockingController)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpLayoutPanel
            // 
            this.tlpLayoutPanel.AutoSize = true;
            this.tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpLayoutPanel.ColumnCount = 3;
            this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayoutPanel.Controls.Add(this.barDockControlTop, 0, 0);
            this.tlpLayoutPanel.Controls.Add(this.lbTotalObjects, 1, 0);
            this.tlpLayoutPanel.Controls.Add(this.btnExpandCollapse, 2, 0);
            this.tlpLayoutPanel.Controls.Add(this.sqlViewer, 0, 1);
            this.tlpLayoutPanel.Controls.Add(this.dataViewer, 0, 1);
            this.tlpLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(4);
            this.tlpLayoutPanel.Name = "tlpLayoutPanel";
            this.tlpLayoutPanel.RowCount = 2;
            this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayoutPanel.Size = new System.Drawing.Size(486, 251);
            this.tlpLayoutPanel.TabIndex = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.barDockControlTop.AutoSize = true;
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 4);
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this.barDockControlTop.Name = "barDockControlTop";
            this.barDockControlTop.Size = new System.Drawing.Size(422, 28);
            // 
            // lbTotalObjects
            // 
            this.lbTotalObjects.AllowHtmlString = true;
            this.lbTotalObjects.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lbTotalObjects.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbTotalObjects.Location = new System.Drawing.Point(431, 11);
            this.lbTotalObjects.Margin = new System.Windows.Forms.Padding(4);
            this.lbTotalObjects.Name = "lbTotalObjects";
            this.lbTotalObjects.Size = new System.Drawing.Size(0, 13);
            this.lbTotalObjects.TabIndex = 0;
            // 
            // btnSeparateWindows
            // 
            this.btnSeparateWindows.AllowFocus = false;
            this.btnSeparateWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeparateWindows.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.MaxMin;
            this.btnSeparateWindows.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnSeparateWindows.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            this.btnSeparateWindows.Location = new System.Drawing.Point(434, 0);
            this.btnSeparateWindows.Margin = new System.Windows.Forms.Padding(4);
            this.btnSeparateWindows.Name = "btnSeparateWindows";
            this.btnSeparateWindows.Pushed = false;
            this.btnSeparateWindows.Size = new System.Drawing.Size(24, 24);
            this.btnSeparateWindows.TabIndex = 1;
            this.btnSeparateWindows.TabStop = false;
            this.btnSeparateWindows.TextColor = System.Drawing.Color.Empty;
            this.btnSeparateWindows.Transparent = true;
            // 
            // btnExpandCollapse
            // 
            this.btnExpandCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExpandCollapse.Collapsed = false;
            this.btnExpandCollapse.Location = new System.Drawing.Point(458, 0);
            this.btnExpandCollapse.Margin = new System.Windows.Forms.Padding(4);
            this.btnExpandCollapse.Name = "btnExpandCollapse";
            this.btnExpandCollapse.Size = new System.Drawing.Size(26, 24);
            this.btnExpandCollapse.TabIndex = 2;
            this.btnExpandCollapse.TabStop = false;
            this.btnExpandCollapse.ExpandCollapseClick += new System.ComponentModel.HandledEventHandler(this.btnExpandCollapse_ExpandCollapseClick);
            // 
            // sqlViewer
            // 
            this.sqlViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpLayoutPanel.SetColumnSpan(this.sqlViewer, 4);
            this.sqlViewer.SetEditorContext(null);
            this.sqlViewer.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.sqlViewer.Location = new System.Drawing.Point(3, 39);
            this.sqlViewer.Name = "sqlViewer";
            this.sqlViewer.ScaleControls = true;
            this.sqlViewer.Size = new System.Drawing.Size(480, 209);
            this.sqlViewer.TabIndex = 2;
            this.sqlViewer.UseCustomActiveControlTracking = false;
            this.sqlViewer.Visible = false;
            // 
            // dataViewer
            // 
            this.dataViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpLayoutPanel.SetColumnSpan(this.dataViewer, 4);
            this.dataViewer.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dataViewer.Location = new System.Drawing.Point(3, 39);
            this.dataViewer.Name = "dataViewer";
            this.dataViewer.ScaleControls = true;
            this.dataViewer.Size = new System.Drawing.Size(480, 209);
            this.dataViewer.TabIndex = 2;
            this.dataViewer.UseCustomActiveControlTracking = false;
            this.dataViewer.Visible = false;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolBar});
            this.barManager.Controller = this.styledBarAndDockingController;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNavigate,
            this.btnEditObject,
            this.btnDelete});
            this.barManager.MaxItemId = 20;
            // 
            // toolBar
            // 
            this.toolBar.BarName = "toolBar";
            this.toolBar.DockCol = 0;
            this.toolBar.DockRow = 0;
            this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNavigate),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete)});
            this.toolBar.OptionsBar.AllowQuickCustomization = false;
            this.toolBar.OptionsBar.DisableClose = true;
            this.toolBar.OptionsBar.DisableCustomization = true;
            this.toolBar.OptionsBar.DrawBorder = false;
            this.toolBar.OptionsBar.DrawDragBorder = false;
            this.toolBar.OptionsBar.UseWholeRow = true;
            this.toolBar.StandaloneBarDockControl = this.barDockControlTop;
            this.toolBar.Text = "Tool Bar";
            // 
            // btnNavigate
            // 
            this.btnNavigate.Enabled = false;
            this.btnNavigate.Id = 1;
            this.btnNavigate.Name = "btnNavigate";
            this.btnNavigate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnNavigate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNavigate_ItemClick);
            // 
            // btnEditObject
            // 
            this.btnEditObject.Enabled = false;
            this.btnEditObject.Id = 2;
            this.btnEditObject.Name = "btnEditObject";
            this.btnEditObject.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnEditObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditObject_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Hint = "Drop Object";
            this.btnDelete.Id = 3;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // styledBarAndDockingController
            // 
            this.styledBarAndDockingController.PropertiesBar.AllowLinkLighting = false;
            this.styledBarAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.styledBarAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            this.styledBarAndDockingController.PropertiesBar.MenuAnimationType = DevExpress.XtraBars.AnimationType.UnfoldAndSlideStandard;
            this.styledBarAndDockingController.PropertiesBar.ScaleIcons = false;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 251);
            this.barDockControlBottom.Size = new System.Drawing.Size(486, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 251);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(486, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 251);
            // 
            // SearchResultDetailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayoutPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Name = "SearchResultDetailsView";
            this.Size = new System.Drawing.Size(486, 251);
            this.tlpLayoutPanel.ResumeLayout(false);
            this.tlpLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.styledBarAndDockingController)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyResources() {
            this.btnDelete.Hint = Devart.SytaTor.SqlSearchRes.SearchResultDetailsView_btnDelete_Hint;
            this.toolBar.Text = Devart.SytaTor.SqlSearchRes.SearchResultDetailsView_toolBar_Text;
        }

    }
}

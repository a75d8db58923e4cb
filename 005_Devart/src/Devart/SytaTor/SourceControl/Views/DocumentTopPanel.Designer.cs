namespace Devart.SytaTor.SourceControl.Views
{
	partial class DocumentTopPanel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tlpSourceTarget = new System.Windows.Forms.TableLayoutPanel();
			this.lbSourceLine2 = new DevExpress.XtraEditors.LabelControl();
			this.lbSourceLine1 = new DevExpress.XtraEditors.LabelControl();
			this.imageSource = new DevExpress.XtraEditors.LabelControl();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.imageTarget = new DevExpress.XtraEditors.LabelControl();
			this.btnRefresh = new Devart.Shell.Controls.TransparentButton();
			this.lbTargetLine1 = new DevExpress.XtraEditors.LabelControl();
			this.lbTargetLine2 = new DevExpress.XtraEditors.LabelControl();
			this.btnSettings = new Devart.Shell.Controls.TransparentButton();
			this.tlpSourceTarget.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpSourceTarget
			// 
			this.tlpSourceTarget.AutoSize = true;
			this.tlpSourceTarget.ColumnCount = 7;
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpSourceTarget.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tlpSourceTarget.Controls.Add(this.lbSourceLine2, 1, 1);
			this.tlpSourceTarget.Controls.Add(this.lbSourceLine1, 1, 0);
			this.tlpSourceTarget.Controls.Add(this.imageSource, 2, 0);
			this.tlpSourceTarget.Controls.Add(this.imageTarget, 4, 0);
			this.tlpSourceTarget.Controls.Add(this.btnRefresh, 3, 0);
			this.tlpSourceTarget.Controls.Add(this.lbTargetLine1, 5, 0);
			this.tlpSourceTarget.Controls.Add(this.lbTargetLine2, 5, 1);
			this.tlpSourceTarget.Controls.Add(this.btnSettings, 6, 0);
			this.tlpSourceTarget.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpSourceTarget.Location = new System.Drawing.Point(0, 0);
			this.tlpSourceTarget.Margin = new System.Windows.Forms.Padding(0, 8, 0, 8);
			this.tlpSourceTarget.Name = "tlpSourceTarget";
			this.tlpSourceTarget.RowCount = 2;
			this.tlpSourceTarget.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpSourceTarget.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpSourceTarget.Size = new System.Drawing.Size(1015, 70);
			this.tlpSourceTarget.TabIndex = 8;
			// 
			// lbSourceLine2
			// 
			this.lbSourceLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lbSourceLine2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lbSourceLine2.AutoEllipsis = true;
			this.lbSourceLine2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbSourceLine2.Location = new System.Drawing.Point(28, 39);
			this.lbSourceLine2.Margin = new System.Windows.Forms.Padding(4);
			this.lbSourceLine2.Name = "lbSourceLine2";
			this.lbSourceLine2.Size = new System.Drawing.Size(411, 13);
			this.lbSourceLine2.TabIndex = 3;
			// 
			// lbSourceLine1
			// 
			this.lbSourceLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lbSourceLine1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lbSourceLine1.AutoEllipsis = true;
			this.lbSourceLine1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbSourceLine1.Location = new System.Drawing.Point(28, 18);
			this.lbSourceLine1.Margin = new System.Windows.Forms.Padding(4);
			this.lbSourceLine1.Name = "lbSourceLine1";
			this.lbSourceLine1.Size = new System.Drawing.Size(411, 13);
			this.lbSourceLine1.TabIndex = 2;
			// 
			// imageSource
			// 
			this.imageSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.imageSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.imageSource.Location = new System.Drawing.Point(446, 3);
			this.imageSource.Name = "imageSource";
			this.tlpSourceTarget.SetRowSpan(this.imageSource, 2);
			this.imageSource.Size = new System.Drawing.Size(38, 64);
			this.imageSource.TabIndex = 10;
			this.imageSource.ToolTipController = this.toolTipController;
			this.imageSource.Paint += new System.Windows.Forms.PaintEventHandler(this.imageSource_Paint);
			// 
			// imageTarget
			// 
			this.imageTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.imageTarget.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.imageTarget.Location = new System.Drawing.Point(530, 3);
			this.imageTarget.Name = "imageTarget";
			this.tlpSourceTarget.SetRowSpan(this.imageTarget, 2);
			this.imageTarget.Size = new System.Drawing.Size(38, 64);
			this.imageTarget.TabIndex = 12;
			this.imageTarget.ToolTipController = this.toolTipController;
			// 
			// btnRefresh
			// 
			this.btnRefresh.AllowFocus = false;
			this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnRefresh.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.None;
			this.btnRefresh.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnRefresh.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
			this.btnRefresh.Location = new System.Drawing.Point(495, 23);
			this.btnRefresh.Margin = new System.Windows.Forms.Padding(8);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Pushed = false;
			this.tlpSourceTarget.SetRowSpan(this.btnRefresh, 2);
			this.btnRefresh.Size = new System.Drawing.Size(24, 24);
			this.btnRefresh.TabIndex = 9;
			this.btnRefresh.TabStop = false;
			this.btnRefresh.TextColor = System.Drawing.Color.Empty;
			this.btnRefresh.ToolTip = "Refresh";
			this.btnRefresh.Transparent = true;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lbTargetLine1
			// 
			this.lbTargetLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lbTargetLine1.AutoEllipsis = true;
			this.lbTargetLine1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbTargetLine1.Location = new System.Drawing.Point(575, 18);
			this.lbTargetLine1.Margin = new System.Windows.Forms.Padding(4);
			this.lbTargetLine1.Name = "lbTargetLine1";
			this.lbTargetLine1.Size = new System.Drawing.Size(411, 13);
			this.lbTargetLine1.TabIndex = 2;
			// 
			// lbTargetLine2
			// 
			this.lbTargetLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lbTargetLine2.AutoEllipsis = true;
			this.lbTargetLine2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbTargetLine2.Location = new System.Drawing.Point(575, 39);
			this.lbTargetLine2.Margin = new System.Windows.Forms.Padding(4);
			this.lbTargetLine2.Name = "lbTargetLine2";
			this.lbTargetLine2.Size = new System.Drawing.Size(411, 13);
			this.lbTargetLine2.TabIndex = 3;
			// 
			// btnSettings
			// 
			this.btnSettings.AllowFocus = false;
			this.btnSettings.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnSettings.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.None;
			this.btnSettings.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnSettings.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
			this.btnSettings.Location = new System.Drawing.Point(991, 23);
			this.btnSettings.Margin = new System.Windows.Forms.Padding(0);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Pushed = false;
			this.tlpSourceTarget.SetRowSpan(this.btnSettings, 2);
			this.btnSettings.Size = new System.Drawing.Size(24, 24);
			this.btnSettings.TabIndex = 13;
			this.btnSettings.TabStop = false;
			this.btnSettings.TextColor = System.Drawing.Color.Empty;
			this.btnSettings.ToolTip = "Settings";
			this.btnSettings.Transparent = true;
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			// 
			// DocumentTopPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlpSourceTarget);
			this.Name = "DocumentTopPanel";
			this.Size = new System.Drawing.Size(1015, 70);
			this.tlpSourceTarget.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.Utils.ToolTipController toolTipController;
		private System.Windows.Forms.TableLayoutPanel tlpSourceTarget;
		private DevExpress.XtraEditors.LabelControl lbSourceLine2;
		private DevExpress.XtraEditors.LabelControl lbSourceLine1;
		private DevExpress.XtraEditors.LabelControl imageSource;
		private DevExpress.XtraEditors.LabelControl imageTarget;
		private Devart.Shell.Controls.TransparentButton btnRefresh;
		private DevExpress.XtraEditors.LabelControl lbTargetLine1;
		private DevExpress.XtraEditors.LabelControl lbTargetLine2;
		private Devart.Shell.Controls.TransparentButton btnSettings;
	}
}

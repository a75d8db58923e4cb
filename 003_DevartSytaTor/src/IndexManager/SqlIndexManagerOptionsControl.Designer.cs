namespace Devart.SytaTor.IndexManager
{
	internal partial class SqlIndexManagerOptionsControl
	{
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.gbFragmentation = new DevExpress.XtraEditors.GroupControl();
            this.tlpFragmentation = new System.Windows.Forms.TableLayoutPanel();
            this.lbReorganizeThreshold = new DevExpress.XtraEditors.LabelControl();
            this.spReorganizeThreshold = new DevExpress.XtraEditors.SpinEdit();
            this.lbReorganizeThresholdFragmentation = new DevExpress.XtraEditors.LabelControl();
            this.lbRebuildThreshold = new DevExpress.XtraEditors.LabelControl();
            this.spRebuildThreshold = new DevExpress.XtraEditors.SpinEdit();
            this.lbRebuildThresholdFragmentation = new DevExpress.XtraEditors.LabelControl();
            this.lbMinimumIndexSize = new DevExpress.XtraEditors.LabelControl();
            this.spMinimumIndexSize = new DevExpress.XtraEditors.SpinEdit();
            this.lbMinimumIndexSizePages = new DevExpress.XtraEditors.LabelControl();
            this.gbRebuild = new DevExpress.XtraEditors.GroupControl();
            this.tlpRebuild = new System.Windows.Forms.TableLayoutPanel();
            this.chkSortInTempdb = new DevExpress.XtraEditors.CheckEdit();
            this.chkOnline = new DevExpress.XtraEditors.CheckEdit();
            this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            this.tlpAll = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.gbFragmentation)).BeginInit();
            this.gbFragmentation.SuspendLayout();
            this.tlpFragmentation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spReorganizeThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spReorganizeThreshold.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRebuildThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRebuildThreshold.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMinimumIndexSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMinimumIndexSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbRebuild)).BeginInit();
            this.gbRebuild.SuspendLayout();
            this.tlpRebuild.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSortInTempdb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSortInTempdb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOnline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOnline.Properties)).BeginInit();
            this.tlpBottom.SuspendLayout();
            this.tlpAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFragmentation
            // 
            this.gbFragmentation.AutoSize = true;
            this.gbFragmentation.Controls.Add(this.tlpFragmentation);
            this.gbFragmentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFragmentation.Location = new System.Drawing.Point(0, 0);
            this.gbFragmentation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.gbFragmentation.Name = "gbFragmentation";
            this.gbFragmentation.Padding = new System.Windows.Forms.Padding(8);
            this.gbFragmentation.Size = new System.Drawing.Size(300, 115);
            this.gbFragmentation.TabIndex = 0;
            this.gbFragmentation.Text = "Index fragmentation";
            // 
            // tlpFragmentation
            // 
            this.tlpFragmentation.AutoSize = true;
            this.tlpFragmentation.ColumnCount = 3;
            this.tlpFragmentation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpFragmentation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpFragmentation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpFragmentation.Controls.Add(this.lbReorganizeThreshold, 0, 0);
            this.tlpFragmentation.Controls.Add(this.spReorganizeThreshold, 1, 0);
            this.tlpFragmentation.Controls.Add(this.lbReorganizeThresholdFragmentation, 2, 0);
            this.tlpFragmentation.Controls.Add(this.lbRebuildThreshold, 0, 1);
            this.tlpFragmentation.Controls.Add(this.spRebuildThreshold, 1, 1);
            this.tlpFragmentation.Controls.Add(this.lbRebuildThresholdFragmentation, 2, 1);
            this.tlpFragmentation.Controls.Add(this.lbMinimumIndexSize, 0, 2);
            this.tlpFragmentation.Controls.Add(this.spMinimumIndexSize, 1, 2);
            this.tlpFragmentation.Controls.Add(this.lbMinimumIndexSizePages, 2, 2);
            this.tlpFragmentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpFragmentation.Location = new System.Drawing.Point(10, 29);
            this.tlpFragmentation.Margin = new System.Windows.Forms.Padding(0);
            this.tlpFragmentation.Name = "tlpFragmentation";
            this.tlpFragmentation.RowCount = 3;
            this.tlpFragmentation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFragmentation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFragmentation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFragmentation.Size = new System.Drawing.Size(280, 76);
            this.tlpFragmentation.TabIndex = 0;
            // 
            // lbReorganizeThreshold
            // 
            this.lbReorganizeThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbReorganizeThreshold.Location = new System.Drawing.Point(0, 6);
            this.lbReorganizeThreshold.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lbReorganizeThreshold.Name = "lbReorganizeThreshold";
            this.lbReorganizeThreshold.Size = new System.Drawing.Size(106, 13);
            this.lbReorganizeThreshold.TabIndex = 1;
            this.lbReorganizeThreshold.Text = "Re&organize threshold:";
            // 
            // spReorganizeThreshold
            // 
            this.spReorganizeThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spReorganizeThreshold.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spReorganizeThreshold.Location = new System.Drawing.Point(114, 0);
            this.spReorganizeThreshold.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.spReorganizeThreshold.Name = "spReorganizeThreshold";
            this.spReorganizeThreshold.Properties.Appearance.Options.UseTextOptions = true;
            this.spReorganizeThreshold.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.spReorganizeThreshold.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spReorganizeThreshold.Properties.IsFloatValue = false;
            this.spReorganizeThreshold.Properties.Mask.EditMask = "d";
            this.spReorganizeThreshold.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spReorganizeThreshold.Size = new System.Drawing.Size(74, 20);
            this.spReorganizeThreshold.TabIndex = 2;
            this.spReorganizeThreshold.EditValueChanged += new System.EventHandler(this.spReorganizeThreshold_EditValueChanged);
            // 
            // lbReorganizeThresholdFragmentation
            // 
            this.lbReorganizeThresholdFragmentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbReorganizeThresholdFragmentation.Location = new System.Drawing.Point(196, 6);
            this.lbReorganizeThresholdFragmentation.Margin = new System.Windows.Forms.Padding(8, 6, 0, 0);
            this.lbReorganizeThresholdFragmentation.Name = "lbReorganizeThresholdFragmentation";
            this.lbReorganizeThresholdFragmentation.Size = new System.Drawing.Size(84, 13);
            this.lbReorganizeThresholdFragmentation.TabIndex = 3;
            this.lbReorganizeThresholdFragmentation.Text = "% Fragmentation";
            // 
            // lbRebuildThreshold
            // 
            this.lbRebuildThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRebuildThreshold.Location = new System.Drawing.Point(0, 34);
            this.lbRebuildThreshold.Margin = new System.Windows.Forms.Padding(0, 14, 0, 0);
            this.lbRebuildThreshold.Name = "lbRebuildThreshold";
            this.lbRebuildThreshold.Size = new System.Drawing.Size(87, 13);
            this.lbRebuildThreshold.TabIndex = 4;
            this.lbRebuildThreshold.Text = "Re&build threshold:";
            // 
            // spRebuildThreshold
            // 
            this.spRebuildThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spRebuildThreshold.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spRebuildThreshold.Location = new System.Drawing.Point(114, 28);
            this.spRebuildThreshold.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.spRebuildThreshold.Name = "spRebuildThreshold";
            this.spRebuildThreshold.Properties.Appearance.Options.UseTextOptions = true;
            this.spRebuildThreshold.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.spRebuildThreshold.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spRebuildThreshold.Properties.IsFloatValue = false;
            this.spRebuildThreshold.Properties.Mask.EditMask = "d";
            this.spRebuildThreshold.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spRebuildThreshold.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spRebuildThreshold.Size = new System.Drawing.Size(74, 20);
            this.spRebuildThreshold.TabIndex = 5;
            this.spRebuildThreshold.EditValueChanged += new System.EventHandler(this.spRebuildThreshold_EditValueChanged);
            // 
            // lbRebuildThresholdFragmentation
            // 
            this.lbRebuildThresholdFragmentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRebuildThresholdFragmentation.Location = new System.Drawing.Point(196, 34);
            this.lbRebuildThresholdFragmentation.Margin = new System.Windows.Forms.Padding(8, 14, 0, 0);
            this.lbRebuildThresholdFragmentation.Name = "lbRebuildThresholdFragmentation";
            this.lbRebuildThresholdFragmentation.Size = new System.Drawing.Size(84, 13);
            this.lbRebuildThresholdFragmentation.TabIndex = 6;
            this.lbRebuildThresholdFragmentation.Text = "% Fragmentation";
            // 
            // lbMinimumIndexSize
            // 
            this.lbMinimumIndexSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMinimumIndexSize.Location = new System.Drawing.Point(0, 62);
            this.lbMinimumIndexSize.Margin = new System.Windows.Forms.Padding(0, 14, 0, 0);
            this.lbMinimumIndexSize.Name = "lbMinimumIndexSize";
            this.lbMinimumIndexSize.Size = new System.Drawing.Size(94, 13);
            this.lbMinimumIndexSize.TabIndex = 7;
            this.lbMinimumIndexSize.Text = "&Minimum index size:";
            // 
            // spMinimumIndexSize
            // 
            this.spMinimumIndexSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spMinimumIndexSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spMinimumIndexSize.Location = new System.Drawing.Point(114, 56);
            this.spMinimumIndexSize.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.spMinimumIndexSize.Name = "spMinimumIndexSize";
            this.spMinimumIndexSize.Properties.Appearance.Options.UseTextOptions = true;
            this.spMinimumIndexSize.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.spMinimumIndexSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spMinimumIndexSize.Properties.IsFloatValue = false;
            this.spMinimumIndexSize.Properties.Mask.EditMask = "d";
            this.spMinimumIndexSize.Properties.MaxValue = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.spMinimumIndexSize.Size = new System.Drawing.Size(74, 20);
            this.spMinimumIndexSize.TabIndex = 8;
            // 
            // lbMinimumIndexSizePages
            // 
            this.lbMinimumIndexSizePages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMinimumIndexSizePages.Location = new System.Drawing.Point(196, 62);
            this.lbMinimumIndexSizePages.Margin = new System.Windows.Forms.Padding(8, 14, 0, 0);
            this.lbMinimumIndexSizePages.Name = "lbMinimumIndexSizePages";
            this.lbMinimumIndexSizePages.Size = new System.Drawing.Size(29, 13);
            this.lbMinimumIndexSizePages.TabIndex = 9;
            this.lbMinimumIndexSizePages.Text = "Pages";
            // 
            // gbRebuild
            // 
            this.gbRebuild.AutoSize = true;
            this.gbRebuild.Controls.Add(this.tlpRebuild);
            this.gbRebuild.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbRebuild.Location = new System.Drawing.Point(0, 4);
            this.gbRebuild.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.gbRebuild.Name = "gbRebuild";
            this.gbRebuild.Padding = new System.Windows.Forms.Padding(8);
            this.gbRebuild.Size = new System.Drawing.Size(300, 85);
            this.gbRebuild.TabIndex = 1;
            this.gbRebuild.Text = "Index rebuild";
            // 
            // tlpRebuild
            // 
            this.tlpRebuild.AutoSize = true;
            this.tlpRebuild.ColumnCount = 1;
            this.tlpRebuild.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRebuild.Controls.Add(this.chkSortInTempdb, 0, 0);
            this.tlpRebuild.Controls.Add(this.chkOnline, 0, 1);
            this.tlpRebuild.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpRebuild.Location = new System.Drawing.Point(10, 29);
            this.tlpRebuild.Margin = new System.Windows.Forms.Padding(0);
            this.tlpRebuild.Name = "tlpRebuild";
            this.tlpRebuild.RowCount = 2;
            this.tlpRebuild.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRebuild.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRebuild.Size = new System.Drawing.Size(280, 46);
            this.tlpRebuild.TabIndex = 0;
            // 
            // chkSortInTempdb
            // 
            this.chkSortInTempdb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkSortInTempdb.Location = new System.Drawing.Point(0, 0);
            this.chkSortInTempdb.Margin = new System.Windows.Forms.Padding(0);
            this.chkSortInTempdb.Name = "chkSortInTempdb";
            this.chkSortInTempdb.Properties.AutoWidth = true;
            this.chkSortInTempdb.Properties.Caption = "&Sort in tempdb";
            this.chkSortInTempdb.Size = new System.Drawing.Size(92, 19);
            this.chkSortInTempdb.TabIndex = 1;
            // 
            // chkOnline
            // 
            this.chkOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkOnline.Location = new System.Drawing.Point(0, 27);
            this.chkOnline.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.chkOnline.Name = "chkOnline";
            this.chkOnline.Properties.AutoWidth = true;
            this.chkOnline.Properties.Caption = "O&nline";
            this.chkOnline.Size = new System.Drawing.Size(52, 19);
            this.chkOnline.TabIndex = 2;
            // 
            // tlpBottom
            // 
            this.tlpBottom.AutoSize = true;
            this.tlpBottom.ColumnCount = 1;
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpBottom.Controls.Add(this.gbRebuild, 0, 0);
            this.tlpBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpBottom.Location = new System.Drawing.Point(0, 119);
            this.tlpBottom.Margin = new System.Windows.Forms.Padding(0);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBottom.Size = new System.Drawing.Size(300, 89);
            this.tlpBottom.TabIndex = 1;
            // 
            // tlpAll
            // 
            this.tlpAll.AutoSize = true;
            this.tlpAll.ColumnCount = 1;
            this.tlpAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAll.Controls.Add(this.gbFragmentation, 0, 0);
            this.tlpAll.Controls.Add(this.tlpBottom, 0, 1);
            this.tlpAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAll.Location = new System.Drawing.Point(0, 0);
            this.tlpAll.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAll.Name = "tlpAll";
            this.tlpAll.RowCount = 2;
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAll.Size = new System.Drawing.Size(300, 208);
            this.tlpAll.TabIndex = 0;
            // 
            // SqlIndexManagerOptionsControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.tlpAll);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SqlIndexManagerOptionsControl";
            this.Size = new System.Drawing.Size(300, 208);
            ((System.ComponentModel.ISupportInitialize)(this.gbFragmentation)).EndInit();
            this.gbFragmentation.ResumeLayout(false);
            this.gbFragmentation.PerformLayout();
            this.tlpFragmentation.ResumeLayout(false);
            this.tlpFragmentation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spReorganizeThreshold.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spReorganizeThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRebuildThreshold.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRebuildThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMinimumIndexSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMinimumIndexSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbRebuild)).EndInit();
            this.gbRebuild.ResumeLayout(false);
            this.gbRebuild.PerformLayout();
            this.tlpRebuild.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSortInTempdb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSortInTempdb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOnline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOnline)).EndInit();
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.tlpAll.ResumeLayout(false);
            this.tlpAll.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private DevExpress.XtraEditors.GroupControl gbFragmentation;
		private DevExpress.XtraEditors.GroupControl gbRebuild;
		private DevExpress.XtraEditors.LabelControl lbReorganizeThreshold;
		private DevExpress.XtraEditors.SpinEdit spReorganizeThreshold;
		private DevExpress.XtraEditors.LabelControl lbReorganizeThresholdFragmentation;
		private DevExpress.XtraEditors.LabelControl lbRebuildThreshold;
		private DevExpress.XtraEditors.SpinEdit spRebuildThreshold;
		private DevExpress.XtraEditors.LabelControl lbRebuildThresholdFragmentation;
		private DevExpress.XtraEditors.LabelControl lbMinimumIndexSize;
		private DevExpress.XtraEditors.SpinEdit spMinimumIndexSize;
		private DevExpress.XtraEditors.LabelControl lbMinimumIndexSizePages;
		private DevExpress.XtraEditors.CheckEdit chkSortInTempdb;
		private DevExpress.XtraEditors.CheckEdit chkOnline;
		private System.Windows.Forms.TableLayoutPanel tlpFragmentation;
		private System.Windows.Forms.TableLayoutPanel tlpRebuild;
		private System.Windows.Forms.TableLayoutPanel tlpBottom;
		private System.Windows.Forms.TableLayoutPanel tlpAll;
	}
}

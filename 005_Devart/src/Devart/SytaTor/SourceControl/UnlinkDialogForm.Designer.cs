namespace Devart.SytaTor.SourceControl
{
    partial class UnlinkDialogForm
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnSourceTarget = new Devart.SytaTor.Controls.SourceTargetPanelLarge();
            this.lbQuestion = new DevExpress.XtraEditors.LabelControl();
            this.bottomLine = new Devart.Shell.Controls.LineControl();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btYes = new DevExpress.XtraEditors.SimpleButton();
            this.btNo = new DevExpress.XtraEditors.SimpleButton();
            this.tlpMain.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnSourceTarget, 0, 0);
            this.tlpMain.Controls.Add(this.lbQuestion, 0, 1);
            this.tlpMain.Controls.Add(this.bottomLine, 0, 2);
            this.tlpMain.Controls.Add(this.tlpButtons, 0, 3);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tlpMain.Size = new System.Drawing.Size(514, 160);
            this.tlpMain.TabIndex = 0;
            // 
            // pnSourceTarget
            // 
            this.pnSourceTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnSourceTarget.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pnSourceTarget.Location = new System.Drawing.Point(8, 8);
            this.pnSourceTarget.Margin = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.pnSourceTarget.Name = "pnSourceTarget";
            this.pnSourceTarget.ScaleControls = false;
            this.pnSourceTarget.Size = new System.Drawing.Size(498, 80);
            this.pnSourceTarget.SourceDatabase = "";
            this.pnSourceTarget.SourceServer = "";
            this.pnSourceTarget.TabIndex = 0;
            this.pnSourceTarget.TargetDatabase = "";
            this.pnSourceTarget.TargetServer = "";
            this.pnSourceTarget.UseCustomActiveControlTracking = false;
            // 
            // lbQuestion
            // 
            this.lbQuestion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbQuestion.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbQuestion.Location = new System.Drawing.Point(8, 88);
            this.lbQuestion.Margin = new System.Windows.Forms.Padding(8, 0, 8, 12);
            this.lbQuestion.Name = "lbQuestion";
            this.lbQuestion.Size = new System.Drawing.Size(498, 13);
            this.lbQuestion.TabIndex = 1;
            this.lbQuestion.Text = "Are you sure you want to delete Source Control link?";
            // 
            // bottomLine
            // 
            this.bottomLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.bottomLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomLine.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
            this.bottomLine.LineVisible = true;
            this.bottomLine.Location = new System.Drawing.Point(0, 119);
            this.bottomLine.Margin = new System.Windows.Forms.Padding(0);
            this.bottomLine.Name = "bottomLine";
            this.bottomLine.Size = new System.Drawing.Size(514, 2);
            this.bottomLine.TabIndex = 2;
            // 
            // tlpButtons
            // 
            this.tlpButtons.ColumnCount = 3;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 83F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tlpButtons.Controls.Add(this.btYes, 1, 0);
            this.tlpButtons.Controls.Add(this.btNo, 2, 0);
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpButtons.Location = new System.Drawing.Point(0, 121);
            this.tlpButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.Size = new System.Drawing.Size(514, 39);
            this.tlpButtons.TabIndex = 3;
            // 
            // btYes
            // 
            this.btYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btYes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btYes.Location = new System.Drawing.Point(348, 8);
            this.btYes.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this.btYes.Name = "btYes";
            this.btYes.Size = new System.Drawing.Size(75, 23);
            this.btYes.TabIndex = 0;
            this.btYes.Text = "&Yes";
            // 
            // btNo
            // 
            this.btNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btNo.Location = new System.Drawing.Point(431, 8);
            this.btNo.Margin = new System.Windows.Forms.Padding(8);
            this.btNo.Name = "btNo";
            this.btNo.Size = new System.Drawing.Size(75, 23);
            this.btNo.TabIndex = 1;
            this.btNo.Text = "&No";
            // 
            // UnlinkDialogForm
            // 
            this.AcceptButton = this.btYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btNo;
            this.ClientSize = new System.Drawing.Size(514, 160);
            this.Controls.Add(this.tlpMain);
            this.Name = "UnlinkDialogForm";
            this.Text = "Unlink Database From Source Control";
            this.tlpMain.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private Controls.SourceTargetPanelLarge pnSourceTarget;
        private DevExpress.XtraEditors.LabelControl lbQuestion;
        private Devart.Shell.Controls.LineControl bottomLine;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private DevExpress.XtraEditors.SimpleButton btYes;
        private DevExpress.XtraEditors.SimpleButton btNo;
    }
}

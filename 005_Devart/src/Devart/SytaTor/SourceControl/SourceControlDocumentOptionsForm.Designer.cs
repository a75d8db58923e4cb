namespace Devart.SytaTor.SourceControl
{
    partial class SourceControlDocumentOptionsForm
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
            this.optionsEditControl = new Devart.Shell.Controls.OptionsEditControl();
            this.lbCaption = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // optionsEditControl
            // 
            this.optionsEditControl.DescriptionHeight = 78;
            this.optionsEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsEditControl.EnableDefaultButtons = false;
            this.optionsEditControl.HideSingleCategory = false;
            this.optionsEditControl.Location = new System.Drawing.Point(8, 8);
            this.optionsEditControl.Margin = new System.Windows.Forms.Padding(0);
            this.optionsEditControl.Name = "optionsEditControl";
            this.optionsEditControl.OptionsId = null;
            this.optionsEditControl.ShowDescription = true;
            this.optionsEditControl.Size = new System.Drawing.Size(548, 445);
            this.optionsEditControl.TabIndex = 0;
            this.optionsEditControl.VisibleButtons = Devart.Shell.Controls.OptionsEditControl.DefaultButtons.None;

            // 
            // lbCaption
            // 
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Location = new System.Drawing.Point(16, 13);
            this.lbCaption.Text = "Source Control options of the link:";
            
            // 
            // SourceControlDocumentOptionsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(750, 300);
            this.Controls.Add(this.lbCaption);
            this.Controls.Add(this.optionsEditControl);
            this.HelpButton = true;
            this.Name = "SourceControlDocumentOptionsForm";
            this.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.Text = "Source Control Settings";
            this.ResumeLayout(false);

        }

        #endregion

        private Devart.Shell.Controls.OptionsEditControl optionsEditControl;
        private DevExpress.XtraEditors.LabelControl lbCaption;
    }
}

/*
 * Dialog that edits index manager options through an embedded SqlIndexManagerOptionsControl, laid
 * out above a divider line and a button row. Load fills the control from given options. OK saves
 * the control's values and closes the dialog with DialogResult.OK. Restore defaults reloads the
 * control from a copy of the registered "SqlIndexManagerOptions" group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using DevExpress.XtraEditors;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.IndexManager
{
    /// <summary>
    /// Represents the options form for the SQL index manager.
    /// </summary>
    internal class SqlIndexManagerOptionsForm : SizeableDialog
    {
        private TableLayoutPanel tlpMain;
        private SqlIndexManagerOptionsControl optionsControl;
        private LineControl lnLine;
        private TableLayoutPanel tlpButtons;
        private SimpleButton btRestoreDefaults;
        private SimpleButton btOk;
        private SimpleButton btCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlIndexManagerOptionsForm"/> class.
        /// </summary>
        public SqlIndexManagerOptionsForm()
        {
            InitializeComponent();
            // Runs after the designer code, so resource strings replace the designer's literal
            // captions.
            InitializeStrings();

            LayoutInfo = LayoutInfo.None;

            ShowIcon = true;
            // The dialog icon is made from the shell image, converted through a native icon
            // handle.
            Bitmap bitmap = (Bitmap)ServiceManager.Images.GetImage(4602);
            Icon = Icon.FromHandle(bitmap.GetHicon());
        }


        #region Properties

        protected override string HelpKeyword
        {
            get { return IndexManagerHelpKeywords.IndexManagerOptionsForm; }
        }

        #region Public methods

        public void Load(IndexManagerOptions options)
        {
            optionsControl.LoadOptions(options, false);
        }
        #endregion Public methods

        #endregion Properties

        #region Overrides

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Fixes the minimum at the size the form has once its handle exists, so the user can
            // enlarge the dialog but never shrink it below its laid-out size.
            MinimumSize = this.Size;
        }


        #region Private methods

        #region InitializeComponent
        /// <summary>
        /// Designer layout: a three-row table with the options control filling the stretchable
        /// first row, then the line and a button row whose percent column pushes OK and Cancel
        /// right of Restore defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.lnLine = new LineControl();
            this.tlpButtons = new TableLayoutPanel();
            this.btRestoreDefaults = new SimpleButton();
            this.btOk = new SimpleButton();
            this.btCancel = new SimpleButton();
            this.optionsControl = new SqlIndexManagerOptionsControl();
            this.tlpMain.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.optionsControl, 0, 0);
            this.tlpMain.Controls.Add(this.lnLine, 0, 1);
            this.tlpMain.Controls.Add(this.tlpButtons, 0, 2);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tlpMain.Size = new System.Drawing.Size(312, 257);
            this.tlpMain.TabIndex = 0;
            // 
            // lnLine
            // 
            this.lnLine.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lnLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lnLine.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
            this.lnLine.LineVisible = true;
            this.lnLine.Location = new System.Drawing.Point(3, 213);
            this.lnLine.Name = "lnLine";
            this.lnLine.Size = new System.Drawing.Size(306, 2);
            this.lnLine.TabIndex = 1;
            // 
            // tlpButtons
            // 
            this.tlpButtons.AutoSize = true;
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
            this.tlpButtons.Controls.Add(this.btRestoreDefaults, 0, 0);
            this.tlpButtons.Controls.Add(this.btOk, 2, 0);
            this.tlpButtons.Controls.Add(this.btCancel, 3, 0);
            this.tlpButtons.Dock = DockStyle.Fill;
            this.tlpButtons.Location = new System.Drawing.Point(8, 226);
            this.tlpButtons.Margin = new Padding(8);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowStyles.Add(new RowStyle());
            this.tlpButtons.Size = new System.Drawing.Size(296, 23);
            this.tlpButtons.TabIndex = 2;
            // 
            // btRestoreDefaults
            // 
            this.btRestoreDefaults.Location = new System.Drawing.Point(0, 0);
            this.btRestoreDefaults.Margin = new Padding(0);
            this.btRestoreDefaults.Name = "btRestoreDefaults";
            this.btRestoreDefaults.Size = new System.Drawing.Size(100, 23);
            this.btRestoreDefaults.TabIndex = 100;
            this.btRestoreDefaults.Text = "&Restore defaults";
            this.btRestoreDefaults.Click += new EventHandler(this.btRestoreDefaults_Click);
            // 
            // btOk
            // 
            this.btOk.DialogResult = DialogResult.OK;
            this.btOk.Location = new System.Drawing.Point(142, 0);
            this.btOk.Margin = new Padding(0);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 101;
            this.btOk.Text = "&OK";
            this.btOk.Click += new EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(221, 0);
            this.btCancel.Margin = new Padding(4, 0, 0, 0);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 102;
            this.btCancel.Text = "Cancel";
            // 
            // optionsControl
            // 
            this.optionsControl.AutoSize = true;
            this.optionsControl.Dock = DockStyle.Fill;
            this.optionsControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.optionsControl.Location = new System.Drawing.Point(8, 8);
            this.optionsControl.Margin = new Padding(8);
            this.optionsControl.Name = "optionsControl";
            this.optionsControl.ScaleControls = true;
            this.optionsControl.Size = new System.Drawing.Size(296, 194);
            this.optionsControl.TabIndex = 0;
            this.optionsControl.UseCustomActiveControlTracking = false;
            // 
            // SqlIndexManagerOptionsForm
            // 
            this.AcceptButton = this.btOk;
            this.AutoSize = true;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(312, 257);
            this.Controls.Add(this.tlpMain);
            this.HelpButton = true;
            this.Name = "SqlIndexManagerOptionsForm";
            this.Text = "Options";
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion InitializeComponent

        private void InitializeStrings()
        {
            btRestoreDefaults.Text = SqlIndexManagerRes.SqlIndexManagerOptionsForm_btRestoreDefaults_Text;
            btOk.Text = SqlIndexManagerRes.SqlIndexManagerOptionsForm_btOk_Text;
            btCancel.Text = SqlIndexManagerRes.SqlIndexManagerOptionsForm_btCancel_Text;
            this.Text = SqlIndexManagerRes.SqlIndexManagerOptionsForm_this_Text;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes after the save.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            optionsControl.SaveOptions();
        }

        private void btRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Cloned so the control is given a copy rather than the registered option group object
            // itself.
            optionsControl.LoadOptions((IndexManagerOptions)((ICloneable)ServiceManager.Options.GetOptionGroup("SqlIndexManagerOptions")).Clone(), true);
        }
        #endregion Private methods

        #endregion Overrides
    }
}

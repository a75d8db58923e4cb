/*
 * Shows an error icon and message while the connection chosen in a DestinationControl is not
 * supported. Assigning DestinationControl moves the PropertyChanged subscription to the new
 * control. Each DataConnection change is checked with FrameworkUtils.IsSupportedConnection and
 * stored in IsSupported. IsSupported is the inverse of Visible, so the box appears only for
 * unsupported connections.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages
{
    public class ConnectionErrorBox : UserControl
    {
        private DestinationControl control;
        private IContainer components;
        private FlowLayoutPanel errorPanel;
        private PictureBox pbError;
        private LabelControl lbError;

        public ConnectionErrorBox()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the resource text replaces the designer's label
            // text.
            InitializeStrings();
            pbError.Image = SystemIcons.Error.ToBitmap();
        }

        public bool IsSupported
        {
            // True while hidden; setting it true hides the box.
            get { return !Visible; }
            set { Visible = !value; }
        }

        public DestinationControl DestinationControl
        {
            get
            {
                return control;
            }
            set
            {
                // Detaching from the previous control stops its changes from toggling this box
                // after it is replaced.
                if (control != null)
                {
                    control.PropertyChanged -= control_PropertyChanged;
                }
                control = value;
                if (control != null)
                {
                    control.PropertyChanged += control_PropertyChanged;
                }
            }
        }

        void control_PropertyChanged(object sender, Devart.Shell.PropertyChangedEventArgs<DestinationProperty> e)
        {
            // Other property changes leave visibility as it is.
            if (e.PropertyId == DestinationProperty.DataConnection)
            {
                var connection = (IDataConnection)control.GetProperty(e.PropertyId);
                var supported = FrameworkUtils.IsSupportedConnection(connection.ConnectionSupport);
                IsSupported = supported;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbError = new LabelControl();
            this.pbError = new PictureBox();
            this.errorPanel = new FlowLayoutPanel();
            ((ISupportInitialize)(this.pbError)).BeginInit();
            this.errorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbError
            // 
            this.lbError.Location = new Point(50, 20);
            this.lbError.Margin = new Padding(8, 12, 8, 8);
            this.lbError.Name = "lbError";
            this.lbError.Size = new Size(298, 13);
            this.lbError.TabIndex = 1;
            this.lbError.Text = "tSQLt framework supports only SqlServer 2005 SP2 or higher.";
            // 
            // pbError
            // 
            this.pbError.Location = new Point(5, 11);
            this.pbError.Name = "pbError";
            this.pbError.Size = new Size(34, 34);
            this.pbError.TabIndex = 0;
            this.pbError.TabStop = false;
            // 
            // errorPanel
            // 
            this.errorPanel.AutoSize = true;
            this.errorPanel.Controls.Add(this.pbError);
            this.errorPanel.Controls.Add(this.lbError);
            this.errorPanel.Dock = DockStyle.Fill;
            this.errorPanel.Location = new Point(0, 0);
            this.errorPanel.Name = "errorPanel";
            this.errorPanel.Padding = new Padding(2, 8, 2, 2);
            this.errorPanel.Size = new Size(373, 78);
            this.errorPanel.TabIndex = 0;
            // 
            // ConnectionErrorBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.errorPanel);
            this.Name = "ConnectionErrorBox";
            this.Size = new Size(373, 78);
            ((ISupportInitialize)(this.pbError)).EndInit();
            this.errorPanel.ResumeLayout(false);
            this.errorPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeStrings()
        {
            lbError.Text = TestSupportRes.ConnectionErrorBox_lbError_Text;
        }
    }
}

/*
 * Collects where a new unit test goes (connection and database) and its test and class names,
 * storing each choice directly in the AddNewTestWizard instead of in page fields. Edits arrive
 * through the destination control's PropertyChanged event and the two editors' TextChanged events
 * and go to wizard-backed properties, whose setters refresh the buttons. A database change also
 * reloads the class list from the repository. LoadStateInternal pushes the wizard's saved
 * connection and database back into the controls, fills in a default test name and loads the
 * classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.Shell.Wizards;
using Devart.SytaTor.SqlServer;
using DevExpress.XtraEditors.Repository;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages
{
    public class AddTestPage : WizardPage
    {
        /// <summary>
        /// Placed in the test name box on load only when it is empty, then selected in full so
        /// typing replaces it.
        /// </summary>
        const string DefaultTestName = "MyUnitTest_1";

        AddNewTestWizard wizard;

        /// <summary>
        /// Becomes true once the user edits the class box and never resets, which stops LoadClasses
        /// from changing the selection after that.
        /// </summary>
        bool classNameChangedByUser;
        /// <summary>
        /// Set while LoadClasses changes the selection, so cbClassName_TextChanged does not count
        /// those changes as user edits.
        /// </summary>
        bool classNameChanging;

        private System.ComponentModel.IContainer components;
        private DatabaseDestinationControl databaseDestinationControl;
        private GroupControl gcConnection;
        private GroupControl gcTest;
        private LabelControl lbClassName;
        private LabelControl lbTestName;
        private TextEdit teTestName;
        private ComboBoxEdit cbClassName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private ConnectionErrorBox errorBox;

        public AddTestPage(IWizard wizard)
            : base(wizard)
        {
            // The cast throws InvalidCastException if any other wizard type is passed in.
            this.wizard = (AddNewTestWizard)wizard;

            InitializeComponent();

            InitializeStrings();

            cbClassName.Properties.NullValuePrompt = TestSupportSR.AddTestPage_ClassName;
            teTestName.Properties.NullValuePrompt = TestSupportSR.AddTestPage_TestName;

            errorBox.DestinationControl = databaseDestinationControl;

        }

        /// <summary>
        /// The setter ignores assignments, so the answer always comes from wizard.IsValid.
        /// </summary>
        protected override bool CanContinue
        {
            get { return wizard.IsValid; }
            set { }
        }

        IDataConnectionSupport Connection
        {
            get { return wizard.ConnectionSupport; }
            set
            {
                wizard.ConnectionSupport = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// The setter reloads the classes because the list of choices depends on the selected
        /// database.
        /// </summary>
        string Database
        {
            get { return wizard.Database; }
            set
            {
                wizard.Database = value;
                LoadClasses();
                UpdateButtons();
            }
        }

        string ClassName
        {
            get { return wizard.ClassName; }
            set
            {
                wizard.ClassName = value;
                UpdateButtons();
            }
        }

        ITestRepository Repository
        {
            get { return wizard.Repository; }
        }

        protected override void LoadStateInternal(bool reload)
        {
            base.LoadStateInternal(reload);

            // The destination is restored only when a connection was chosen, and the database only
            // when it is non-empty.
            if (Connection != null)
            {
                databaseDestinationControl.SetProperty(DestinationProperty.Connection, Connection.DataConnection);

                if (!String.IsNullOrEmpty(Database))
                    databaseDestinationControl.SetProperty(DestinationProperty.Database, Database);
            }

            teTestName.Select();
            if (string.IsNullOrEmpty(teTestName.Text))
                teTestName.Text = DefaultTestName;
            teTestName.SelectionLength = teTestName.Text.Length;

            cbClassName.Text = ClassName;
            LoadClasses();
            UpdateButtons();
        }

        /// <summary>
        /// As an async void method it must catch its own errors: any failure from either repository
        /// call shows a message and leaves the current list unchanged.
        /// </summary>
        async void LoadClasses()
        {
            if (Connection != null && !String.IsNullOrEmpty(Database))
            {
                IList<IDbObjectModel> objects;
                try
                {
                    await Repository.GetDatabases(Connection, false);

                    objects = await Repository.GetClasses(Connection, Database);
                }
                catch (Exception ex)
                {
                    ServiceManager.Messages.ShowError(this, ex);
                    return;
                }

                cbClassName.Properties.Items.Clear();
                // Position of the item whose name equals ClassName. For classes A, B, C with
                // ClassName "B", it ends at 1 and stays -1 if nothing matches.
                int index = -1;
                foreach (IDbObjectModel model in objects)
                {
                    if (ClassName == model.Name)
                        index = cbClassName.Properties.Items.Count;

                    cbClassName.Properties.Items.Add(model.Name);
                }

                // An empty ClassName selects the first class, or -1 when the list is empty. A
                // matching name is selected by position. With no match the typed text is left as
                // it is.
                if (!classNameChangedByUser)
                {
                    try
                    {
                        classNameChanging = true;

                        if (String.IsNullOrEmpty(ClassName))
                            cbClassName.SelectedIndex =
                                cbClassName.Properties.Items.Count > 0 ? 0 : -1;
                        else
                            if (index >= 0)
                                cbClassName.SelectedIndex = index;
                    }
                    finally
                    {
                        classNameChanging = false;
                    }
                }
            }
        }

        private void databaseDestinationControl_PropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
        {
            // Events raised while the page is loading state are skipped, so restoring the controls
            // does not write values back to the wizard or trigger an extra class reload.
            if (IsLoading)
                return;

            if (e.PropertyId == DestinationProperty.Connection)
                Connection = ((IDataConnection)databaseDestinationControl.GetProperty(e.PropertyId)).ConnectionSupport;

            if (e.PropertyId == DestinationProperty.Database)
                Database = (string)databaseDestinationControl.GetProperty(e.PropertyId);
        }

        void teTestName_TextChanged(object sender, EventArgs e)
        {
            wizard.TestName = teTestName.Text;
            UpdateButtons();
        }

        void cbClassName_TextChanged(object sender, EventArgs e)
        {
            ClassName = cbClassName.Text;
            // The OR keeps the flag set once it is true. Only changes made outside LoadClasses
            // turn it on.
            classNameChangedByUser |= !classNameChanging;
            UpdateButtons();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.databaseDestinationControl = new Devart.SytaTor.Controls.DatabaseDestinationControl();
            this.gcConnection = new DevExpress.XtraEditors.GroupControl();
            this.gcTest = new DevExpress.XtraEditors.GroupControl();
            this.teTestName = new DevExpress.XtraEditors.TextEdit();
            this.cbClassName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lbClassName = new DevExpress.XtraEditors.LabelControl();
            this.lbTestName = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.errorBox = new Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages.ConnectionErrorBox();
            ((System.ComponentModel.ISupportInitialize)(this.gcConnection)).BeginInit();
            this.gcConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTest)).BeginInit();
            this.gcTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teTestName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTestName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbClassName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbClassName.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // databaseDestinationControl
            // 
            this.databaseDestinationControl.AllowChangeDatabase = true;
            this.databaseDestinationControl.AutoHeight = true;
            this.databaseDestinationControl.AutoSize = true;
            this.databaseDestinationControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.databaseDestinationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.databaseDestinationControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.databaseDestinationControl.Location = new System.Drawing.Point(7, 29);
            this.databaseDestinationControl.Margin = new System.Windows.Forms.Padding(0);
            this.databaseDestinationControl.Name = "databaseDestinationControl";
            this.databaseDestinationControl.ScaleControls = true;
            this.databaseDestinationControl.ShowConnectionButtons = true;
            this.databaseDestinationControl.ShowServerVersion = true;
            this.databaseDestinationControl.Size = new System.Drawing.Size(601, 148);
            this.databaseDestinationControl.TabIndex = 0;
            this.databaseDestinationControl.UseCustomActiveControlTracking = false;
            this.databaseDestinationControl.PropertyChanged += new System.EventHandler<Devart.Shell.PropertyChangedEventArgs<Devart.SytaTor.Controls.DestinationProperty>>(this.databaseDestinationControl_PropertyChanged);
            // 
            // gcConnection
            // 
            this.gcConnection.AutoSize = true;
            this.gcConnection.Controls.Add(this.databaseDestinationControl);
            this.gcConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcConnection.Location = new System.Drawing.Point(3, 3);
            this.gcConnection.Name = "gcConnection";
            this.gcConnection.Padding = new System.Windows.Forms.Padding(5);
            this.gcConnection.Size = new System.Drawing.Size(615, 184);
            this.gcConnection.TabIndex = 2;
            this.gcConnection.Text = "Test Location";
            // 
            // gcTest
            // 
            this.gcTest.AutoSize = true;
            this.gcTest.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gcTest.Controls.Add(this.panel1);
            this.gcTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcTest.Location = new System.Drawing.Point(3, 193);
            this.gcTest.Name = "gcTest";
            this.gcTest.Padding = new System.Windows.Forms.Padding(5);
            this.gcTest.Size = new System.Drawing.Size(615, 133);
            this.gcTest.TabIndex = 3;
            this.gcTest.Text = "Test Information";
            // 
            // teTestName
            // 
            this.teTestName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.teTestName.Location = new System.Drawing.Point(0, 22);
            this.teTestName.Name = "teTestName";
            this.teTestName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teTestName.TabIndex = 3;
            this.teTestName.Properties.NullValuePromptShowForEmptyValue = true;
            this.teTestName.TextChanged += new System.EventHandler(this.teTestName_TextChanged);
            // 
            // cbClassName
            // 
            this.cbClassName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right)));
            this.cbClassName.Location = new System.Drawing.Point(0, 72);
            this.cbClassName.Name = "cbClassName";
            this.cbClassName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbClassName.Properties.NullValuePromptShowForEmptyValue = true;
            this.cbClassName.Size = new System.Drawing.Size(600, 22);
            this.cbClassName.TabIndex = 2;
            this.cbClassName.TextChanged += new System.EventHandler(this.cbClassName_TextChanged);
            // 
            // lbClassName
            // 
            this.lbClassName.Location = new System.Drawing.Point(0, 50);
            this.lbClassName.Name = "lbClassName";
            this.lbClassName.Size = new System.Drawing.Size(72, 16);
            this.lbClassName.TabIndex = 1;
            this.lbClassName.Text = "Class Name:";
            // 
            // lbTestName
            // 
            this.lbTestName.Location = new System.Drawing.Point(0, 0);
            this.lbTestName.Name = "lbTestName";
            this.lbTestName.Size = new System.Drawing.Size(67, 16);
            this.lbTestName.TabIndex = 0;
            this.lbTestName.Text = "Test Name:";
            // 
            // errorBox
            // 
            this.errorBox.Name = "errorBox";
            this.errorBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorBox.Location = new Point();
            this.errorBox.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gcConnection, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gcTest, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.errorBox, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(621, 380);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.teTestName);
            this.panel1.Controls.Add(this.cbClassName);
            this.panel1.Controls.Add(this.lbTestName);
            this.panel1.Controls.Add(this.lbClassName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(7, 29);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(601, 97);
            this.panel1.TabIndex = 4;
            // 
            // AddTestPage
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AddTestPage";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(625, 384);
            ((System.ComponentModel.ISupportInitialize)(this.gcConnection)).EndInit();
            this.gcConnection.ResumeLayout(false);
            this.gcConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTest)).EndInit();
            this.gcTest.ResumeLayout(false);
            this.gcTest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teTestName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTestName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbClassName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbClassName)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Runs after InitializeComponent and replaces the designer captions with resource strings.
        /// </summary>
        private void InitializeStrings()
        {
            gcConnection.Text = TestSupportRes.AddTestPage_gcConnection_Text;
            gcTest.Text = TestSupportRes.AddTestPage_gcTest_Text;
            lbClassName.Text = TestSupportRes.AddTestPage_lbClassName_Text;
            lbTestName.Text = TestSupportRes.AddTestPage_lbTestName_Text;
        }    
    }
}

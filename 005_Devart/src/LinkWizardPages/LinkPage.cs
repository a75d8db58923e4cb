/*
 * A wizard page for linking a database to a source control repository. The user picks a
 * connection, a database, a repository and a dedicated or shared development model. The
 * constructor builds the controls and casts the wizard to LinkWizard2. It then subscribes to
 * property changes on that wizard's view model and on its repository manager view model. The
 * handlers refresh the wizard buttons, the version control type text and the connection support
 * given to the database combo. LoadStateInternal binds the radio buttons and combos to the view
 * model, and Dispose removes the subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.ViewModels;
using Devart.Shell.Controls;
using Devart.Shell.Mvvm;
using Devart.Shell.Wizards;
using Devart.Shell;
using SourceControl.LinkWizard;
using SourceControlProperties = Devart.SytaTor.SourceControl.Properties;

namespace LinkWizardPages {
    internal class LinkPage : WizardPage {

        private TableLayoutPanel tlpLayout;
        private GroupControl gbModel;
        private TableLayoutPanel tlpModel;
        private PictureBox pbDedicated;
        private PictureBox pbShared;
        private CheckEdit rbDedicated;
        private CheckEdit rbShared;
        private LabelControl lbDedicatedDescription;
        private LabelControl lbSharedDescription;
        /// <summary>
        /// The wizard cast to LinkWizard2. Its ViewModel is the target of every binding and the
        /// source of the property change events this page handles.
        /// </summary>
        private LinkWizard2 WizardViewModel;
        private ImageComboBoxWithActiveItem versionControlSelectorControl;
        /// <summary>
        /// Fills versionControlSelectorControl from the repository manager view model and carries
        /// out the new and edit repository actions.
        /// </summary>
        private VersionControlSelectorPresenter versionControlSelectorPresenter;
        private TableLayoutPanel tlpLinkPanel;
        private LabelControl lbConnection;
        private ConnectionComboBox cbConnection;
        private LabelControl lbDatabase;
        private DatabaseComboBox cbDatabase;
        private LabelControl lbSourceControlRepository;
        private LabelControl lbVersionControlType;
        private TextEdit edVersionControlType;
        private PictureBox pbSource;
        private PictureBox pbLink;
        private PictureBox pbTarget;

        public LinkPage(IWizard wizard)
            : base(wizard) {
            // InitializeComponent must run first, because InitializeResources and InitializeImages
            // assign to the controls it creates.
            InitializeComponent();
            InitializeResources();
            InitializeImages();
            cbDatabase.Properties.NullValuePrompt = VersionControlSR.SelectDatabaseToLink;
            cbDatabase.Properties.NullValuePromptShowForEmptyValue = true;

            // Throws InvalidCastException if the wizard passed in is not a LinkWizard2.
            WizardViewModel = (LinkWizard2)wizard;
            versionControlSelectorPresenter = new VersionControlSelectorPresenter(versionControlSelectorControl);
            versionControlSelectorPresenter.ViewModel = WizardViewModel.ViewModel.RepositoryManagerViewModel;
            // Both subscriptions are removed in Dispose. Until then the view models hold a
            // reference to this page.
            WizardViewModel.ViewModel.RepositoryManagerViewModel.PropertyChanged += RepositoryManagerViewModel_PropertyChanged;
            WizardViewModel.ViewModel.PropertyChanged += GettingStartedViewModel_PropertyChanged;

            cbConnection.InitializeConnections();
            // When the wizard already has connection support, preselect its connection and give
            // the database combo the same support so it can list that server's databases.
            if (WizardViewModel.ConnectionSupport != null) {
                cbConnection.EditValue = WizardViewModel.ConnectionSupport.DataConnection;
                cbDatabase.ConnectionSupport = WizardViewModel.ConnectionSupport;
            }
            UpdateRepositoryViewModel();

            // Strips '&' from the reused label text, which would otherwise mark an access key that
            // can clash with the page's other mnemonics.
            lbVersionControlType.Text = VersionControlRes.RepositoryEditorForm_lbSourceControlSystem_Text.Replace("&", "");
        }

        protected override bool CanContinue {
            get {
                // Besides the base check, a repository, an engine type, a connection name and a
                // database are all required. For example, with a repository chosen but no
                // database, Next stays disabled. The setter only reaches the base value.
                return (base.CanContinue &&
                    WizardViewModel.ViewModel.RepositoryManagerViewModel.RepositoryViewModel != null &&
                    WizardViewModel.ViewModel.GetDbEngineType() != null &&
                    !String.IsNullOrEmpty(WizardViewModel.ViewModel.ConnectionName) &&
                    !String.IsNullOrEmpty(WizardViewModel.ViewModel.Database));
            }
            set { base.CanContinue = value; }
        }

        protected override void LoadStateInternal(bool loadFlag) {
            if (loadFlag) {
                // Existing bindings are cleared before rebinding, because WinForms throws when a
                // second binding is added for the same property.
                rbShared.DataBindings.Clear();
                rbShared.Bind(c => c.Checked, WizardViewModel.ViewModel, m => m.SharedWorkflow);
                rbDedicated.DataBindings.Clear();
                rbDedicated.Bind(c => c.Checked, WizardViewModel.ViewModel, m => m.DedicatedWorkflow);
                cbDatabase.DataBindings.Clear();
                cbDatabase.Bind(c => c.Text, WizardViewModel.ViewModel, m => m.Database);
                cbConnection.DataBindings.Clear();
                cbConnection.Bind(c => c.Text, WizardViewModel.ViewModel, m => m.ConnectionName);
            }

            base.LoadStateInternal(loadFlag);

            // Runs after the base load so the button state reflects the values just bound.
            UpdateButtons();
        }

        protected override void Dispose(bool disposing) {
            // Skips unsubscribing when the wizard view model was never assigned.
            if (disposing && WizardViewModel != null) {
                WizardViewModel.ViewModel.RepositoryManagerViewModel.PropertyChanged -= RepositoryManagerViewModel_PropertyChanged;
                WizardViewModel.ViewModel.PropertyChanged -= GettingStartedViewModel_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        private void InitializeImages() {
            pbSource.Image = SourceControlProperties.Resources.Database;
            pbLink.Image = SourceControlProperties.Resources.Link;
            pbTarget.Image = SourceControlProperties.Resources.VersionControl;
            // Each picture box is made exactly as wide as its image. The middle columns are
            // auto-sized, so the three images sit together between the two 50% columns.
            foreach (PictureBox pb in new PictureBox[] {pbSource, pbLink, pbTarget}) {
                pb.Width = pb.Image.Width;
            }
            pbDedicated.Image = SourceControlProperties.Resources.Dedicated;
            pbShared.Image = SourceControlProperties.Resources.Shared;
        }

        /// <summary>
        /// Shows the display name of the selected repository's version control type, or an empty
        /// box when no repository is selected.
        /// </summary>
        private void UpdateRepositoryViewModel() {
            if (WizardViewModel.ViewModel.RepositoryViewModel != null) {
                edVersionControlType.Text = VersionControlUtils.GetVersionControlTypeDisplayName(WizardViewModel.ViewModel.RepositoryViewModel.RepositoryInfo.VersionControl);
            } else {
                edVersionControlType.Text = string.Empty;
            }
        }

        /// <summary>
        /// Layout: row 0 holds a five-column link panel with connection and database on the left,
        /// three images spanning four rows in the middle, and repository controls on the right. Row
        /// 1 holds the model group box. The captions set here are replaced by InitializeResources.
        /// </summary>
        private void InitializeComponent() {
            tlpLayout = new TableLayoutPanel();
            tlpLinkPanel = new TableLayoutPanel();
            lbConnection = new LabelControl();
            cbConnection = new ConnectionComboBox();
            lbDatabase = new LabelControl();
            cbDatabase = new DatabaseComboBox();
            lbSourceControlRepository = new LabelControl();
            versionControlSelectorControl = new ImageComboBoxWithActiveItem();
            lbVersionControlType = new LabelControl();
            edVersionControlType = new TextEdit();
            pbSource = new PictureBox();
            pbLink = new PictureBox();
            pbTarget = new PictureBox();
            gbModel = new GroupControl();
            tlpModel = new TableLayoutPanel();
            pbDedicated = new PictureBox();
            pbShared = new PictureBox();
            rbDedicated = new CheckEdit();
            rbShared = new CheckEdit();
            lbDedicatedDescription = new LabelControl();
            lbSharedDescription = new LabelControl();
            tlpLayout.SuspendLayout();
            tlpLinkPanel.SuspendLayout();
            ((ISupportInitialize)cbConnection).BeginInit();
            ((ISupportInitialize)cbConnection.Properties).BeginInit();
            ((ISupportInitialize)cbDatabase).BeginInit();
            ((ISupportInitialize)cbDatabase.Properties).BeginInit();
            ((ISupportInitialize)versionControlSelectorControl).BeginInit();
            ((ISupportInitialize)versionControlSelectorControl.Properties).BeginInit();
            ((ISupportInitialize)pbSource).BeginInit();
            ((ISupportInitialize)pbLink).BeginInit();
            ((ISupportInitialize)pbTarget).BeginInit();
            ((ISupportInitialize)gbModel).BeginInit();
            gbModel.SuspendLayout();
            tlpModel.SuspendLayout();
            ((ISupportInitialize)pbDedicated).BeginInit();
            ((ISupportInitialize)pbShared).BeginInit();
            ((ISupportInitialize)rbDedicated).BeginInit();
            ((ISupportInitialize)rbDedicated.Properties).BeginInit();
            ((ISupportInitialize)rbShared).BeginInit();
            ((ISupportInitialize)rbShared.Properties).BeginInit();
            SuspendLayout();
            //
            // tlpLayout
            //
            tlpLayout.ColumnCount = 1;
            tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpLayout.Controls.Add(tlpLinkPanel, 0, 0);
            tlpLayout.Controls.Add(gbModel, 0, 1);
            tlpLayout.Dock = DockStyle.Fill;
            tlpLayout.Location = new Point(8, 8);
            tlpLayout.Name = "tlpLayout";
            tlpLayout.RowCount = 3;
            tlpLayout.RowStyles.Add(new RowStyle());
            tlpLayout.RowStyles.Add(new RowStyle());
            tlpLayout.RowStyles.Add(new RowStyle());
            tlpLayout.Size = new Size(488, 379);
            tlpLayout.TabIndex = 8;
            //
            // tlpLinkPanel
            //
            tlpLinkPanel.AutoSize = true;
            tlpLinkPanel.ColumnCount = 5;
            tlpLinkPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
            tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
            tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
            tlpLinkPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpLinkPanel.Controls.Add(lbConnection, 0, 0);
            tlpLinkPanel.Controls.Add(cbConnection, 0, 1);
            tlpLinkPanel.Controls.Add(lbDatabase, 0, 2);
            tlpLinkPanel.Controls.Add(cbDatabase, 0, 3);
            tlpLinkPanel.Controls.Add(lbSourceControlRepository, 4, 0);
            tlpLinkPanel.Controls.Add(versionControlSelectorControl, 4, 1);
            tlpLinkPanel.Controls.Add(lbVersionControlType, 4, 2);
            tlpLinkPanel.Controls.Add(edVersionControlType, 4, 3);
            tlpLinkPanel.Controls.Add(pbSource, 1, 0);
            tlpLinkPanel.Controls.Add(pbLink, 2, 0);
            tlpLinkPanel.Controls.Add(pbTarget, 3, 0);
            tlpLinkPanel.Dock = DockStyle.Fill;
            tlpLinkPanel.Location = new Point(3, 3);
            tlpLinkPanel.Name = "tlpLinkPanel";
            tlpLinkPanel.RowCount = 4;
            tlpLinkPanel.RowStyles.Add(new RowStyle());
            tlpLinkPanel.RowStyles.Add(new RowStyle());
            tlpLinkPanel.RowStyles.Add(new RowStyle());
            tlpLinkPanel.RowStyles.Add(new RowStyle());
            tlpLinkPanel.Size = new Size(482, 88);
            tlpLinkPanel.TabIndex = 0;
            //
            // lbConnection
            //
            lbConnection.Location = new Point(0, 0);
            lbConnection.Margin = new Padding(0);
            lbConnection.Name = "lbConnection";
            lbConnection.Size = new Size(58, 13);
            lbConnection.TabIndex = 0;
            lbConnection.Text = "&Connection:";
            //
            // cbConnection
            //
            cbConnection.CanBeEmpty = false;
            cbConnection.ClearOnActiveItem = true;
            cbConnection.Dock = DockStyle.Fill;
            cbConnection.Initialized = false;
            cbConnection.Location = new Point(0, 17);
            cbConnection.Margin = new Padding(0, 4, 0, 0);
            cbConnection.Name = "cbConnection";
            cbConnection.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.DropDown)});
            cbConnection.Provider = new Guid("00000000-0000-0000-0000-000000000000");
            cbConnection.Size = new Size(177, 20);
            cbConnection.TabIndex = 1;
            cbConnection.UseBinding = true;
            //
            // lbDatabase
            //
            lbDatabase.Location = new Point(0, 45);
            lbDatabase.Margin = new Padding(0, 8, 0, 0);
            lbDatabase.Name = "lbDatabase";
            lbDatabase.Size = new Size(50, 13);
            lbDatabase.TabIndex = 2;
            lbDatabase.Text = "D&atabase:";
            //
            // cbDatabase
            //
            cbDatabase.CanBeEmpty = true;
            cbDatabase.ClearOnActiveItem = true;
            cbDatabase.ConnectionSupport = null;
            cbDatabase.Dock = DockStyle.Fill;
            cbDatabase.Initialized = false;
            cbDatabase.Location = new Point(0, 62);
            cbDatabase.Margin = new Padding(0, 4, 0, 0);
            cbDatabase.Name = "cbDatabase";
            cbDatabase.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.DropDown)});
            cbDatabase.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbDatabase.Size = new Size(177, 20);
            cbDatabase.TabIndex = 3;
            cbDatabase.UseBinding = true;
            //
            // lbSourceControlRepository
            //
            lbSourceControlRepository.Location = new Point(305, 0);
            lbSourceControlRepository.Margin = new Padding(0);
            lbSourceControlRepository.Name = "lbSourceControlRepository";
            lbSourceControlRepository.Size = new Size(125, 13);
            lbSourceControlRepository.TabIndex = 4;
            lbSourceControlRepository.Text = "Source control &repository:";
            //
            // versionControlSelectorControl
            //
            versionControlSelectorControl.CanBeEmpty = false;
            versionControlSelectorControl.ClearOnActiveItem = true;
            versionControlSelectorControl.Dock = DockStyle.Fill;
            versionControlSelectorControl.Initialized = false;
            versionControlSelectorControl.Location = new Point(305, 17);
            versionControlSelectorControl.Margin = new Padding(0, 4, 0, 0);
            versionControlSelectorControl.Name = "versionControlSelectorControl";
            versionControlSelectorControl.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Plus),
                new EditorButton(ButtonPredefines.Ellipsis)});
            versionControlSelectorControl.Properties.ShowToolTipForTrimmedText = DefaultBoolean.True;
            versionControlSelectorControl.Size = new Size(177, 20);
            versionControlSelectorControl.TabIndex = 5;
            versionControlSelectorControl.UseBinding = true;
            versionControlSelectorControl.ActiveItemPressed += versionControlSelectorControl_ActiveItemPressed;
            versionControlSelectorControl.ButtonPressed += versionControlSelectorControl_RepositoryButtons_ButtonClick;
            //
            // lbVersionControlType
            //
            lbVersionControlType.Name = "lbVersionControlType";
            lbVersionControlType.Margin = new Padding(0, 8, 0, 0);
            lbVersionControlType.Size = new Size(125, 13);
            lbVersionControlType.TabIndex = 6;
            //
            // edVersionControlType
            //
            edVersionControlType.Name = "edVersionControlType";
            edVersionControlType.Dock = DockStyle.Fill;
            edVersionControlType.Enabled = false;
            edVersionControlType.Margin = new Padding(0, 4, 0, 0);
            edVersionControlType.TabIndex = 7;
            //
            // pbSource
            //
            pbSource.Dock = DockStyle.Left;
            pbSource.Location = new Point(177, 0);
            pbSource.Margin = new Padding(0);
            pbSource.Name = "pbSource";
            tlpLinkPanel.SetRowSpan(pbSource, 4);
            pbSource.Size = new Size(40, 88);
            pbSource.SizeMode = PictureBoxSizeMode.CenterImage;
            pbSource.TabIndex = 5;
            pbSource.TabStop = false;
            //
            // pbLink
            //
            pbLink.Dock = DockStyle.Left;
            pbLink.Location = new Point(217, 0);
            pbLink.Margin = new Padding(0);
            pbLink.Name = "pbLink";
            tlpLinkPanel.SetRowSpan(pbLink, 4);
            pbLink.Size = new Size(40, 88);
            pbLink.SizeMode = PictureBoxSizeMode.CenterImage;
            pbLink.TabIndex = 6;
            pbLink.TabStop = false;
            //
            // pbTarget
            //
            pbTarget.Dock = DockStyle.Left;
            pbTarget.Location = new Point(257, 0);
            pbTarget.Margin = new Padding(0, 0, 8, 0);
            pbTarget.Name = "pbTarget";
            tlpLinkPanel.SetRowSpan(pbTarget, 4);
            pbTarget.Size = new Size(40, 88);
            pbTarget.SizeMode = PictureBoxSizeMode.CenterImage;
            pbTarget.TabIndex = 7;
            pbTarget.TabStop = false;
            //
            // gbModel
            //
            gbModel.AutoSize = true;
            gbModel.Controls.Add(tlpModel);
            gbModel.Dock = DockStyle.Fill;
            gbModel.Location = new Point(0, 102);
            gbModel.Margin = new Padding(0, 8, 0, 0);
            gbModel.Name = "gbModel";
            gbModel.Padding = new Padding(8);
            gbModel.Size = new Size(488, 167);
            gbModel.TabIndex = 6;
            gbModel.Text = "Database development &model";
            //
            // tlpModel
            //
            tlpModel.AutoSize = true;
            tlpModel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpModel.ColumnCount = 2;
            tlpModel.ColumnStyles.Add(new ColumnStyle());
            tlpModel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpModel.Controls.Add(pbDedicated, 0, 0);
            tlpModel.Controls.Add(pbShared, 0, 2);
            tlpModel.Controls.Add(rbDedicated, 1, 0);
            tlpModel.Controls.Add(rbShared, 1, 2);
            tlpModel.Controls.Add(lbDedicatedDescription, 1, 1);
            tlpModel.Controls.Add(lbSharedDescription, 1, 3);
            tlpModel.Dock = DockStyle.Fill;
            tlpModel.Location = new Point(10, 29);
            tlpModel.Name = "tlpModel";
            tlpModel.RowCount = 4;
            tlpModel.RowStyles.Add(new RowStyle());
            tlpModel.RowStyles.Add(new RowStyle());
            tlpModel.RowStyles.Add(new RowStyle());
            tlpModel.RowStyles.Add(new RowStyle());
            tlpModel.Size = new Size(468, 128);
            tlpModel.TabIndex = 0;
            //
            // pbDedicated
            //
            pbDedicated.Location = new Point(0, 0);
            pbDedicated.Margin = new Padding(0);
            pbDedicated.Name = "pbDedicated";
            tlpModel.SetRowSpan(pbDedicated, 2);
            pbDedicated.Size = new Size(64, 64);
            pbDedicated.SizeMode = PictureBoxSizeMode.CenterImage;
            pbDedicated.TabIndex = 0;
            pbDedicated.TabStop = false;
            //
            // pbShared
            //
            pbShared.Location = new Point(0, 64);
            pbShared.Margin = new Padding(0);
            pbShared.Name = "pbShared";
            tlpModel.SetRowSpan(pbShared, 2);
            pbShared.Size = new Size(64, 64);
            pbShared.SizeMode = PictureBoxSizeMode.CenterImage;
            pbShared.TabIndex = 1;
            pbShared.TabStop = false;
            //
            // rbDedicated
            //
            rbDedicated.Anchor = AnchorStyles.Left;
            rbDedicated.EditValue = true;
            rbDedicated.Location = new Point(68, 8);
            rbDedicated.Margin = new Padding(4, 8, 0, 0);
            rbDedicated.Name = "rbDedicated";
            rbDedicated.Properties.AutoWidth = true;
            rbDedicated.Properties.Caption = "&Dedicated";
            rbDedicated.Properties.CheckStyle = CheckStyles.Radio;
            rbDedicated.Properties.RadioGroupIndex = 1;
            rbDedicated.Size = new Size(70, 19);
            rbDedicated.TabIndex = 2;
            rbDedicated.CheckedChanged += ChangeLinkType;
            //
            // rbShared
            //
            rbShared.Anchor = AnchorStyles.Left;
            rbShared.Location = new Point(68, 72);
            rbShared.Margin = new Padding(4, 8, 0, 0);
            rbShared.Name = "rbShared";
            rbShared.Properties.AutoWidth = true;
            rbShared.Properties.Caption = "&Shared";
            rbShared.Properties.CheckStyle = CheckStyles.Radio;
            rbShared.Properties.RadioGroupIndex = 1;
            rbShared.Size = new Size(56, 19);
            rbShared.TabIndex = 3;
            rbShared.TabStop = false;
            rbShared.CheckedChanged += ChangeLinkType;
            //
            // lbDedicatedDescription
            //
            lbDedicatedDescription.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            lbDedicatedDescription.Location = new Point(72, 35);
            lbDedicatedDescription.Margin = new Padding(8);
            lbDedicatedDescription.Name = "lbDedicatedDescription";
            lbDedicatedDescription.Size = new Size(286, 13);
            lbDedicatedDescription.TabIndex = 4;
            lbDedicatedDescription.Text = "Each developer will work on his own copy of the database";
            //
            // lbSharedDescription
            //
            lbSharedDescription.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            lbSharedDescription.Location = new Point(72, 99);
            lbSharedDescription.Margin = new Padding(8);
            lbSharedDescription.Name = "lbSharedDescription";
            lbSharedDescription.Size = new Size(248, 13);
            lbSharedDescription.TabIndex = 5;
            lbSharedDescription.Text = "All developers will work on a single shared database";
            //
            // LinkPage
            //
            Controls.Add(tlpLayout);
            Location = new Point(0, 0);
            Name = "LinkPage";
            Padding = new Padding(8);
            Size = new Size(504, 395);
            tlpLayout.ResumeLayout(false);
            tlpLayout.PerformLayout();
            tlpLinkPanel.ResumeLayout(false);
            tlpLinkPanel.PerformLayout();
            ((ISupportInitialize)cbConnection.Properties).EndInit();
            ((ISupportInitialize)cbConnection).EndInit();
            ((ISupportInitialize)cbDatabase.Properties).EndInit();
            ((ISupportInitialize)cbDatabase).EndInit();
            ((ISupportInitialize)versionControlSelectorControl.Properties).EndInit();
            ((ISupportInitialize)versionControlSelectorControl).EndInit();
            ((ISupportInitialize)pbSource).EndInit();
            ((ISupportInitialize)pbLink).EndInit();
            ((ISupportInitialize)pbTarget).EndInit();
            ((ISupportInitialize)gbModel).EndInit();
            gbModel.ResumeLayout(false);
            gbModel.PerformLayout();
            tlpModel.ResumeLayout(false);
            tlpModel.PerformLayout();
            ((ISupportInitialize)pbDedicated).EndInit();
            ((ISupportInitialize)pbShared).EndInit();
            ((ISupportInitialize)rbDedicated.Properties).EndInit();
            ((ISupportInitialize)rbDedicated).EndInit();
            ((ISupportInitialize)rbShared.Properties).EndInit();
            ((ISupportInitialize)rbShared).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Localized texts override the designer captions. lbVersionControlType is filled in the
        /// constructor instead.
        /// </summary>
        private void InitializeResources() {
            gbModel.Text = SourceControlRes.LinkPage_gbModel_Text;
            rbDedicated.Properties.Caption = SourceControlRes.LinkPage_rbDedicated_Properties_Caption;
            rbShared.Properties.Caption = SourceControlRes.LinkPage_rbShared_Properties_Caption;
            lbDedicatedDescription.Text = SourceControlRes.LinkPage_lbDedicatedDescription_Text;
            lbSharedDescription.Text = SourceControlRes.LinkPage_lbSharedDescription_Text;

            lbConnection.Text = SourceControlRes.LinkPage_lbConnection_Text;
            lbDatabase.Text = SourceControlRes.LinkPage_lbDatabase_Text;
            lbSourceControlRepository.Text = SourceControlRes.LinkPage_lbSourceControlRepository_Text;
        }


        #region Event handlers

        private void RepositoryManagerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a change of the selected repository matters here. It refreshes both the Next
            // state and the version control type text.
            if (e.PropertyName == BindingHelper.Name<RepositoryViewModel>(() => WizardViewModel.ViewModel.RepositoryManagerViewModel.RepositoryViewModel)) {
                UpdateButtons();
                UpdateRepositoryViewModel();
                return;
            }
        }

        private void GettingStartedViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Engine type, server version and database changes only affect whether the page can
            // continue.
            if (e.PropertyName == LinkSettingsViewModel.DbEngineTypePropertyName
                || e.PropertyName == LinkSettingsViewModel.ServerVersionPropertyName
                || e.PropertyName == BindingHelper.Name<string>(() => WizardViewModel.ViewModel.Database)) {
                UpdateButtons();
                return;
            }
            // A connection name change copies the chosen connection's support into the view
            // model's connection string, the wizard and the database combo, so the database list
            // follows the connection. With no connection selected, all three are cleared.
            if (e.PropertyName == BindingHelper.Name<string>(() => WizardViewModel.ViewModel.ConnectionName)) {

                if (cbConnection.EditValue != null) {
                    var connection = (IDataConnection)cbConnection.EditValue;
                    var ConnectionString = connection.ConnectionSupport.ConnectionString;
                    WizardViewModel.ViewModel.ConnectionString = ConnectionString;
                    WizardViewModel.ConnectionSupport = cbDatabase.ConnectionSupport = connection.ConnectionSupport;
                } else {
                    WizardViewModel.ViewModel.ConnectionString = string.Empty;
                    cbDatabase.ConnectionSupport = null;
                    WizardViewModel.ConnectionSupport = null;
                }
                UpdateButtons();
                return;
            }
        }

        private void versionControlSelectorControl_RepositoryButtons_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Plus creates a repository and Ellipsis edits the selected one. Other buttons,
            // including Combo, are ignored here.
            switch (e.Button.Kind) {
                case ButtonPredefines.Plus:
                    versionControlSelectorPresenter.NewRepository();
                    break;
                case ButtonPredefines.Ellipsis:
                    versionControlSelectorPresenter.EditRepository();
                    break;
            }
        }

        private void versionControlSelectorControl_ActiveItemPressed(object sender, ActiveItemPressedEventArgs e) {
            // Pressing the combo's active item is handled entirely by the presenter.
            versionControlSelectorPresenter.OnRepository_ActiveItemPressed();
        }

        /// <summary>
        /// Both radio buttons share this handler and radio group 1, so it fires for the one being
        /// unchecked and the one being checked. The source image follows whichever is checked, and
        /// stays unchanged if neither is.
        /// </summary>
        private void ChangeLinkType(object sender, EventArgs e) {
            if (rbDedicated.Checked) {
                pbSource.Image = SourceControlProperties.Resources.DatabaseDedicated;
            } else if (rbShared.Checked) {
                pbSource.Image = SourceControlProperties.Resources.DatabaseShared;
            }
        }

        #endregion

    }
}

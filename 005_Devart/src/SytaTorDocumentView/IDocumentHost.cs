/*
 * Hosts a set of view controls inside a document window, along with a top toolbar panel, a
 * progress overlay and command routing. Views are registered by type, and GetViewControl creates
 * each one the first time it is asked for, passing the document source controller to its
 * constructor. ShowContent adds the view to the host panel and brings it to the front.
 * SetDocumentSource shows the first registered view only if registration has already happened.
 * BeginAutoRefresh starts a half-second timer whose tick swaps the host panel for the progress
 * control, and EndProgress swaps them back. Commands and the shortcut context go to the current
 * content when it implements ICommandTarget, and to the base class otherwise.
 */
namespace SytaTorDocumentView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    using Devart.SytaTor.SourceControl.Views;

    using Devart.Shell;
    using Devart.Shell.Utils;
    using Devart.Shell.Controls;
    using ProgressUI;
    using VisualStyling;
    using SourceControlUi;

    internal class IDocumentHost : ToolWindowControl, IDocumentViewControl
    {
        /// <summary>
        /// The view last passed to ShowContent, used for command routing and RefreshContent; it is
        /// null until a view is shown.
        /// </summary>
        private IVisualStyleAware currentContent;

        private SourceControlDocumentController documentSource;

        private Font largeFont;

        /// <summary>
        /// Set by BeginAutoRefresh; when true, confirming the progress control finishes the
        /// operation on the document source.
        /// </summary>
        private bool finishOnConfirmed;

        private IContainer components;

        private System.Windows.Forms.Timer timer;

        private PanelControl pnHost;

        private DocumentTopPanel pnTopPanel;

        private DevExpress.XtraBars.BarManager barManager;

        private DevExpress.XtraBars.BarDockControl barDockControlTop;

        private DevExpress.XtraBars.BarDockControl barDockControlBottom;

        private DevExpress.XtraBars.BarDockControl barDockControlLeft;

        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        private BorderControl borderTop;

        private BorderControl border;

        private ProgressUI.ProgressControl progressControl;

        private IDocument document;

        /// <summary>
        /// Registered views in registration order; SetDocumentSource shows the entry at index 0.
        /// </summary>
        private List<ViewEntry> views = new List<ViewEntry>(6);

        public IDocumentHost()
        {
            InitializeComponent();

            largeFont = new Font(VisualStyleConstants.FontUI.FontFamily, 12);

            IVisualStyleService visualStyleService = ServiceManager.GetService<IVisualStyleService>();
            if (visualStyleService != null)
            {
                // Applies the current style at construction so the top panel, progress control and
                // colors match before any style change arrives.
                OnDefaultStyleChanged(visualStyleService);
            }
        }

        public SourceControlDocumentController GetDocumentSource()
        {
            return documentSource;
        }

        public void SetDocumentSource(SourceControlDocumentController value)
        {
            documentSource = value;

            if (views.Count > 0)
            {
                // The first registered view's control is created here if needed, receiving the new
                // source. A control created earlier keeps the source it was built with.
                ShowContent((IVisualStyleAware)GetViewControl(views[0].Type));
            }
        }

        public DocumentTopPanel GetTopPanel()
        {
            return pnTopPanel;
        }

        public ProgressUI.ProgressControl ProgressControl
        {
            get
            {
                return progressControl;
            }
        }

        public IVisualStyleAware GetCurrentContent()
        {
            return currentContent;
        }

        public void ShowContent(IVisualStyleAware value)
        {
            currentContent = value;
            // Suspending layout lets the add and the z-order change settle in a single layout
            // pass.
            pnHost.SuspendLayout();
            Control value1 = (Control)value;
            pnHost.Controls.Add(value1);
            // Every view is docked Fill, so the one brought to the front covers the others already
            // in pnHost.
            value1.BringToFront();
            pnHost.ResumeLayout(true);

            // The value must be the control of a registered view, because First throws
            // InvalidOperationException when nothing matches.
            views.Where(v => v.GetControl() == value).First();
        }

        /// <summary>
        /// Adds an entry with no control yet; GetViewControl creates it later. Registering one type
        /// twice adds two entries, but lookups by type only find the first.
        /// </summary>
        public void RegisterView(string name, int code, Type type)
        {
            ViewEntry newPanel =
                new ViewEntry()
                    {
                        Name = name,
                        Type = type,
                    };

            views.Add(newPanel);
        }

        public Control GetViewControl(Type type)
        {
            // An unregistered type gives null, which callers then cast and pass to ShowContent.
            ViewEntry panel = views.Where(v => v.Type == type).FirstOrDefault();
            if (panel == null)
            {
                return null;
            }

            if (panel.GetControl() == null)
            {
                // The view type needs a constructor that accepts the document source. The control
                // is built once, then styled, docked and cached in the entry.
                Control control = (Control)Activator.CreateInstance(panel.Type, GetDocumentSource());
                ((IVisualStyleAware)control).OnDefaultStyleChanged(ServiceManager.VisualStyle);
                control.Dock = DockStyle.Fill;
                panel.SetControl(control);
            }
            return panel.GetControl();
        }

        public void BeginAutoRefresh(bool visible)
        {
            finishOnConfirmed = visible;
            // The progress overlay appears only if the operation runs past the 500 ms interval;
            // calling EndProgress before the first tick stops the timer so the content is never
            // hidden.
            timer.Start();
            // The refresh button stays disabled until EndProgress.
            GetTopPanel().AllowRefresh = false;
        }

        public void RefreshContent()
        {
            if (this.currentContent == null)
                return;
            this.currentContent.DoRefresh();
        }

        public void EndProgress()
        {
            // Stops a timer that has not ticked yet, then restores the content view.
            timer.Enabled = false;
            GetTopPanel().AllowRefresh = true;
            progressControl.Visible = false;
            pnHost.Visible = true;
        }

        protected override void OnDefaultStyleChanged(IVisualStyleService visualStyleService)
        {
            base.OnDefaultStyleChanged(visualStyleService);
            ProgressControl.ApplyVisualStyle(visualStyleService);
            GetTopPanel().BackColor = visualStyleService.GetColor(SkinColors.TSC_ToolBarBackground);
            GetTopPanel().ForeColor = visualStyleService.GetColor(SkinColors.TSC_ToolBarText);
            BackColor = visualStyleService.GetColor(SkinColors.TSC_DocumentBackground);
            ForeColor = visualStyleService.GetColor(SkinColors.TSC_DocumentText);

            // Only views already added to pnHost are restyled here; views created later are styled
            // in GetViewControl.
            foreach (Control control in pnHost.Controls)
            {
                if (control is IVisualStyleAware)
                {
                    ((IVisualStyleAware)control).OnDefaultStyleChanged(visualStyleService);
                }
            }
        }

        public event EventHandler Changed;

        public IDocument Document
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// The host saves no state: the XML members do nothing, and Modified is always false and
        /// ignores sets.
        /// </summary>
        public bool HasDataToSerialize
        {
            get { return false; }
        }

        public void LoadFromXml(XmlReader reader)
        {
        }

        public bool Modified
        {
            get { return false; }
            set { }
        }

        public void SaveToXml(XmlWriter writer, bool clearModified = false)
        {
        }

        public override string ShortcutContext
        {
            get
            {
                // Content that handles commands also decides the shortcut context.
                ICommandTarget commandTarget = this.GetCurrentContent() as ICommandTarget;
                if (commandTarget != null)
                    return commandTarget.ShortcutContext;
                return base.ShortcutContext;
            }
        }

        public override CommandStatus InvokeCommand(ICommand command, object parameter)
        {
            ICommandTarget commandTarget = this.GetCurrentContent() as ICommandTarget;
            if (commandTarget != null)
                return commandTarget.InvokeCommand(command, parameter);
            return base.InvokeCommand(command, parameter);
        }

        public override CommandStatus UpdateCommand(ICommand command, object parameter)
        {
            ICommandTarget commandTarget = this.GetCurrentContent() as ICommandTarget;
            if (commandTarget != null)
                return commandTarget.UpdateCommand(command, parameter);
            return base.UpdateCommand(command, parameter);
        }

        private void OnProgressConfirmed(object sender, EventArgs e)
        {
            // Confirming only finishes the operation when auto refresh was begun with true.
            if (finishOnConfirmed)
            {
                documentSource.FinishOperation();
            }
        }

        private void OnSettingsClick(object sender, EventArgs e)
        {
            this.GetDocumentSource().ShowOptionsAndApply();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Disabling on the first tick makes the timer fire just once per BeginAutoRefresh.
            timer.Enabled = false;

            pnHost.Visible = false;
            this.progressControl.Visible = true;
        }

        private void OnRefreshClick(object sender, EventArgs e)
        {
            GetDocumentSource().RefreshView();
        }

        private void OnViewButtonClick(object sender, EventArgs e)
        {
            TransparentButton sender1 = (TransparentButton)sender;
            // Each view button's Tag must hold its ViewEntry, or the cast throws.
            ViewEntry panel = (ViewEntry)sender1.Tag;

            ShowContent((IVisualStyleAware)GetViewControl(panel.Type));
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Centers the overlay in its parent. For a 1158x901 parent and a 395x252 control, Top
            // = (901-252)/2 = 324 and Left = (1158-395)/2 = 381.
            this.progressControl.Top = (this.progressControl.Parent.Height - this.progressControl.Height) / 2;
            this.progressControl.Left = (this.progressControl.Parent.Width - this.progressControl.Width) / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// progressControl is added first, which puts it at the front of the z-order. It is not
        /// docked and is positioned by OnSizeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pnHost = new DevExpress.XtraEditors.PanelControl();
            this.pnTopPanel = new Devart.SytaTor.SourceControl.Views.DocumentTopPanel();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.borderTop = new Devart.Shell.Controls.BorderControl();
            this.border = new Devart.Shell.Controls.BorderControl();
            this.progressControl = new ProgressUI.ProgressControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnHost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // pnHost
            // 
            this.pnHost.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnHost.Location = new System.Drawing.Point(0, 62);
            this.pnHost.Name = "pnHost";
            this.pnHost.Size = new System.Drawing.Size(1158, 839);
            this.pnHost.TabIndex = 15;
            // 
            // pnTopPanel
            // 
            this.pnTopPanel.CategoryImage = null;
            this.pnTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnTopPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pnTopPanel.Location = new System.Drawing.Point(0, 1);
            this.pnTopPanel.Name = "pnTopPanel";
            this.pnTopPanel.ScaleControls = true;
            this.pnTopPanel.Size = new System.Drawing.Size(1158, 60);
            this.pnTopPanel.SourceImage = null;
            this.pnTopPanel.SourceLine1 = "";
            this.pnTopPanel.SourceLine2 = "";
            this.pnTopPanel.SourceSuperTip = null;
            this.pnTopPanel.TabIndex = 16;
            this.pnTopPanel.TargetImage = null;
            this.pnTopPanel.TargetLine1 = "";
            this.pnTopPanel.TargetLine2 = "";
            this.pnTopPanel.TargetSuperTip = null;
            this.pnTopPanel.UseCustomActiveControlTracking = false;
            this.pnTopPanel.RefreshClick += new System.EventHandler(this.OnRefreshClick);
            this.pnTopPanel.SettingsClick += new System.EventHandler(this.OnSettingsClick);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1158, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 901);
            this.barDockControlBottom.Size = new System.Drawing.Size(1158, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 901);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1158, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 901);
            // 
            // borderTop
            // 
            this.borderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.borderTop.Location = new System.Drawing.Point(0, 0);
            this.borderTop.Margin = new System.Windows.Forms.Padding(0);
            this.borderTop.Name = "borderTop";
            this.borderTop.Size = new System.Drawing.Size(1158, 1);
            this.borderTop.TabIndex = 13;
            // 
            // border
            // 
            this.border.Dock = System.Windows.Forms.DockStyle.Top;
            this.border.Location = new System.Drawing.Point(0, 61);
            this.border.Name = "border";
            this.border.Size = new System.Drawing.Size(1158, 1);
            this.border.TabIndex = 10;
            // 
            // progressControl
            // 
            this.progressControl.Location = new System.Drawing.Point(282, 216);
            this.progressControl.Name = "progressControl";
            this.progressControl.Size = new System.Drawing.Size(395, 252);
            this.progressControl.TabIndex = 21;
            this.progressControl.Confirmed += new System.EventHandler(this.OnProgressConfirmed);
            // 
            // IDocumentHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressControl);
            this.Controls.Add(this.pnHost);
            this.Controls.Add(this.border);
            this.Controls.Add(this.pnTopPanel);
            this.Controls.Add(this.borderTop);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "DocumentView";
            this.Size = new System.Drawing.Size(1158, 901);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pnHost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pairs a registered view type with its control, which is created on first request and
        /// then reused.
        /// </summary>
        private class ViewEntry
        {
            private string name;

            private Type type;

            private Control control;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public Type Type
            {
                get { return type; }
                set { type = value; }
            }

            public Control GetControl()
            {
                return control;
            }

            public void SetControl(Control value)
            {
                control = value;
            }
        }

    }
}

/*
 * Drives one source-control document: it picks an operations module by workflow, wires progress
 * and error reporting to it, fills the top panel and refreshes the host. Dedicated links get a
 * SourceControlModule and shared ones a SharedSourceControl. A TaskProgressPresenter over the
 * host's progress control receives task updates, while the document view receives errors.
 * StartOperation and FinishOperation must bracket each operation, toggling the busy flag and the
 * host's auto-refresh and progress. ReleaseSourceControl detaches both handlers before disposing
 * the module. ShowOptionsAndApply edits the link's options in a dialog and saves them under the
 * link id.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Resources;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using OperationsBase;
using SourceControlSettings;
using SytaTorDocumentView;
namespace SourceControlUi
{
    internal class SourceControlDocumentController
    {
        private SourceControlUi.SourceControlDocument document;
        private SourceControlProgress.TaskProgressPresenter progressPresenter;
        private ISourceControlOperations m_sc;
        /// <summary>
        /// True from construction until the first FinishOperation. StartOperation sets it again,
        /// and the delayed startup refresh does not clear it.
        /// </summary>
        private bool inProgress;
        private IDocumentHost documentHost;
        internal SourceControlDocumentController(SourceControlUi.SourceControlDocument view, IDocumentHost activity)
        {
            document = view;
            SetDocumentHost(activity);

            // The link comes from the document's model, so the view must already hold its model
            // when the controller is built.
            if (GetLinkContext().GetLinkInfo().WorkflowType == DatabaseDevelopmentModelType.Dedicated)
            {
                m_sc = new SourceControl.Integration.SourceControlModule(GetServiceContainer(), GetLinkContext());
            }
            else
            {
                m_sc = new SharedSourceControl(GetServiceContainer(), GetLinkContext());
            }

            // The presenter watches the module and is registered as its task handler, so operation
            // progress reaches the host's progress control. The view becomes the error provider.
            progressPresenter = new SourceControlProgress.TaskProgressPresenter(activity.ProgressControl, m_sc);
            m_sc.SetTaskHandler(progressPresenter);
            m_sc.SetErrorProvider(view);
            InitializeTopPanel(activity.GetTopPanel(), GetLinkContext().GetLinkInfo());
            activity.RegisterView(Devart.SytaTor.SourceControlSR.ActivityViewCaption, 4310, typeof(ActivityUi.ActivityView));
            SetInProgress(true);
            // The constructor returns at once. The refresh runs on a pool task and is passed
            // through ServiceManager.SyncInvoke rather than touching the host from that thread.
            Task.Factory.StartNew(new Action(RefreshAfterDelay));
        }
        public Devart.Shell.IIocContainer GetServiceContainer()
        {
            return document.GetIocContainer();
        }
        public global::SourceControl.LinkModels.LinkModel GetLinkContext()
        {
            return document.GetModel();
        }
        public ISourceControlOperations SourceControl
        {
            get
            {
                return m_sc;
            }
            private set
            {
                m_sc = value;
            }
        }
        public bool GetInProgress()
        {
            return inProgress;
        }
        private void SetInProgress(bool e)
        {
            inProgress = e;
        }
        private IDocumentHost GetDocumentHost()
        {
            return documentHost;
        }
        private void SetDocumentHost(IDocumentHost e)
        {
            documentHost = e;
        }
        internal void ReleaseSourceControl()
        {
            if (SourceControl != null)
            {
                // Handlers are cleared before Dispose, so the presenter and the view get no
                // further callbacks from the module.
                SourceControl.SetTaskHandler(null);
                SourceControl.SetErrorProvider(null);
                SourceControl.Dispose();
            }
        }
        internal void ShowOptionsAndApply()
        {
            ILaysenseInfo li = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (li != null)
            {
                // This check runs only when the product info implements ILaysenseInfo.
                li.ValidateLaysense(10);
            }
            using (SourceControlDocumentOptionsForm f = new SourceControlDocumentOptionsForm())
            {
                // The form edits the link's Options object directly. Its dialog result isn't
                // examined, so the save below runs after the form closes in every case.
                f.Options = GetLinkContext().Options;
                f.ShowDialog();
            }
            ((SourceControlOptions)ServiceManager.Container.Resolve<ISourceControlService>()).SaveOptions(GetLinkContext().GetLinkInfo().Id, GetLinkContext().Options);
        }
        internal void StartOperation(bool start)
        {
            SetInProgress(true);
            // The start flag marks the presenter interactive and turns on host auto-refresh.
            // FinishOperation later reads that interactive state.
            progressPresenter.SetIsInteractive(start);
            GetDocumentHost().BeginAutoRefresh(start);
        }
        internal void FinishOperation()
        {
            SetInProgress(false);
            GetDocumentHost().EndProgress();

			// The view refreshes only after an interactive operation whose tasks have all
			// completed. Otherwise the content is left as it is.
			if (progressPresenter.GetIsInteractive() && progressPresenter.AreAllTasksCompleted())
            {
                RefreshView();
            }
        }

        internal void RefreshView()
        {
            GetDocumentHost().RefreshContent();
        }
        private void InitializeTopPanel(Devart.SytaTor.SourceControl.Views.DocumentTopPanel e, IDatabaseToVersionControlLink i)
        {
            // The concrete link type is needed to reach FindConnectionSupport, which the interface
            // doesn't expose.
            DatabaseLinks.DatabaseToVersionControlLink linko = (DatabaseLinks.DatabaseToVersionControlLink)i;
            var info = linko.FindConnectionSupport();
            string ci = info.ToString();
            e.SourceLine1 = ci;
            e.SourceLine2 = i.Database;
            if (info.DataConnection.CategoryId != Guid.Empty)
            {
                e.CategoryImage = UiUtils.GetCategoryImage(info.DataConnection.CategoryId);
            }
            e.TargetLine1 = VersionControlUtils.GetVersionControlTypeDisplayName(i.RepositoryInfo.VersionControl);
            // The target line prefers the local path. When that translation is null or empty, it
            // falls back to the repository path; for example, with no local mapping the repository
            // path is shown.
            var vcp = VersionControlFactory.CreatePath(i.RepositoryInfo, i.SourceFolderPath);
            var vc = vcp.TranslatePath(null, RepositoryPathType.LocalPath);
            e.TargetLine2 = !string.IsNullOrEmpty(vc) ? vc : vcp.TranslatePath(null, RepositoryPathType.Path);

            e.SourceImage = i.WorkflowType == DatabaseDevelopmentModelType.Dedicated ? Devart.SytaTor.SourceControl.Properties.Resources.DatabaseDedicated : Devart.SytaTor.SourceControl.Properties.Resources.DatabaseShared;
            e.TargetImage = Devart.SytaTor.SourceControl.Properties.Resources.VersionControl;

            // Source tooltip lines, in order: development model, server, server version, database
            // and connection name, then the category when one is found.
            StringBuilder sb = new StringBuilder();
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipDevelopmentModel).Append(i.WorkflowType == DatabaseDevelopmentModelType.Dedicated ? Devart.SytaTor.SourceControlSR.Dedicated : Devart.SytaTor.SourceControlSR.Shared).AppendLine();
            sb.Append(Devart.SytaTor.CompareSR.TooltipProviderServer).Append(ci).AppendLine();
            sb.Append(Devart.SytaTor.CompareSR.TooltipProviderVersion).Append(info.ServerVersion).AppendLine();
            sb.Append(Devart.SytaTor.CompareSR.TooltipProviderDatabase).Append(i.Database).AppendLine();
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipConnectionName).Append(i.ConnectionName).AppendLine();
            
            // The category line needs all three: a registered ICategoryProvider, a non-empty
            // category id and a category the provider knows. It is the only line with no trailing
            // newline.
            if (((IIocContainerBuilder)GetServiceContainer()).IsRegistered<ICategoryProvider>())
            { 
                Guid category = info.DataConnection.CategoryId;
                if (category != Guid.Empty)
                {
                    var categories = GetServiceContainer().Resolve<ICategoryProvider>();
                    ICategory c = categories.GetCategory(category);
                    if (c != null)
                    {
                        sb.Append(Devart.SytaTor.CompareSR.TooltipProviderCategory).Append(c.Name);
                    }
                }
            }

            var s = new DevExpress.Utils.SuperToolTip();
            var sh = new DevExpress.Utils.ToolTipTitleItem();
            var si = new DevExpress.Utils.ToolTipItem();
            s.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            s.MaxWidth = 500;

            sh.Text = Devart.SytaTor.SourceControlSR.TopPanelToolTipTitle;
            si.Appearance.Image = e.SourceImage;
            si.Appearance.Options.UseImage = true;
            si.LeftIndent = 6;
            si.Text = sb.ToString();

            s.Items.Add(sh);
            s.Items.Add(si);

            e.SourceSuperTip = s;

            // Clearing the length reuses the builder for the target tooltip.
            sb.Length = 0;
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipDevelopmentModel).Append(i.WorkflowType == DatabaseDevelopmentModelType.Dedicated ? Devart.SytaTor.SourceControlSR.Dedicated : Devart.SytaTor.SourceControlSR.Shared).AppendLine();
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipVcType).Append(e.TargetLine1).AppendLine();
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipVcFolder).Append(e.TargetLine2).AppendLine();
            sb.Append(Devart.SytaTor.SourceControlSR.TopPanelToolTipRepositoryName).Append(i.RepositoryInfo.Name).AppendLine();

            // New tooltip objects are created because the first set is already assigned to
            // SourceSuperTip.
            s = new DevExpress.Utils.SuperToolTip();
            sh = new DevExpress.Utils.ToolTipTitleItem();
            si = new DevExpress.Utils.ToolTipItem();
            s.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            s.MaxWidth = 500;

            sh.Text = Devart.SytaTor.SourceControlSR.TopPanelToolTipTitle;
            si.Appearance.Image = e.TargetImage;
            si.Appearance.Options.UseImage = true;
            si.LeftIndent = 6;
            si.Text = sb.ToString();

            s.Items.Add(sh);
            s.Items.Add(si);

            e.TargetSuperTip = s;
        }

        private void RefreshAfterDelay()
        {
            // The half-second wait runs on the pool thread, so the UI is not blocked before the
            // first refresh.
            Thread.Sleep(500);
            ServiceManager.SyncInvoke.BeginInvoke(new Action(RefreshView), null);            
        }
    }
}

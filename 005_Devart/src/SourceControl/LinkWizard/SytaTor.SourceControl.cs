/*
 * Runs a wizard that links a database connection to a version-control repository. The constructor
 * builds the link from the connection and preselects the repository name saved in the registry by
 * the last successful run. The link page is then validated against existing links, and the wizard
 * as a whole is validated against TFS folder conflicts, with the local folder created at that
 * point. Execution first removes an unused link the user agreed to replace, then starts a
 * repository initialization operation. The Failed and Done handlers record the outcome, clean up a
 * folder the wizard created, register the new link and remember the repository.
 */
namespace SourceControl.LinkWizard
{
	using System;
    using System.ComponentModel;
	using System.Drawing;
    using System.Linq;
	using Devart.SytaTor;
	using Devart.SytaTor.SourceControl;
	using Devart.SytaTor.VersionControl;
	using Devart.SytaTor.Wizards;
	using Devart.Shell;
	using Devart.Shell.Common;
	using Devart.Shell.Utils;
	using Devart.Shell.Common.AsyncOperation;
	using Devart.Shell.Wizards;

    using DatabaseLinks;
    using LinkWizardPages;
    using RepositoryOperations;
    using VersionControlErrors;

    /// <summary>
    /// The progressService, exception and createdLocalFolder fields carry state from validation and
    /// execution into the event handlers; ExecuteAgain clears the first two before a retry.
    /// </summary>
    internal class LinkWizard2 : SytaTorWizard
	{
        private RepositoryInitializeOperation progressService;
        private Exception exception;
        /// <summary>
        /// Holds an existing link for the same login and database, found during link-page
        /// validation; DoExecuteInternal removes it before creating the new one.
        /// </summary>
        private IDatabaseToVersionControlLink link;
        /// <summary>
        /// Set only when IsWizardValid had to create the local folder, so progressService_Failed
        /// deletes folders this wizard made and never a folder that already existed.
        /// </summary>
        private string createdLocalFolder;

        public LinkWizard2(IDataConnectionSupport e)
		{
            // Do not raise an exception here, use the BeforeExecute method.
            // Exceptions make the wizard close and the wizard object to be removed from memory.
            // Avoid message boxes as well because the user will not able to see it.
            this.Name = "LinkWizard";
            this.actionText = SourceControlSR.LinkWizardActionText;
            this.Caption = SourceControlSR.LinkWizardCaption;
            this.wizardResult.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, SourceControlSR.ErrorResultDescription, SourceControlSR.LinkAgainButtonText);
            this.MinimalSizeCorrection = new System.Drawing.Point(100, -100);

            var databaseInfo = new DatabaseToVersionControlLink();
            if (e != null)
                databaseInfo.Initialize(e.ConnectionString, e.DataConnection.Name, e.Provider);

            // preselect last linked repository.
            var lastLinked = this.GetLastLinked();
            // GetLastLinked can return null or an empty string when nothing was saved; in that
            // case no repository is preselected.
            if (!string.IsNullOrEmpty(lastLinked))
            {
                var versionControlService = ServiceManager.Container.Resolve<IVersionControlService>();
                // Matches by repository name ignoring case, so a saved "Repo" still selects a
                // repository named "repo"; if none matches, the link keeps no preselected
                // repository.
                var repo = versionControlService.Repositories.FirstOrDefault(ri => string.Equals(ri.Name, lastLinked, StringComparison.InvariantCultureIgnoreCase));
                if (repo != null)
                    databaseInfo.RepositoryInfo = repo;
            }

            var data = new LinkSettingsViewModel(databaseInfo);
            this.ViewModel = data;
            data.SetDevelopmentModelType(null);
            this.ConnectionSupport = e;
        }

        public override bool Sizable
		{
			get { return true; }
		}

        public override bool IsNavigationSupported
		{
			get { return true; }
		}

        protected override bool IsAsynchronous
		{
			get { return true; }
		}

        /// <summary>
        /// Once execution has started, aborting needs the user's confirmation; if they decline, the
        /// method returns and the operation keeps running.
        /// </summary>
        public override void Abort()
		{
			if (base.ExecutionStarted)
			{
				if (!Devart.Shell.ServiceManager.Messages.AskQuestionFormatted(Window, Devart.SytaTor.SourceControlSR.QuestionToAbortLinking))
					return;
				// Requests cancellation before the base abort, so progressService_Done sees
				// CancelRequested and marks the result as a warning rather than an error.
				progressService.Cancel();
			}
			base.Abort();
		}

        public override bool IsPropertySupported(string propertyName)
		{
			return propertyName == "ProgressType"
				|| propertyName == "RepeatTextVisible"
				|| base.IsPropertySupported(propertyName);
		}

        /// <summary>
        /// Supplies the progress-bar style and the text of the button that reruns the wizard after
        /// it finishes.
        /// </summary>
        public override object GetProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "ProgressType":
                    return ProgressType.ProgressBar;
                case "RepeatTextVisible":
                    return true;
                case "RepeatText":
                    return SourceControlSR.LinkAgainButtonText;
                default:
                    return base.GetProperty(propertyName);
            }
        }

        /// <summary>
        /// Resets the per-run state so a second run starts with no recorded exception and a result
        /// description matching the one set in the constructor.
        /// </summary>
        public override void ExecuteAgain()
        {
            base.ExecuteAgain();

            this.progressService = null;
            this.exception = null;

            this.wizardResult.State = WizardResultState.Empty;
            this.wizardResult.Summary = string.Empty;
            this.wizardResult.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, Devart.SytaTor.SourceControlSR.ErrorResultDescription, Devart.SytaTor.SourceControlSR.LinkAgainButtonText);
        }

        public LinkSettingsViewModel ViewModel { get; private set; }

        /// <summary>
        /// Any link found by an earlier validation is discarded first, so only the latest check of
        /// the link page decides what DoExecuteInternal removes.
        /// </summary>
        protected override bool IsPageValid(string pageId)
        {
            this.link = null;

            if (pageId == pageLink)
            {
                if (this.ViewModel.RepositoryViewModel == null)
                    throw new MessageException(SourceControlSR.ErrorNoRepositorySelected);

                DatabaseToVersionControlLink link = this.ViewModel.GetLink();
                var scService = ServiceManager.Container.Resolve<ISourceControlService>();
                // Uses a separate connection resolved for the link's provider, so the check does
                // not touch the wizard's own ConnectionSupport; the finally block closes it even
                // when the server check throws.
                var connectionSupport = ServiceManager.GetContainer(link.Provider).Resolve<IDataConnectionSupport>();
                connectionSupport.ConnectionString = link.ConnectionString;
                connectionSupport.Open();
                try
                {
                    if (!connectionSupport.ServerInformation.IsPropertySupported("SupportsSourceControlLink"))
                        throw new MessageException(Devart.SytaTor.SourceControlSR.ServerVersionNotSupported);

                    // An existing link counts as the same database when its connection logs in
                    // equivalently and its database name matches exactly, with case significant.
                    this.link = scService.Links.FirstOrDefault(
                        l => connectionSupport.LoginEquivalentTo(l.ConnectionString) &&
                         string.Equals(l.Database, link.Database, StringComparison.Ordinal));
                }
                finally
                {
                    connectionSupport.Close();
                }
                if (this.link != null)
                {
                    // A matching link without live connection support is treated as unused, and
                    // the user may replace it; declining cancels validation. A matching link that
                    // is still connected blocks the wizard.
                    if (((DatabaseToVersionControlLink)this.link).FindConnectionSupport() == null)
                    {
                        if (!ServiceManager.Messages.AskQuestion(
                            this.Window, SourceControlSR.UnusedLinkFound))
                        {
                            throw new OperationCanceledException();
                        }
                    }
                    else
                    {
                        throw new MessageException(
                            Devart.SytaTor.SourceControlSR.DatabaseAlreadyLinked);
                    }
                }

            }

            return base.IsPageValid(pageId);
        }

        protected override void RegisterPages()
		{
			base.RegisterPage(typeof(LinkPage), pageLink, SourceControlSR.LinkWizard_LinkPage_Caption, SourceControlSR.LinkWizard_LinkPage_Description, HelpTopics.LinkWizardLinkPage);
			base.RegisterPage(typeof(global::Devart.Shell.Wizards.ProgressPage), pageProgress, Devart.SytaTor.SourceControlSR.LinkWizard_ProgressPage_Caption, global::Devart.SytaTor.SR.ProgressPage_Description, HelpTopics.LinkWizardProgressPage);
			base.RegisterPage(typeof(global::Devart.Shell.Wizards.FinishPage), pageFinish, Devart.SytaTor.SourceControlSR.LinkWizard_FinishPage_Caption, Devart.SytaTor.SourceControlSR.LinkWizard_FinishPage_Description, HelpTopics.LinkWizardFinishPage);
        }

        /// <summary>
        /// With immediate execution, this returns true only when leaving the progress page;
        /// otherwise every page may be shown.
        /// </summary>
        protected override bool CanShowPage(
            bool final, string arrivePageId, string leavePageId)
        {
            if (ImmediateExecution)
            {
                return leavePageId == pageProgress;
            }

            return true;
        }

        protected override Devart.Shell.UISequenceSteps GetUISequenceStep(string pageId)
        {
            switch (pageId)
            {
                case pageLink:
                    return UISequenceSteps.UserDefined | UISequenceSteps.Next;
                case pageProgress:
                    // The progress page becomes final only after the operation reports completion;
                    // before that, or before any operation exists, it is only marked completed.
                    if (progressService != null && progressService.HasCompleted)
                        return UISequenceSteps.PageCompleted | UISequenceSteps.Final;
                    return UISequenceSteps.PageCompleted;
                case pageFinish:
                    return UISequenceSteps.Final;
            }
            return base.GetUISequenceStep(pageId);
        }

        /// <summary>
        /// Runs after validation: an unused link kept by IsPageValid is removed first, then the
        /// operation is created and subscribed to before Start so that its Failed and Done events
        /// are not missed.
        /// </summary>
        protected override void DoExecuteInternal()
		{
			if (link != null)
			{
				ServiceManager.Container.Resolve<ISourceControlService>().RemoveLink(this.link);
				link = null;
			}

            var repository = ViewModel.GetLink().RepositoryInfo;
            this.progressService = new RepositoryInitializeOperation(ServiceManager.Container, repository);
			this.subscribeForProgressServiceEvents(true);
			this.initializeLog(true);

			progressService.Start(false);
		}

		#region Handlers

        /// <summary>
        /// Pass true before starting an operation and false from the Done handler, so a rerun with
        /// a new operation does not leave handlers attached to the old one.
        /// </summary>
        private void subscribeForProgressServiceEvents(bool subscribe)
        {
            if (subscribe)
            {
                this.progressService.Failed += this.progressService_Failed;
                this.progressService.Done += this.progressService_Done;
            }
            else
            {
                this.progressService.Failed -= this.progressService_Failed;
                this.progressService.Done -= this.progressService_Done;
            }
        }

        /// <summary>
        /// Decides the outcome in priority order: a recorded exception gives Error, an abort or
        /// cancel request gives Warning, and anything else counts as success.
        /// </summary>
        private void progressService_Done(object sender, AsyncOperationEventArgs e)
        {
            this.subscribeForProgressServiceEvents(false);
            bool succeeded = false;
            if (this.exception != null)
            {
                this.wizardResult.State |= WizardResultState.Error;
            }
            else if (this.Aborted || ((IAsyncOperation)sender).CancelRequested)
            {
                this.wizardResult.State |= WizardResultState.Warning;
            }
            else
            {
                succeeded = true;
            }

            // Logging runs before the link is added, so the output shows the initialization result
            // even if registering the link later throws.
            this.initializeLog(false);

            if (succeeded)
            {
                var link = this.ViewModel.GetLink();
                var scService = ServiceManager.Container.Resolve<ISourceControlService>();
                scService.AddLink(link);

                // Stores the repository name so the next wizard opened under this Name preselects
                // it through GetLastLinked.
                this.saveLast(link.RepositoryInfo.Name);

                // Only under Visual Studio does the database node in the connection hierarchy get
                // its status refreshed, and only when the path expands to a node.
                if (ServiceManager.Shell.IdeType == IdeType.VisualStudio)
                {
                    IDbObject database = this.ConnectionSupport.CreateObjectByType(link.Database, true, false, true, null, new string[] { "Database" });
                    var node = this.ConnectionSupport.Hierarchy.ExpandPath(database.GetPath(), false, false, true);
                    if (node != null)
                        this.ConnectionSupport.Hierarchy.UpdateNodeStatus(node);
                }
                ServiceManager.Commands.InvokeCommand("NewSourceControlDocument", "SourceControl", link);
            }

            this.OnExecutionDone(new WizardExecutionDoneEventArgs(this.exception, succeeded));
            // Version-control exceptions and failures are shown only through the wizard result and
            // output; other exceptions are also passed to the shared handler.
            if (this.exception != null && !(this.exception is VersionControlException || this.exception is VersionControlFailure))
            {
                // This method changes the current selected node, to prevent the selection from changing, we need to handle the exception in this way
                ServiceManager.HandleExceptionThreadSafe(this, this.exception);
            }
        }

        /// <summary>
        /// Cancellation is not recorded as an error: an OperationCanceledException or a pending
        /// cancel request leaves exception null, so Done reports a warning.
        /// </summary>
        private void progressService_Failed(object sender, AsyncExceptionEventArgs e)
        {
            if (e.Exception != null && !(e.Exception is OperationCanceledException || this.progressService.CancelRequested))
                this.exception = e.Exception;

            // The field is cleared before deletion so the same folder is never deleted twice; when
            // no folder was created it is null, Directory.Exists returns false and nothing is
            // deleted.
            var localFolder = this.createdLocalFolder;
            this.createdLocalFolder = null;
            try
            {
                if (System.IO.Directory.Exists(localFolder))
                    System.IO.Directory.Delete(localFolder, true);
            }
            catch (Exception x)
            {
                // A failure to delete the folder is traced and swallowed so it cannot hide the
                // original failure.
                Tracer.WriteException(x);
            }
        }

        /// <summary>
        /// Pass true when the operation starts and false when it ends; the end branch also fills
        /// the wizard result summary and description.
        /// </summary>
        private void initializeLog(bool begin)
        {
            if (begin)
            {
                // The output window is brought forward only for a modal wizard.
                if (this.IsModal)
                {
                    ServiceManager.Output.Window.Activate();
                }
                ServiceManager.Output.SetScroll("General", true);
                ServiceManager.Output.OutputString("General", string.Format(System.Globalization.CultureInfo.CurrentCulture, Devart.SytaTor.SourceControlSR.InitializingRepository, this.ViewModel.RepositoryViewModel.Name), false);
            }
            else
            {
                if (this.exception != null)
                {
                    ServiceManager.Output.OutputString("General", this.exception.Message, false);
                    this.wizardResult.Summary = Devart.SytaTor.SourceControlSR.LinkWizard_FailMsg;
                    // The error message is prepended to the existing description, which already
                    // tells the user to run the link again.
                    this.wizardResult.Description = this.exception.Message + Environment.NewLine + this.wizardResult.Description;
                }
                else if (this.progressService.CancelRequested)
                {
                    ServiceManager.Output.OutputString("General", global::Devart.SytaTor.SR.UserAbort, false);
                    this.wizardResult.Summary = global::Devart.SytaTor.SR.UserAbort;
                }
                else
                {
                    ServiceManager.Output.OutputString("General", string.Format(System.Globalization.CultureInfo.CurrentCulture, Devart.SytaTor.SourceControlSR.RepositoryInitializationDone, this.ViewModel.RepositoryViewModel.Name), false);
                }
            }
        }

        #endregion Handlers

        #region Helpers

        /// <summary>
        /// Runs the base checks, then the TFS folder conflict check, then creates the local folder,
        /// and finally validates the repository settings.
        /// </summary>
        protected override bool IsWizardValid()
        {
            if (!base.IsWizardValid())
                return false;

            IRepositoryInfo repositoryInfo = this.ViewModel.GetLink().RepositoryInfo;
            string localFolder = ViewModel.GetLocalFolder();
            if (repositoryInfo.VersionControl == VersionControlType.Tfs)
            {
                var scService = ServiceManager.Container.Resolve<ISourceControlService>();
                var repo = (TfsRepositoryInfo)repositoryInfo;
                foreach (var link in scService.Links)
                {
                    if (link.RepositoryInfo.VersionControl == VersionControlType.Tfs)
                    {
                        var otherRepo = (TfsRepositoryInfo)link.RepositoryInfo;
                        // Server URIs are compared as absolute URIs ignoring case, and remote
                        // folders ignoring case, so a folder "$/Db" on a server conflicts with an
                        // existing link to "$/db" on the same server.
                        if (Uri.Compare(repo.ServerUri, otherRepo.ServerUri, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0 &&
                            string.Equals(otherRepo.RemoteFolder, repo.RemoteFolder, StringComparison.OrdinalIgnoreCase)
                            )
                        {
                            throw new MessageException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Devart.SytaTor.SourceControlSR.RemoteFolderAlreadyUsed, link.ConnectionName, link.Database));
                        }
                    }
                }
            }

            try
            {
                // The folder is remembered only if this call created it, so a failure handler
                // deletes only what the wizard made; creation errors are rethrown as a
                // MessageException carrying their text.
                if (!System.IO.Directory.Exists(localFolder))
                {
                    System.IO.Directory.CreateDirectory(localFolder);
                    this.createdLocalFolder = localFolder;
                }
            }
            catch (Exception x)
            {
                throw new MessageException(x.Message, x);
            }

            UIUtils.ValidateRepositoryInfo(repositoryInfo);

            return true;
        }

        #region Registry

        /// <summary>
        /// Writes under the shell's current-user registry root plus "Dialogs\" and the wizard Name,
        /// the same key GetLastLinked reads; errors are traced, not thrown.
        /// </summary>
        private void saveLast(string name)
        {
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot(Microsoft.Win32.RegistryHive.CurrentUser) + @"Dialogs\" + this.Name);
                if (key == null)
                    return;
                key.SetValue("LastLinkedRepository", name);
            }
            catch (Exception x)
            {
                Tracer.WriteException(x);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }

        /// <summary>
        /// CreateSubKey opens the key, creating it if absent; the result is null when the value is
        /// missing or is not a string, and empty when the key cannot be opened or an error occurs.
        /// </summary>
        private string GetLastLinked()
        {
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot(Microsoft.Win32.RegistryHive.CurrentUser) + @"Dialogs\" + this.Name);
                return key == null ? string.Empty : key.GetValue("LastLinkedRepository") as string;
            }
            catch (Exception x)
            {
                Tracer.WriteException(x);
                return string.Empty;
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }

        #endregion Registry

        #endregion Helpers

        /// <summary>
        /// Page identifiers shared by RegisterPages, IsPageValid, CanShowPage and
        /// GetUISequenceStep; they must stay identical across those methods.
        /// </summary>
        private const string pageLink = "LinkPageId";
        private const string pageProgress = "PageProgress";
        private const string pageFinish = "PageFinish";
    }
}

/*
 * Drives a five-page SQL Server trace setup wizard in which every page shares one
 * TraceWizardController. Page validation checks the controller's connection, events and filters
 * state. When the settings can be applied but no session exists yet, IsWizardValid starts a
 * BackgroundWorker that builds and connects a TraceSession off the UI thread. The worker's
 * completion handler stores the session and calls DoExecute, which creates or updates the
 * ProfilerDocument and shows the trace. Abort cancels the worker and resets the controller, and
 * the completion handler returns early on cancellation or when the controller reports it is
 * loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer.Trace.Views;
using Devart.SytaTor.Wizards;
using static Devart.Shell.ServiceManager;
using Devart.SytaTor.SqlServer;
using Presentation;
using WizardPages;

namespace SqlTraceWizards
{
	internal class ProfilerWizard : SytaTorWizard
	{
		/// <summary>
		/// Builds and connects the trace session asynchronously; it supports cancellation, but the
		/// flag is only read after Connect returns.
		/// </summary>
		private BackgroundWorker _backgroundWorker;
		/// <summary>
		/// Set once the General page has been validated, after which Abort asks for confirmation
		/// while no document exists; it is never cleared in this class.
		/// </summary>
		private bool _generalPageStateLoaded;
		/// <summary>
		/// Trace file name for which database names were last loaded; null forces a load on the
		/// next General validation.
		/// </summary>
		private string _traceFileName;
		private TraceWizardController _controller;
		/// <summary>
		/// Connected session produced by the worker; it stays null until the first successful run,
		/// and while it is null IsWizardValid starts the worker.
		/// </summary>
		private TraceSession _session;
		/// <summary>
		/// Created on the first execution and reused by later ones.
		/// </summary>
		private ProfilerDocument _document;

		public ProfilerWizard(IIocContainer iocContainer, Devart.SytaTor.IDataConnection currentDataConn, ProfilerLaunchArgs launchArgs)
			: base(iocContainer)
		{
			base.Caption = SqlTraceSR.ProfilerWizardCaption;
			base.Provider = ProductInfo.SqlServer;
			ValidateLaysense(ProductInfo.SqlServer);

			actionText = WizardSR.WizardExecuteBtnText;
			this.HeaderImage = MiscUtils.GetImage(Assembly.GetExecutingAssembly(), "ProfileServerEvents.png");

			// The controller is set before the connection is handed to its trace settings, and
			// ViewPage reads it through Controller().
			this.SetController(new TraceWizardController(this, launchArgs));
			this.Controller().GetTraceSettings().SetConnection(currentDataConn);

			// A trace file in the launch arguments seeds the remembered trace file name, so the
			// first General page check can compare against it.
			if (launchArgs != null && launchArgs.IsTraceFileUsed())
				this._traceFileName = launchArgs.GetTraceFileName();

			if (WinUtils.SystemHasLargeFonts)
				MinimalSizeCorrection = new Point(180, 60);

			this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this._backgroundWorker.WorkerSupportsCancellation = true;
			this._backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
			this._backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
		}

		public TraceWizardController Controller()
		{
			return _controller;
		}

		private void SetController(TraceWizardController value)
		{
			_controller = value;
		}

		public TraceSession Session()
		{
			return _session;
		}

		private void SetSession(TraceSession value)
		{
			_session = value;
		}

		public ProfilerDocument Document()
		{
			return _document;
		}

		public void SetDocument(ProfilerDocument value)
		{
			_document = value;
		}

		public override bool IsNavigationSupported
		{
			get { return true; }
		}

		protected override bool AllowNavigation
		{
			get { return Controller().GetConnection() != null; }
		}

		public override bool Sizable
		{
			get { return true; }
		}

		protected override bool IsAsynchronous
		{
			get { return true; }
		}

		#region Helper Methods

		/// <summary>
		/// Disables navigation and shows the wait overlay on the current page before running the
		/// worker; RunWorkerCompleted undoes both. RunWorkerAsync throws InvalidOperationException
		/// if the worker is already busy.
		/// </summary>
		internal void StartWork()
		{
			this.Controller().SetNavigationEnabled(false);
			IWizardStep waitControl = this.Controller().GetCurrentPageView();
			WaitControlExtension.BeginWaiting((IWaitContainer)waitControl);
			this._backgroundWorker.RunWorkerAsync(this.Controller());
		}

		/// <summary>
		/// Returns the page's first child as its step view, matching ViewPage, which adds its view
		/// as its only control; null when the page is missing, empty or its first child isn't a
		/// step.
		/// </summary>
		internal IWizardStep GetPageView(string wizardPageName)
		{
			WizardPage wizardPage = GetPage(wizardPageName);
			if ((wizardPage == null) || (wizardPage.Controls.Count == 0))
			{
				return null;
			}
			return (wizardPage.Controls[0] as IWizardStep);
		}

		/// <summary>
		/// Same lookup as GetPageView, reporting only whether a step view is present.
		/// </summary>
		internal bool HasPageView(string wizardPageName)
		{
			WizardPage wizardPage = GetPage(wizardPageName);
			if ((wizardPage == null) || (wizardPage.Controls.Count == 0))
			{
				return false;
			}
			return (wizardPage.Controls[0] is IWizardStep);
		}

		#endregion

		#region Wizard Members

		protected override void Abort(bool bForce)
		{
			// Confirmation is asked when work is pending (worker running or unsaved controller
			// changes) or when General was validated but no document was created; declining keeps
			// the wizard open.
			if (IsBusy || (Document() == null && _generalPageStateLoaded))
			{
				if (!Messages.AskQuestion(Window, DbStringsRes.AbortWizard))
					return;
			}

			if (this._backgroundWorker.IsBusy)
				this._backgroundWorker.CancelAsync();

			// The controller is reset even while the worker is still running; the completion
			// handler checks IsLoaded and returns early when it is set.
			this.Controller().MarkLoadedAndReset();

			base.Abort(bForce);
		}

		protected override bool CanExecuteNow()
		{
			// On the General page, execution needs either a model or an active template.
			if (CurrentPageId == "General" && Controller().GetModel() == null && !Controller().IsTemplateActive()) return false;

			return Controller().CanApplySettings();
		}

		protected override bool IsWizardValid()
		{
			// While the connection is busy or a trace runs, navigation is recorded as pending
			// instead of proceeding.
			if (Controller().IsConnectionBusy() || Controller().IsRunning())
			{
				Controller().SetPendingNavigation(true);
				return false;
			}

			if (Controller().CanApplySettings())
			{
				// First pass: with no session, the worker is started and false returned; the
				// completion handler later stores the session and calls DoExecute.
				if (Session() == null)
				{
					StartWork();
					return false;
				}
				return true;
			}
			return false;
		}

		protected override bool PreExecute()
		{
			TraceWizardController par = this.Controller();

			if (par.IsConnectionBusy() || par.IsRunning())
				return false;

			// At least one event must be checked. Filter and option edits are accepted into the
			// model before the filters are validated, so validation sees the latest input.
			if (par.GetEventsPanel().HasCheckedEvents())
			{
				par.GetFiltersPanel().AcceptModelChanges();
				par.GetOptionsPanel().AcceptModelChanges();

				if (this.Controller().GetFiltersPanel().AreAllFiltersValid())
					return true;
				else
				{
					Messages.ShowError(Window, SqlTraceSR.CorrectXEventFilter);
					return false;
				}
			}
			else
			{
				Devart.Shell.ServiceManager.Messages.ShowError(Window, SqlTraceSR.SelectXEvent);
				return false;
			}
		}

		protected override void DoExecuteInternal()
		{
			// The first run creates the document; later runs reuse it and push the controller into
			// it only while it is still new.
			if (this.Document() == null)
			{
				SetDocument((ProfilerDocument)Documents.CreateDocument(ProfilerDocument.CreateDocumentType(Controller()), "Design",
					new Guid("BC8D980D-7B02-493A-B551-F9D4EBD5FFC0"), true, null, null, null));
			}
			else if (this.Document().IsNew)
			{
				this.Document().UpdateController(Controller());
			}

			// Each execution hands the current session and controller to the document before
			// showing the trace.
			this.Document().SetCurrentWorkArea(Session(), this.Controller());
			this.Document().ShowTrace();
		}

		protected override void AfterWork(bool completed)
		{
			base.AfterWork(completed);

			if (completed)
			{
				ProfilerDocument document = Document();
				// Only a document without a window gets one, so running again doesn't open a
				// second window.
				if ((document != null) && (document.Window == null))
				{
					Windows.CreateDocumentWindow(document);
				}
			}
		}
		#endregion

		#region Wizard Pages
		protected override void RegisterPages()
		{
			this.RegisterPage(typeof(ViewPage<GeneralView>), "General", SqlTraceSR.ProfilerGeneralPageCaption, SqlTraceSR.ProfilerGeneralPageDescription, PageIcons.SqlTraceSrcGenerelPageIcon);
			this.RegisterPage(typeof(ViewPage<EventsView>), "Events", SqlTraceSR.ProfilerEventsPageCaption, SqlTraceSR.ProfilerEventsPageDescription, PageIcons.SqlTraceSrcEventsPageIcon);
			this.RegisterPage(typeof(ViewPage<ActionsView>), "Actions", SqlTraceSR.ProfilerActionsPageCaption, SqlTraceSR.ProfilerActionsPageDescription, PageIcons.SqlTraceSrcActionsPageIcon);
			this.RegisterPage(typeof(ViewPage<FiltersView>), "Filters", SqlTraceSR.ProfilerFiltersPageCaption, SqlTraceSR.ProfilerFiltersPageDescription, PageIcons.SqlTraceSrcFiltersPageIcon);
			this.RegisterPage(typeof(ViewPage<ColumnsView>), "Columns", SqlTraceSR.ProfilerColumnsPageCaption, SqlTraceSR.ProfilerColumnsPageDescription, PageIcons.SqlTraceSrcColumnsPageIcon);
		}

		protected override bool CanShowPage(bool ignoreMyDocument, string serverName, string id)
		{
			// In immediate execution no page is shown, including those the base class would allow.
			if (base.ImmediateExecution)
			{
				return false;
			}
			switch (id)
			{
				case "General":
				case "Events":
				case "Actions":
				case "Filters":
				case "Columns":
					return true;
				default:
					return base.CanShowPage(ignoreMyDocument, serverName, id);
			}
		}

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			switch (pageId)
			{
				// Columns is the last page and offers only Back and Execute, even in immediate
				// execution, because this case is checked first.
				case "Columns":
					return UISequenceSteps.Back | UISequenceSteps.Execute;
			}
			if (base.ImmediateExecution)
			{
				return UISequenceSteps.Execute;
			}
			return (base.GetUISequenceStep(pageId));
		}

		protected override bool IsPageValid(string pageId)
		{
			// Checks run in order: a busy worker blocks every page, a running trace allows every
			// page, a busy connection allows only General, and after that a supported connection
			// is required.
			if (_backgroundWorker.IsBusy)
			{
				return false;
			}
			if (Controller().IsRunning())
			{
				return true;
			}
			if (Controller().IsConnectionBusy())
			{
				if (string.Equals(pageId, "General", StringComparison.Ordinal))
				{
					return true;
				}
				return false;
			}

			if (Controller().GetConnection() == null || !Controller().GetTraceSettings().IsConnectionSupported(Controller().GetConnection()))
				return false;

			switch (pageId)
			{
				case "General":
				{
					this._generalPageStateLoaded = true;
					// tracingEvents is true when no file name is remembered or the current
					// TraceFileName differs ordinally from it; an unchanged name passes false.
					bool tracingEvents = (this._traceFileName != null) ? !(string.CompareOrdinal(this._traceFileName, Controller().GetTraceSettings().TraceFileName) == 0) : true;

					if (Controller().GetTraceSettings().LoadDatabaseNames(tracingEvents))
					{
						// Remembered only after a successful load, so a failed load is retried on
						// the next check.
						this._traceFileName = Controller().GetTraceSettings().TraceFileName;
						return true;
					}

					return false;
				}

				case "Events":
				{
					// With the group inactive the page is valid without any checked event.
					if (!Controller().GetEventsPanel().IsActivateGroup())
						return true;

					return Controller().GetEventsPanel().HasCheckedEvents();
				}

				case "Filters":
					return Controller().GetFiltersPanel().AreAllFiltersValid();
			}
			return true;

		}
		#endregion

		#region EventHandlers
		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a pool thread; the controller arrives as the argument, while the connection
			// and rollover settings are read through Controller(), the same instance.
			TraceWizardController par = (TraceWizardController)e.Argument;
			TraceSession session = par.BuildSessionData();
			session.Connect(Controller().GetConnection().ConnectionSupport.ConnectionString, Controller().CreateRolloverSettings());
			e.Result = session;
			// Cancellation is sampled only after Connect returns; when it is pending, the
			// completion handler discards the session.
			e.Cancel = ((BackgroundWorker)sender).CancellationPending;
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Cancelled or reset runs return before the wait overlay is ended and navigation
			// re-enabled.
			if (e.Cancelled)
			{
				return;
			}

			if (Controller().IsLoaded())
				return;

			IWizardStep waitControl = this.Controller().GetCurrentPageView();

			WaitControlExtension.EndWaiting((IWaitContainer)waitControl);

			Controller().SetNavigationEnabled(true);

			if (e.Error == null)
			{
				// With the session stored, a later IsWizardValid call returns true instead of
				// restarting the worker.
				this.SetSession((TraceSession)e.Result);

				this.DoExecute();
				this.OnExecutionDone(new WizardExecutionDoneEventArgs(null, true));
			}
			else
			{
				// Errors from BuildSessionData or Connect arrive here; the session stays unset, so
				// a retry builds a new one.
				this.Controller().ShowErrorDialog(this.Controller().GetCurrentPageView(), e.Error);
			}
		}

		/// <summary>
		/// True while the worker runs or the controller has unsaved changes; only Abort reads it.
		/// </summary>
		private bool IsBusy
		{
			get
			{
				if (_backgroundWorker.IsBusy)
					return true;

				return this.Controller().HasAnyChanges();

			}
		}

		#endregion
	}
}

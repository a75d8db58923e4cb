/*
 * Runs a wizard that installs a test framework into one database over a SQL Server connection. The
 * static Execute entry point sets ConnectionSupport and Database, and each setter recomputes the
 * Next button from IsValid, which also gates the page, wizard and execution checks. Execution is
 * asynchronous: DoExecuteInternal disables Cancel, awaits the repository install while relaying
 * its progress, then fills wizardResult with success or failure text and raises OnExecutionDone.
 */
namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
	using System;
	using System.Windows.Forms;

	using Devart.Data.SqlServer;
	using Devart.Shell;
	using Devart.Shell.Common.Utils;
	using Devart.Shell.Utils;
	using Devart.Shell.Wizards;

	using Devart.SytaTor.SqlServer;
	using Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages;
	using Devart.SytaTor.Utils;
	using Devart.SytaTor.Wizards;

	using FinishPage = Devart.Shell.Wizards.FinishPage;
	using ProgressPage = Devart.Shell.Wizards.ProgressPage;

	internal class InstallTestFrameworkWizard : SytaTorWizard
	{
		/// <summary>
		/// These page ids are used by both RegisterPages and GetUISequenceStep, so the two must
		/// stay in step.
		/// </summary>
		private const string TargetPage = "TargetPage";
		private const string ProgressPage = "ProgressPage";
		private const string FinishPage = "FinishPage";

		private ITestRepository testRepository;
		private string database;

		/// <summary>
		/// Private, so instances come only from the static Execute; the repository is fetched once
		/// here and used for the install.
		/// </summary>
		private InstallTestFrameworkWizard()
		{
			Name = "InstallTestFrameworkWizard";
			testRepository = ServiceManager.GetService<ITestRepository>();
			actionText = TestSupportSR.InstallTestFrameworkAction;
			allowBackOut = false;
			needsNavigationButtons = false;
			Provider = Constants.SqlProviderId;
			Caption = TestSupportSR.InstallTestFrameworkCaption;
			HeaderImage = MiscUtils.GetImage(GetType().Assembly, "InstallFramework.png");
		}

		#region Properties

		/// <summary>
		/// True only with a non-null connection that FrameworkUtils accepts and a non-empty
		/// database; a null connection or "" database keeps Next disabled.
		/// </summary>
		public bool IsValid
		{
			get { return ConnectionSupport != null && FrameworkUtils.IsSupportedConnection(ConnectionSupport) && !string.IsNullOrEmpty(Database); }
		}

		#endregion

		#region Interface

		/// <summary>
		/// The product-info check runs only when the shell's product info implements ILaysenseInfo;
		/// the initializer then sets the connection before the database, each setter refreshing
		/// Next.
		/// </summary>
		public static WizardResult Execute(IDataConnectionSupport connectionSupport, string database)
		{
			var ls = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
			if (ls != null)
			{
				ls.ValidateLaysense(0);
			}
			var wizard = new InstallTestFrameworkWizard
				{
					ConnectionSupport = connectionSupport,
					Database = database
				};
			return wizard.Execute();
		}

		#endregion

		public override IDataConnectionSupport ConnectionSupport
		{
			get
			{
				return base.ConnectionSupport;
			}
			set
			{
				base.ConnectionSupport = value;
				SetButtonsState(WizardButtons.Next, IsValid);
			}
		}

		internal string Database
		{
			get { return database; }
			set
			{
				// Equal values are ignored, so the button state is only refreshed on a real
				// change.
				if (value != database)
				{
					database = value;
					SetButtonsState(WizardButtons.Next, IsValid);
				}
			}
		}

		internal ITestRepository Repository
		{
			get { return testRepository; }
		}

		/// <summary>
		/// Relays install progress as wizard progress, cutting the value to an int, always with the
		/// same installing text.
		/// </summary>
		private void sourceServer_ProgressChanged(object sender, ProgressEventArgs args)
		{
			OnProgress(new WizardProgressEventArgs((int)args.Progress, TestSupportSR.InstallingTestFramework));
		}

		#region Overrides

		/// <summary>
		/// Being async void, it reports its outcome only through wizardResult and OnExecutionDone,
		/// not through a return value.
		/// </summary>
		protected override async void DoExecuteInternal()
		{
			SimpleProgressTarget progressTarget = new SimpleProgressTarget();
			progressTarget.ProgressChanged += sourceServer_ProgressChanged;
			bool error = false;
			string errorDescription = TestSupportSR.InstallTestFrameworkFailedDescription;
			try
			{
				// Cancel stays disabled while the install runs; the finally block enables it again
				// whether the install succeeds or throws.
				SetButtonsState(WizardButtons.Cancel, false);
				RepositoryResult result = await Repository.InstallFramework(ConnectionSupport, Database, progressTarget);
				// Assigns IsError to error and tests it in one step.
				if (error = result.IsError)
				{
					// Database errors use ErrorText if present, else the exception message, else
					// the default text; other errors are rethrown into the catch so the service
					// manager traces and handles them.
					if (result.Exception is System.Data.Common.DbException)
					{
						string message = (!string.IsNullOrEmpty(result.ErrorText) ? result.ErrorText : result.Exception != null ? result.Exception.Message : errorDescription);
						errorDescription = message;
					}
					else
					{
						// show an unknown error in the standard way
						throw result.Exception;
					}
				}
			}
			catch (Exception ex)
			{
				// A thrown error keeps the default failure description.
				error = true;
				ServiceManager.TraceException(this, ex);
				ServiceManager.HandleException(this, ex);
			}
			finally
			{
				SetButtonsState(WizardButtons.Cancel, true);
			}

			if (error)
			{
				wizardResult.State = WizardResultState.InternalError;
				wizardResult.Summary = TestSupportSR.InstallTestFrameworkFailed;
				wizardResult.Description = errorDescription;
			}
			else
			{
				wizardResult.State = WizardResultState.Success;
				wizardResult.Summary = TestSupportSR.InstallTestFrameworkSucceded;
				wizardResult.Description = string.Format(TestSupportSR.InstallTestFrameworkDescription, FrameworkUtils.FrameworkVersion);
			}
			// Raised only after wizardResult is fully set for either outcome.
			OnExecutionDone(new WizardExecutionDoneEventArgs());
		}

		/// <summary>
		/// Page order never blocks navigation; the IsValid checks do the gating.
		/// </summary>
		protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			return true;
		}

		protected override bool IsPageValid(string pageId)
		{
			return IsValid;
		}

		protected override bool IsWizardValid()
		{
			return IsValid;
		}

		protected override bool CanExecuteNow()
		{
			return IsValid;
		}

		protected override bool IsAsynchronous
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// FinishPage and any other id fall through to the base mapping.
		/// </summary>
		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			switch (pageId)
			{
				case TargetPage:
					return UISequenceSteps.Page;
				case ProgressPage:
					return UISequenceSteps.Progress;
				default:
					return base.GetUISequenceStep(pageId);
			}
		}

		protected override void RegisterPages()
		{
			RegisterPage(typeof(TargetPage), TargetPage, TestSupportSR.TargetPage, TestSupportSR.TargetPageDescription, DbHelpKeywords.InstallTestFrameworkTargetPage);
			RegisterPage(typeof(ProgressPage), ProgressPage, TestSupportSR.InstallProgressPage, TestSupportSR.InstallProgressPageDescription, DbHelpKeywords.InstallTestFrameworkProgressPage);
			RegisterPage(typeof(FinishPage), FinishPage, TestSupportSR.InstallTestFrameworkCaption, string.Empty, DbHelpKeywords.InstallTestFrameworkFinishPage);
		}

		#endregion
	}
}

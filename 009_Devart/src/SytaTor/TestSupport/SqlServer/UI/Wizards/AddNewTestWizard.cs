/*
 * Adds a named test procedure to a test class in a database, first making sure a compatible test
 * framework is installed there. The static Execute builds the wizard, runs it, and opens the
 * created test only when the run ends successfully. The run itself happens in DoExecuteInternal,
 * which loads the database model and asks the user whether to install or update the framework. If
 * needed and agreed, it installs the framework, then ensures the class exists through AddTestClass
 * and creates the procedure through CreateTestProcedure. Repository errors are written into
 * wizardResult by ProccessAddTestError, and the created test is kept in resultCreateTest so
 * PostExecute can open it afterwards.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;

using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;

using Devart.SytaTor.Utils;
using Devart.SytaTor.SqlServer;

using Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
	internal class AddNewTestWizard : DynamicFinishPageWizard
	{
		#region Constants

		const string AddTestPage = "AddTestPage";
		const string ProgressPage = "ProgressPage";
		const string FinishPage = "FinishPage";

		/// <summary>
		/// Weights given to the three sub-progress targets created in DoExecuteInternal; 0.6 + 0.1
		/// + 0.3 adds up to 1.0 across framework install, class creation and test creation.
		/// </summary>
		const double FrameworkFactor = 0.6;
		const double TestClassFactor = 0.1;
		const double TestFactor = 0.3;

		#endregion Constants

		#region Fields

		ITestRepository testRepository;
		string database;
		string testName;
		string className;

		/// <summary>
		/// Set by CreateTestProcedure and read by PostExecute after the wizard has returned; it
		/// stays null when test creation never ran.
		/// </summary>
		RepositoryResult<IDbObjectModel> resultCreateTest;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Private, so instances come only from the static Execute; the schema name is used as the
		/// test class name, and TestName is left unset here.
		/// </summary>
		private AddNewTestWizard(IDataConnectionSupport connectionSupport, string database, string schemaName)
		{
			TrialChecks.Check();

			this.ConnectionSupport = connectionSupport;
			this.Database = database;
			this.ClassName = schemaName;

			// Resolved once and used for every database call through the Repository property.
			this.testRepository = ServiceManager.GetService<ITestRepository>();

			this.Name = "AddNewTestWizard";

			this.allowBackOut = false;
			this.needsNavigationButtons = false;

			this.Provider = Constants.SqlProviderId;
			this.actionText = TestSupportSR.AddTestAction;
			this.Caption = TestSupportSR.AddNewTestCaption;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Backs IsPageValid, IsWizardValid and CanExecuteNow, so the wizard cannot run until a
		/// supported connection, database, test name and class name are all present; TestName must
		/// be assigned after construction.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.ConnectionSupport != null
					&& FrameworkUtils.IsSupportedConnection(this.ConnectionSupport)
					&& !string.IsNullOrEmpty(this.Database)
					&& !string.IsNullOrEmpty(this.TestName)
					&& !string.IsNullOrEmpty(this.ClassName);
			}
		}

		public override bool Sizable
		{
			get
			{
				return true;
			}
		}

		internal string Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}
		}

		internal string TestName
		{
			get
			{
				return testName;
			}
			set
			{
				testName = value;
			}
		}

		internal string ClassName
		{
			get
			{
				return className;
			}
			set
			{
				className = value;
			}
		}

		internal ITestRepository Repository
		{
			get
			{
				return this.testRepository;
			}
		}

		#endregion Properties

		#region Methods
		protected override bool IsAsynchronous
		{
			get { return true; }
		}

		public static void Execute(IDataConnectionSupport connectionSupport, string database, string schemaName)
		{
            ILaysenseInfo productInfo = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (productInfo != null)
                productInfo.ValidateLaysense(0);

			AddNewTestWizard wizard = new AddNewTestWizard(connectionSupport, database, schemaName);

			// Only a Successful state leads to PostExecute, so failed or declined runs never try
			// to open a test.
			WizardResult result = wizard.Execute();
			if (result.State == WizardResultState.Successful)
				wizard.PostExecute();
		}

		private bool AskQuestion(string message)
		{
			return ServiceManager.Messages.AskQuestion(ServiceManager.MainWindow, message);
		}

		private string Format(string message, params object[] args)
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, message, args);
		}

		/// <summary>
		/// Has no effect on a successful result. On error it picks a description in this order: the
		/// error text, then the exception message, then a generic message formatted with the test
		/// name. It then reports execution done, carrying the exception.
		/// </summary>
		private void ProccessAddTestError(RepositoryResult repositoryResult)
		{
			if (repositoryResult.IsError)
			{
				wizardResult.State = WizardResultState.Failed;
				wizardResult.Summary = TestSupportSR.CreateTestFailed;
				if (!string.IsNullOrEmpty(repositoryResult.ErrorText))
					wizardResult.Description = repositoryResult.ErrorText;
				else if (repositoryResult.Exception != null)
					wizardResult.Description = repositoryResult.Exception.Message;
				else
					wizardResult.Description = Format(TestSupportSR.CreateTestFailedDescription, this.TestName);

				OnExecutionDone(new WizardExecutionDoneEventArgs(repositoryResult.Exception, false));
			}
		}

		/// <summary>
		/// Classes are matched by name ignoring case, so an existing "MyTests" satisfies a
		/// requested "mytests" and returns true without creating anything. Otherwise it creates the
		/// class and returns false on error, after ProccessAddTestError has already marked the
		/// result as failed.
		/// </summary>
		private async Task<bool> AddTestClass(IProgressTarget progressTarget)
		{
			var classes = await this.Repository.GetClasses(this.ConnectionSupport, this.Database);
			IDbObjectModel classScript = classes.FirstOrDefault(
				new Func<IDbObjectModel, bool>(delegate(IDbObjectModel model)
					{
						return string.Equals(model.Name, this.ClassName, StringComparison.OrdinalIgnoreCase);
					}));
			if (classScript != null)
				return true;

			RepositoryResult result = await this.Repository.AddTestClass(this.ConnectionSupport, this.Database, this.ClassName, progressTarget);
			ProccessAddTestError(result);
			return !result.IsError;
		}

		private async void CreateTestProcedure(IProgressTarget progressTarget)
		{
			try
			{
				RepositoryResult<IDbObjectModel> test = await this.Repository.AddTest(this.ConnectionSupport, this.Database, this.ClassName, this.TestName, progressTarget);
				// Stored before the error check so PostExecute can see the result whether creation
				// succeeded or not.
				this.resultCreateTest = test;
				ProccessAddTestError(this.resultCreateTest);

				if (!this.resultCreateTest.IsError)
				{
					this.wizardResult.State = WizardResultState.Successful;
					this.wizardResult.Summary = TestSupportSR.CreateTestSucceded;
					this.wizardResult.Description = Format(TestSupportSR.CreateTestSuccededDescription, this.TestName);
					// The form's CloseFinishPage setting is passed on, so success either closes or
					// keeps the finish page as the form dictates.
					this.OnExecutionDone(new WizardExecutionDoneEventArgs(null, this.Form.CloseFinishPage));
				}
			}
			catch (Exception ex)
			{
				// A thrown exception is shown to the user and the wizard runs again instead of
				// finishing.
				ServiceManager.Messages.ShowError(Window, ex);
				ExecuteAgain();
			}
		}

        private void PostExecute()
        {
            if (resultCreateTest != null && !resultCreateTest.IsError && resultCreateTest.Value != null)
                TestUtils.OpenTest(resultCreateTest.Value);
        }

		protected override async void DoExecuteInternal()
		{
			OnExecutionBegun(EventArgs.Empty);

			OnProgress(new WizardProgressEventArgs(1, TestSupportSR.CheckFrameworkMessage));
			TestDatabaseModel model;
			try
			{
				model = await this.Repository.GetDatabase(this.ConnectionSupport, this.Database);
			}
			catch (Exception ex)
			{
				ServiceManager.Messages.ShowError(Window, ex);
				ExecuteAgain();
				return;
			}
			bool needInstall = false;
			bool needUpdate = false;
			// Three cases: with no model, the framework must be installed and the user is asked to
			// install it. With an incompatible version, the assignment in the else-if sets
			// needInstall and the user is asked to update. With a compatible version, both flags
			// stay false and the code goes straight to class and test creation.
			if (model == null)
			{
				needInstall = true;
				needUpdate = AskQuestion(TestSupportSR.AskInstallFramework);
			}
			else if (needInstall = !FrameworkUtils.IsVersionСompatible(model.Version))
			{
				needUpdate = AskQuestion(TestSupportSR.AskUpdateFramework);
			}

			AggregateProgressTarget progressTarget = new AggregateProgressTarget();
			IProgressTarget installTestFrameworkTarget = progressTarget.CreateSubProgress(FrameworkFactor, TestSupportSR.InstallTestFramework);
			IProgressTarget addTestClassTarget = progressTarget.CreateSubProgress(TestClassFactor, TestSupportSR.CreatingTestClassMessage);
			IProgressTarget addTestTarget = progressTarget.CreateSubProgress(TestFactor, TestSupportSR.CreatingTestMessage);

			progressTarget.ProgressChanged += new EventHandler<ProgressEventArgs>(
				delegate(object sender, ProgressEventArgs args)
				{
					// Progress is truncated to int, and Data is cast to string, so sub-targets
					// need to report string data or the cast throws.
					OnProgress(new WizardProgressEventArgs((int)args.Progress, (string)args.Data));
				});

			// The framework is required but the user declined, so execution ends at once with
			// nothing created.
			if (needInstall && !needUpdate)
			{
				OnExecutionDone(new WizardExecutionDoneEventArgs(null, true));
			}
			// Install test framework.
			else if (needUpdate)
			{
				bool isInstallerFailed = false;

				string errorMessage = TestSupportSR.InstallTestFrameworkFailedDescription;
				try
				{
					// Next is disabled only while installing; finally re-enables it whether the
					// install returns or throws.
					this.SetButtonsState(WizardButtons.Next, false);
					RepositoryResult installResult = await this.Repository.InstallFramework(ConnectionSupport, this.Database, installTestFrameworkTarget);
					if (isInstallerFailed = installResult.IsError)
					{
						// Only database errors are turned into a message here; any other error is
						// rethrown into the catch, which traces it and passes it to the shell
						// handler while errorMessage keeps the generic text.
						if (!(installResult.Exception is System.Data.Common.DbException))
							throw installResult.Exception;

						if (!string.IsNullOrEmpty(installResult.ErrorText))
							errorMessage = installResult.ErrorText;
						else if (installResult.Exception != null)
							errorMessage = installResult.Exception.Message;
					}
				}
				catch (Exception ex)
				{
					isInstallerFailed = true;

					ServiceManager.TraceException(this, ex);
					ServiceManager.HandleException(this, ex);
				}
				finally
				{
					this.SetButtonsState(WizardButtons.Next, true);
				}

				if (isInstallerFailed)
				{
					this.wizardResult.State = WizardResultState.Failed;
					this.wizardResult.Summary = TestSupportSR.InstallTestFrameworkFailed;
					this.wizardResult.Description = errorMessage;
					this.OnExecutionDone(new WizardExecutionDoneEventArgs());
				}
				else
				{
					this.wizardResult.State = WizardResultState.Successful;
					// Both Summary and Description get the install-succeeded text; AddTestClass or
					// CreateTestProcedure may later replace them with their own outcome.
					this.wizardResult.Description = this.wizardResult.Summary = TestSupportSR.InstallTestFrameworkSucceded;

					if (await this.AddTestClass(addTestClassTarget))
						this.CreateTestProcedure(addTestTarget);
				}
			}
			else
			{
				if (await this.AddTestClass(addTestClassTarget))
					this.CreateTestProcedure(addTestTarget);
			}
		}

		/// <summary>
		/// Page ids registered here are the same constants that GetUISequenceStep maps to sequence
		/// steps.
		/// </summary>
		protected override void RegisterPages()
		{
			RegisterPage(
				typeof(Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages.AddTestPage),
				AddTestPage,
				TestSupportSR.AddTestPage,
				TestSupportSR.AddTestPageDescription,
				DbHelpKeywords.NewTestAddTestPage);

			RegisterPage(
				typeof(Devart.Shell.Wizards.ProgressPage),
				ProgressPage,
				TestSupportSR.AddTestProgressPage,
				TestSupportSR.AddTestProgressPageDescription,
				DbHelpKeywords.NewTestProgressPage);

			RegisterPage(
				typeof(Devart.Shell.Wizards.FinishPage),
				FinishPage,
				SR.FinishPage_Caption,
				DbStringsRes.FinishPage_Description,
				DbHelpKeywords.NewTestFinishPage);
		}

		#region Overriden members

		/// <summary>
		/// Every page transition is allowed; validity gating comes from IsPageValid and the related
		/// checks instead.
		/// </summary>
		protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			return true;
		}

		protected override bool IsPageValid(string pageId)
		{
			return this.IsValid;
		}

		protected override bool IsWizardValid()
		{
			return this.IsValid;
		}

		protected override bool CanExecuteNow()
		{
			return this.IsValid;
		}

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			switch (pageId)
			{
				case AddTestPage:
					return UISequenceSteps.Secondary;

				case ProgressPage:
					return UISequenceSteps.Object;

				case FinishPage:
					return UISequenceSteps.Result;
			}
			// Page ids other than the three registered here fall back to the base mapping.
			return base.GetUISequenceStep(pageId);
		}

		#endregion Overriden members

		#endregion Methods
	}
}

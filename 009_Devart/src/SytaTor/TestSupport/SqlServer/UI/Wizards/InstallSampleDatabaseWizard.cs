/*
 * A wizard that installs a sample database through the test repository service, using a target
 * page, a progress page and a finish page. One check, a supported connection plus a non-empty
 * Database, gates every page and the execution. DoExecuteInternal forwards repository progress as
 * wizard progress, fills wizardResult with success or the error text, and signals the end with
 * OnExecutionDone.
 */
using System;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
  internal class InstallSampleDatabaseWizard : SytaTorWizard
  {
    public string Database { get; set; }

    public InstallSampleDatabaseWizard()
    {
      this.Name = "InstallSampleDatabaseWizard";
      this.actionText = TestSupportSR.InstallTestFrameworkAction;
      this.allowBackOut = false;
      this.needsNavigationButtons = false;
			this.Provider = Constants.SqlProviderId;
			this.Caption = TestSupportSR.InstallSampleDatabaseCaption;
    } 

    protected override bool IsAsynchronous
    {
      get { return true; }
    }

    /// <summary>
    /// Being async void, this returns at the await, and the rest runs when the install task
    /// completes; callers learn of the end only through OnExecutionDone.
    /// </summary>
    protected async override void DoExecuteInternal()
		{
			// Finish stays disabled while the install runs.
			SetButtonsState(WizardButtons.Finish, false);
			SimpleProgressTarget progressTarget = new SimpleProgressTarget();
			// The handler is attached before the call so that every progress report from the
			// install reaches the wizard.
			progressTarget.ProgressChanged += progressTarget_ProgressChanged;
			RepositoryResult result = await ServiceManager.GetService<ITestRepository>().InstallSampleDatabase(ConnectionSupport, Database, progressTarget);
			if (result.IsError)
			{
				wizardResult.State = WizardResultState.Failed;
				wizardResult.Summary = TestSupportSR.InstallSampleDatabaseFailed;
				wizardResult.Description = result.ErrorText;
			}
			else
			{
				wizardResult.State = WizardResultState.Success;
				wizardResult.Summary = TestSupportSR.SampleDatabaseInstalled;
				// The description format takes the database name as its first argument.
				wizardResult.Description = string.Format(TestSupportSR.SampleDatabaseInstalledDescription, Database);
			}
			OnExecutionDone(new WizardExecutionDoneEventArgs());
		}

    /// <summary>
    /// TargetPage advances normally and ProgressPage starts the progress step; any other page,
    /// including FinishPage, uses the base behaviour.
    /// </summary>
    protected override UISequenceSteps GetUISequenceStep(string pageId)
    {
      switch (pageId)
      {
        case "TargetPage":
          return UISequenceSteps.NextStep;
        case "ProgressPage":
          return UISequenceSteps.BeginProgress;
      }
      return base.GetUISequenceStep(pageId);
    }

    protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
    {
      return true;
    }

    protected override bool IsPageValid(string pageId)
    {
      // Every page uses the whole-wizard check, so no page counts as valid until the connection
      // and database are both set.
      return IsWizardValid();
    }

    protected override bool IsWizardValid()
    {
			return ConnectionSupport != null && FrameworkUtils.IsSupportedConnection(ConnectionSupport) &&
						!string.IsNullOrEmpty(Database);
    }

    protected override bool CanExecuteNow()
    {
      return IsWizardValid();
    }
    protected override void RegisterPages()
    {
      RegisterPage(typeof(InstallSampleDatabaseTargetPage), "TargetPage", TestSupportSR.InstallSampleDatabaseCaption,
        TestSupportSR.InstallSampleDatabaseDescription, DbHelpKeywords.InstallSampleDatabaseTargetPage);

      RegisterPage(typeof(ProgressPage), "ProgressPage", TestSupportSR.InstallSampleDatabaseProgress,
        TestSupportSR.InstallSampleDatabaseProgressDescription, DbHelpKeywords.InstallSampleDatabaseProgressPage);

      RegisterPage(typeof(FinishPage), "FinishPage", TestSupportSR.InstallSampleDatabase, string.Empty,
        DbHelpKeywords.InstallSampleDatabaseFinishPage);
    }

		private void progressTarget_ProgressChanged(object sender, ProgressEventArgs args)
		{
			// The casts require Progress to hold a number and Data a string or null; Data carries
			// the message that SimpleProgressTarget passes along.
			OnProgress(new WizardProgressEventArgs((int)args.Progress, (string)args.Data));
		}
  }
}

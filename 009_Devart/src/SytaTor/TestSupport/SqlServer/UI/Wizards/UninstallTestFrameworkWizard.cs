/*
 * A wizard that removes the test framework from one database, shows only a progress page and a
 * finish page, and starts executing from its constructor. The form's Load handler disables all
 * buttons. DoExecuteInternal calls the repository's uninstall, forwards progress with a fixed
 * message, and reports failure or success through wizardResult and OnExecutionDone. On success it
 * also passes the form's CloseFinishPage flag.
 */
using System;
using Devart.Shell;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Wizards;
using System.Windows.Forms;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
	class UninstallTestFrameworkWizard : DynamicFinishPageWizard
	{
	  private IDataConnectionSupport connection;
	  private string database;

		public UninstallTestFrameworkWizard(IDataConnectionSupport connection, string database)
		{
      this.connection = connection;
		  this.database = database;

			this.Name = "UninstallTestFrameworkWizard";
			this.allowBackOut = false;
			this.needsNavigationButtons = false;
			this.Provider = Constants.SqlProviderId;
			this.actionText = TestSupportSR.UninstallTestFrameworkAction;
			this.Caption = TestSupportSR.UninstallTestFrameworkCaption;

			// Execution starts at the end of construction, after connection, database and the
			// wizard settings are assigned, because the uninstall reads them.
			this.DoExecute();
		}

		protected override bool IsAsynchronous
		{
			get
			{
				return true;
			}
		}

		protected override WizardForm CreateWizardForm()
		{
			WizardForm form = base.CreateWizardForm();
			((Form)form).Load += Form_Load;
			return form;
		}

		protected override bool CanExecuteNow()
		{
			return true;
		}

		protected async override void DoExecuteInternal()
		{
		  SimpleProgressTarget progressTarget = new SimpleProgressTarget();
		  progressTarget.ProgressChanged += progressTarget_ProgressChanged;
		  RepositoryResult result = await ServiceManager.GetService<ITestRepository>().UninstallFramework(connection, database, progressTarget);
		  if (result.IsError)
		  {
		    wizardResult.Description = result.ErrorText;
        wizardResult.Summary = TestSupportSR.UninstallFailed;
        wizardResult.State = WizardResultState.Failed;
        OnExecutionDone(new WizardExecutionDoneEventArgs());
		  }
      else
		  {
		    wizardResult.Summary = TestSupportSR.FrameworkUninstalled;
        wizardResult.State = WizardResultState.Success;
        // Only success passes the form's CloseFinishPage flag, so the setting loaded from the
        // registry matters for that path alone.
        OnExecutionDone(new WizardExecutionDoneEventArgs((Exception)null, this.Form.CloseFinishPage));
		  }
    }

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			switch (pageId)
			{
				case "ProgressPage":
					return UISequenceSteps.BeginProgress;
				case "FinishPage":
					// When the finish page is reached, the sequence step is Close.
					return UISequenceSteps.Close;
			}
			return base.GetUISequenceStep(pageId);
		}

		protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			return true;
		}

		protected override void RegisterPages()
		{
			RegisterPage(typeof(ProgressPage), "ProgressPage", TestSupportSR.UninstallingTestFramework, TestSupportSR.UninstallingTestFrameworkDescription, "HelpKeyword");
			RegisterPage(typeof(FinishPage), "FinishPage", SR.FinishPage_Caption, DbStringsRes.FinishPage_Description, "HelpKeyword");
		}

		private void Form_Load(object sender, EventArgs e)
		{
			this.SetButtonsState(WizardButtons.All, false);
		}

	  private void progressTarget_ProgressChanged(object o, ProgressEventArgs s)
	  {
	    // Only the numeric progress is used; the message in the event is replaced with the fixed
	    // uninstalling text.
	    this.OnProgress(new WizardProgressEventArgs((int)s.Progress, TestSupportSR.UninstallingTestFramework));
	  }
	}
}

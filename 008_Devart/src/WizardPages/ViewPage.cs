/*
 * Hosts one step view of type TView as a wizard page: the view is created with its parameterless
 * constructor, given the ProfilerWizard's controller as presenter and docked to fill the page.
 * Page state loading and saving are forwarded to the view's OnEnter and OnLeave.
 */
using System.Windows.Forms;

using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.Shell.Controls;
using Devart.SytaTor.SqlServer.Trace.Views;
using Presentation;
using SqlTraceWizards;

namespace WizardPages
{
	internal class ViewPage<TView> : WizardPage
			where TView : UserControl, IWizardStep, new()
	{
		private TView adaptee;

		public ViewPage(IWizard wizard)
			: base(wizard)
		{
			this.SuspendLayout();

			adaptee = new TView();
			// The hosting wizard must be a ProfilerWizard; any other wizard fails this cast.
			adaptee.WizardPresenter = ((ProfilerWizard)base.Wizard).Controller();
			adaptee.Dock = DockStyle.Fill;
			this.Controls.Add(adaptee);

			this.ResumeLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				adaptee.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void LoadStateInternal(bool isBack)
		{
			TraceWizardController controller = ((ProfilerWizard)base.Wizard).Controller();

			// A busy connection shows the wait overlay and locks navigation instead of entering
			// the view, and a running trace leaves the view untouched.
			if (controller.IsConnectionBusy())
			{
				WaitControlExtension.BeginWaiting((IWaitContainer)adaptee);
				controller.SetNavigationEnabled(false);
			}
			else if (controller.IsRunning())
				return;
			else
				adaptee.OnEnter();
		}

		public override void SaveState()
		{
			adaptee.OnLeave();
		}
	}
}

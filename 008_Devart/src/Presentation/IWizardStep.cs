using Devart.Shell.Controls;

namespace Presentation
{
	/// <summary>
	/// The view of a page of the profiler wizard. The page calls OnEnter when it is shown and
	/// OnLeave when it is left; the presenters call OnReady when the data the view shows is loaded.
	/// </summary>
	internal interface IWizardStep : IWaitContainer
	{
		TraceWizardController WizardPresenter { set; }

		void OnEnter();

		void OnLeave();

		void OnReady();
	}
}

using Devart.Shell.Wizards;
using Devart.SytaTor.Wizards;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
	/// <summary>
	/// A wizard of the unit tests whose form keeps, with the user's settings of the wizard, whether
	/// the finish page closes by itself once a run has succeeded.
	/// </summary>
	internal abstract class DynamicFinishPageWizard : SytaTorWizard
	{
		public new TestSupportWizardForm Form
		{
			get { return (TestSupportWizardForm)base.Form; }
		}

		protected override WizardForm CreateWizardForm()
		{
			return new TestSupportWizardForm();
		}
	}
}

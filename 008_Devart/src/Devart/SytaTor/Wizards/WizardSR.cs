using System.Resources;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// Texts of the product's wizards, read from the WizardSR resources.
	/// </summary>
	internal static class WizardSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.Wizards.WizardSR", typeof(WizardSR).Assembly);

		internal static string WizardExecuteBtnText { get { return ResourceManager.GetString("WizardExecuteBtnText"); } }
	}
}

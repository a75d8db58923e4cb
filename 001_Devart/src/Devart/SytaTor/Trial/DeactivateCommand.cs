using Devart.Shell;
using Licensing;

namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// Releases the activation of the product on this machine.
	/// </summary>
	internal class DeactivateCommand
	{
		public void Execute(IProductInfo product)
		{
			// Only an activated product holds sessions with the activation server to release.
			if (!LicenseManager.Licensed)
			{
				ServiceManager.Messages.ShowMessage(null, TrialRes.DeactivationNotActivated);
				return;
			}

			Licensing.ActivationLicenseProvider.LicenseSession.CloseAllSessions();
			ServiceManager.Messages.ShowMessage(null, TrialRes.DeactivationSucceeded);
		}
	}
}

using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ActivationDialogs;
using Devart.Shell;
using LicenseActivation;
using Licensing;
using ProductActivation;

namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// Asks for a key and activates the product with it.
	/// </summary>
	internal class ActivateCommand
	{
		/// <summary>
		/// Runs the activation.
		/// </summary>
		/// <param name="product">The product information.</param>
		/// <param name="silent">Whether the licence provider keeps its own messages back.</param>
		public void Execute(IProductInfo product, bool silent)
		{
			ActivationResult input = ActivationDialog.Ask(product);
			if (input.DialogResult != DialogResult.OK)
				return;

			ProductLicense.CreateLicenseActivator(product);
			Task<ProductActivationResult> task = ProductLicense.CreateActivator().ActivateAsync(product, input.ActivationKey, CancellationToken.None, silent);
			// The request runs in the background while the window keeps pumping messages.
			while (!task.IsCompleted)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}

			// As on the command line, the licence state decides whether the product is activated.
			if (task.Result.Activated && LicenseManager.Licensed && !LicenseManager.IsTrial())
				ServiceManager.Messages.ShowMessage(null, TrialRes.ActivationSucceeded);
			else
				ServiceManager.Messages.ShowError(null, TrialRes.ErrorControl_lbErrorTitle_Text + " " + task.Result.ErrorMessage);
		}
	}
}

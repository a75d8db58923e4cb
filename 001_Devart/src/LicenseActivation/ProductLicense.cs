using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.Trial;
using Licensing;
using ProductActivation;

namespace LicenseActivation
{
	/// <summary>
	/// Creates the activator of the product's licence.
	/// </summary>
	internal static class ProductLicense
	{
		private static IProductInfo product;

		/// <summary>
		/// Prepares activation for a product; CreateActivator then returns its activator.
		/// </summary>
		public static void CreateLicenseActivator(IProductInfo productInfo)
		{
			product = productInfo;
		}

		public static LicenseActivator CreateActivator()
		{
			return new LicenseActivator(product);
		}
	}

	/// <summary>
	/// Activates the product through the licence provider, which asks the activation server.
	/// </summary>
	internal sealed class LicenseActivator
	{
		public LicenseActivator(IProductInfo product)
		{
			Product = product;
		}

		public IProductInfo Product { get; private set; }

		/// <summary>
		/// Sends the activation request of this machine for the key and reports the outcome.
		/// </summary>
		public Task<ProductActivationResult> ActivateAsync(IProductInfo productInfo, string key, CancellationToken cancellationToken, bool silent)
		{
			return Task.Run(() =>
			{
				if (string.IsNullOrWhiteSpace(key))
					return new ProductActivationResult(false, TrialRes.ActivationKeyMissing);
				cancellationToken.ThrowIfCancellationRequested();
				License license = new ActivationLicenseProvider().ValidateLicense(null, typeof(Startup.Program), null, false, true, silent, false, "", "", null, false, false, false);
				return license == null
					? new ProductActivationResult(false, string.Format(TrialRes.ActivationRefused, LicenseCore.LicenseSession.GetInstance().GetLicenseKey()))
					: new ProductActivationResult(true, null);
			}, cancellationToken);
		}
	}
}

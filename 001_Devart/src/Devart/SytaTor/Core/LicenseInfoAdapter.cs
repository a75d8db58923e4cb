using Devart.Shell;

namespace Devart.SytaTor.Core
{
	/// <summary>
	/// Presents the licence of a product to the shell.
	/// </summary>
	internal sealed class LicenseInfoAdapter : ILicenseInfo
	{
		public LicenseInfoAdapter(IProductInfo product)
		{
			Product = product;
		}

		public IProductInfo Product { get; private set; }
	}
}

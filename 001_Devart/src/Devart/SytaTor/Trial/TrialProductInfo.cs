using System.Resources;
using Devart.Shell;

namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// Product information of a product that is activated by a licence; its texts come from the
	/// ProductInfo resources that ship with the program.
	/// </summary>
	internal abstract class TrialProductInfo : ProductInfo, ILaysenseInfo
	{
		private static readonly ResourceManager Strings = new ResourceManager("Devart.SytaTor.Trial.ProductInfo", typeof(TrialProductInfo).Assembly);

		/// <summary>
		/// Gets a product text, e.g. "ProductName" or "ProductEditionSite".
		/// </summary>
		/// <param name="name">The name of the text.</param>
		/// <returns>The text, or null when the product has none of that name.</returns>
		public override string GetString(string name)
		{
			return Strings.GetString(name);
		}

		/// <summary>
		/// Throws a LicenseException unless the program holds a licence that passed validation.
		/// </summary>
		public void ValidateLaysense(int level)
		{
			Licensing.ActivationLicenseProvider.CheckValidated(GetType());
		}
	}
}

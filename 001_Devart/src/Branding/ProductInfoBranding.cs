using System.Drawing;
using Devart.SytaTor.Core;
using Devart.SytaTor.Trial;
using Devart.Shell;
using Devart.Shell.Common;
using Image = System.Drawing.Image;


namespace Branding
{
	/// <summary>
	/// Provides information about the Studio for SQL Server product.
	/// </summary>
	internal sealed class ProductInfoBranding : TrialProductInfo
	{
		private const string SitePath = "sytator/sql/studio";


		/// <summary>
		/// Loads the product icon.
		/// </summary>
		/// <returns>The product icon.</returns>
		protected override System.Drawing.Icon LoadIcon()
		{
			return ProductResources.Studio;
		}

        public override DevExpress.Utils.Svg.SvgImage GetLogo()
        {
            return ProductResources.SvgLogo;
        }

        public override Image GetImage(ProductImage kind, double width, double height)
        {
	        switch (kind)
			{
				case ProductImage.LogoFull:
					return ProductPresentation.GetLogoFull(this, ProductResources.LogoFull, width, height);
				case ProductImage.Logo:
					return XamlImage.Load(ProductResources.Logo, 48, 48, width, height);
				case ProductImage.About:
					return ProductPresentation.GetAboutImage(ProductResources.About, ProductResources.Logo);
				default:
					return base.GetImage(kind);
			}
        }

		/// <summary>
		/// Creates the license information.
		/// </summary>
		/// <returns>License information object.</returns>
		protected override ILicenseInfo CreateLicenseInfo()
		{
			return new LicenseInfoAdapter(this);
		}
	}
}

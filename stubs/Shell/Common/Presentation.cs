// Stand-in for the maker's IDE shell framework (Devart.Shell.Common): product images drawn from
// XAML. No XAML renderer is rebuilt here: an image is a blank bitmap of the asked size.
using System;
using System.Drawing;

namespace Devart.Shell.Common
{
	public static class XamlImage
	{
		public static Image Load(string xaml, int width, int height, double scaleWidth, double scaleHeight)
		{
			return new Bitmap(Math.Max(1, (int)(scaleWidth > 0 ? scaleWidth : width)), Math.Max(1, (int)(scaleHeight > 0 ? scaleHeight : height)));
		}

		/// <summary>A WPF element of the XAML drawing at the given size (needs WPF at run time).</summary>
		public static System.Windows.FrameworkElement LoadFrameworkElement(string xaml, int width, int height)
		{
			var element = (System.Windows.FrameworkElement)System.Windows.Markup.XamlReader.Parse(xaml);
			element.Width = width;
			element.Height = height;
			return element;
		}
	}

	public static class ProductPresentation
	{
		public static Image GetLogoFull(IProductInfo product, string xaml, double width, double height)
		{
			return XamlImage.Load(xaml, 48, 48, width, height);
		}

		public static Image GetAboutImage(string about, string logo)
		{
			return XamlImage.Load(about, 400, 300, 0, 0);
		}
	}
}

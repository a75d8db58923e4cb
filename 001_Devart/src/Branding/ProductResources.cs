using System.Drawing;
using DevExpress.Utils.Svg;

namespace Branding
{
	/// <summary>
	/// The product's icon and logos. The program ships no art, so each is a blank placeholder.
	/// </summary>
	internal static class ProductResources
	{
		private const string BlankXaml = "<Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Width=\"48\" Height=\"48\" />";

		public static Icon Studio
		{
			get { return Icon.FromHandle(new Bitmap(32, 32).GetHicon()); }
		}

		public static SvgImage SvgLogo
		{
			get { return new SvgImage(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"48\" height=\"48\"/>"))); }
		}

		public static string LogoFull
		{
			get { return BlankXaml; }
		}

		public static string Logo
		{
			get { return BlankXaml; }
		}

		public static string About
		{
			get { return BlankXaml; }
		}
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Utils): the system's fonts.
using System;
using System.Drawing;

namespace Devart.Shell.Utils
{
	public static class WinUtils
	{
		/// <summary>True when the system draws its text larger than 96 dots per inch.</summary>
		public static bool SystemHasLargeFonts
		{
			get
			{
				using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
					return graphics.DpiX > 96;
			}
		}
	}
}

using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace StartPage
{
	/// <summary>
	/// Converts WinForms images for the WPF views.
	/// </summary>
	internal static class ImageConverter
	{
		/// <summary>
		/// Converts a bitmap to a WPF bitmap source.
		/// </summary>
		public static BitmapSource ToBitmapSource(Bitmap bitmap)
		{
			IntPtr handle = bitmap.GetHbitmap();
			return Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		}
	}
}

using System.Drawing;

namespace Devart.SytaTor
{
	/// <summary>
	/// The icons of the pages of the wizards; the program ships no art, so each is a blank 32x32
	/// image.
	/// </summary>
	internal static class PageIcons
	{
		public static Image SqlTraceSrcGenerelPageIcon { get { return new Bitmap(32, 32); } }
		public static Image SqlTraceSrcEventsPageIcon { get { return new Bitmap(32, 32); } }
		public static Image SqlTraceSrcActionsPageIcon { get { return new Bitmap(32, 32); } }
		public static Image SqlTraceSrcFiltersPageIcon { get { return new Bitmap(32, 32); } }
		public static Image SqlTraceSrcColumnsPageIcon { get { return new Bitmap(32, 32); } }
	}
}

using System.Drawing;

namespace Devart.SytaTor.SourceControl.Properties
{
	/// <summary>The images of source control. The art is missing: each is a blank placeholder of its size.</summary>
	internal static class Resources
	{
		public static Bitmap Database { get { return new Bitmap(32, 32); } }
		public static Bitmap DatabaseDedicated { get { return new Bitmap(32, 32); } }
		public static Bitmap DatabaseShared { get { return new Bitmap(32, 32); } }
		public static Bitmap Link { get { return new Bitmap(32, 32); } }
		public static Bitmap UnLink { get { return new Bitmap(32, 32); } }
		public static Bitmap VersionControl { get { return new Bitmap(32, 32); } }
		public static Bitmap Dedicated { get { return new Bitmap(64, 64); } }
		public static Bitmap Shared { get { return new Bitmap(64, 64); } }
		public static Bitmap loading { get { return new Bitmap(16, 16); } }
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Utils): files and folders, images of an
// assembly, the clipboard and the system's fonts.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Devart.Shell.Utils
{
	public static class FileUtils
	{
		/// <summary>The first of "path1ext", "path2ext" … that does not exist, e.g. Trace1.pdtf.</summary>
		public static string GetUniqueFileName(string path, string extension)
		{
			for (int i = 1; ; i++)
			{
				string name = path + i + extension;
				if (!File.Exists(name) && !Directory.Exists(name))
					return name;
			}
		}

		/// <summary>A path in the temporary folder where nothing is yet.</summary>
		public static string GenerateTempDirectoryPath()
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		}

		public static void CreateFolder(string path, bool hidden)
		{
			var folder = Directory.CreateDirectory(path);
			if (hidden)
				folder.Attributes |= FileAttributes.Hidden;
		}

		public static void DeleteTemporaryDirectory(string path)
		{
			if (Directory.Exists(path))
				Directory.Delete(path, true);
		}
	}

	public static class MiscUtils
	{
		/// <summary>The image of the assembly's resource whose name ends with the name; null when there is none.</summary>
		public static Image GetImage(Assembly assembly, string name)
		{
			string resource = assembly.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith(name, StringComparison.OrdinalIgnoreCase));
			if (resource == null)
				return null;
			using (Stream stream = assembly.GetManifestResourceStream(resource))
				return new Bitmap(Image.FromStream(stream));
		}

		public static void SetDataToClipboard(string data, string format)
		{
			Clipboard.SetData(format, data);
		}
	}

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

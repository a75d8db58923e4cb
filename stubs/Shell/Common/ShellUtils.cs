// Stand-in for the maker's common and shell libraries: argument checks and safe disposal (namespace
// Devart), the clipboard (Devart.Shell.Common.Utils) and the user's document folder (Devart.Shell.Utils).
using System;
using System.Windows.Forms;

namespace Devart
{
	public static class Guard
	{
		public static void ArgumentNotNull(object argument, string name)
		{
			if (argument == null)
				throw new ArgumentNullException(name);
		}

		public static void ArgumentNotNull<T>(T argument, string name) where T : class
		{
			if (argument == null)
				throw new ArgumentNullException(name);
		}

		public static void ArgumentNotNullOrEmpty(string argument, string name)
		{
			if (string.IsNullOrEmpty(argument))
				throw new ArgumentException(string.Format("The argument '{0}' is empty.", name), name);
		}
	}

	public static class DisposableExtensions
	{
		/// <summary>Disposes the object when it is disposable.</summary>
		public static void TryDispose(this object value)
		{
			(value as IDisposable)?.Dispose();
		}
	}
}

namespace Devart.Shell.Common.Utils
{
	public static partial class MiscUtils
	{
		public static void SetDataToClipboard(string data, string format)
		{
			Clipboard.SetData(format, data);
		}
	}
}

namespace Devart.Shell.Utils
{
	public static class RegUtils
	{
		/// <summary>The folder where the user keeps documents.</summary>
		public static string GetDocumentDirectoryFromRegistry()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		}

		/// <summary>
		/// The folder name in baseDirectory, or in the program's folder when that is empty; created
		/// when create is true. The stand-in keeps no folders in the registry.
		/// </summary>
		public static string GetDirectoryFromRegistry(string baseDirectory, string name, bool create)
		{
			string path = System.IO.Path.Combine(string.IsNullOrEmpty(baseDirectory) ? AppDomain.CurrentDomain.BaseDirectory : baseDirectory, name);
			if (create)
				System.IO.Directory.CreateDirectory(path);
			return path;
		}
	}
}

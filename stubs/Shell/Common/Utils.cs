// Stand-in for the maker's IDE shell framework (Devart.Shell.Common.Utils and Devart.Shell.Common):
// file name, file and folder and search pattern helpers, images of an assembly's resources, and the help
// keyword tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Devart.Shell.Common.Utils
{
	public static class FileUtils
	{
		/// <summary>The name with every character that a file name can't hold replaced by '_'.</summary>
		public static string ValidateDocumentName(string name)
		{
			char[] invalid = Path.GetInvalidFileNameChars();
			return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
		}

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

	public static partial class MiscUtils
	{
		/// <summary>The image that the assembly holds as the resource of the name (e.g. "Logo.png"); null when it holds none.</summary>
		public static System.Drawing.Image GetImage(System.Reflection.Assembly assembly, string name)
		{
			string resource = assembly.GetManifestResourceNames().FirstOrDefault(r => r == name || r.EndsWith("." + name, StringComparison.Ordinal));
			if (resource == null)
				return null;
			using (Stream stream = assembly.GetManifestResourceStream(resource))
				return new System.Drawing.Bitmap(stream);
		}

		/// <summary>
		/// The regular expression that finds the text: taken as it is when it is a regular expression,
		/// else literally, with * and ? as wildcards when useWildCards, and only as a whole word when wholeWord.
		/// </summary>
		public static string GetRegexpPattern(string text, bool useWildCards, bool wholeWord, bool isRegularExpression)
		{
			string pattern = isRegularExpression ? text : Regex.Escape(text ?? string.Empty);
			if (useWildCards && !isRegularExpression)
				pattern = pattern.Replace(@"\*", ".*").Replace(@"\?", ".");
			return wholeWord ? @"\b" + pattern + @"\b" : pattern;
		}
	}
}

namespace Devart.Shell.Common
{
	/// <summary>The help topics of the shell's windows, by keyword.</summary>
	public static class CommonHelpKeywords
	{
		private static readonly Dictionary<string, string> webKeywords = new Dictionary<string, string>();

		/// <summary>Adds keywords and the web help topics they open; a keyword added again takes the new topic.</summary>
		public static void AddWebKeywordTable(IDictionary<string, string> keywords)
		{
			lock (webKeywords)
				foreach (var pair in keywords)
					webKeywords[pair.Key] = pair.Value;
		}

		/// <summary>Adds keywords and the indexes of their topics in a help file; this shell has no help file, so they are not kept.</summary>
		public static void AddKeywordTable(Hashtable keywords)
		{
		}

		internal static string GetWebKeyword(string keyword)
		{
			string topic;
			lock (webKeywords)
				return keyword != null && webKeywords.TryGetValue(keyword, out topic) ? topic : null;
		}
	}
}

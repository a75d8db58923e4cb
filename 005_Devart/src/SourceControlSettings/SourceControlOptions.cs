/*
 * Keeps the list of database links in Links.xml and each link's options in Options.xml inside a
 * folder named by the link's id, both under the link folder root. The list is loaded on the first
 * read of Links and then held in memory; AddLink and RemoveLink change it and rewrite the whole
 * file. GetOptions builds a link's options from defaults, the global options and the link's
 * folders, then applies the saved values. SaveOptions writes back everything except the folder
 * paths, which are always derived again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Devart.Shell;
using Devart.SytaTor.SourceControl;

namespace SourceControlSettings
{
	/// <summary>
	/// The link service: the links are kept in Links.xml in the link folder root of the source
	/// control options; each link's options in Options.xml in its own folder there.
	/// </summary>
	internal class SourceControlOptions : ISourceControlService
	{
		/// <summary>
		/// Null until Links is first read.
		/// </summary>
		private List<IDatabaseToVersionControlLink> links;

		private static GlobalSourceControlOptions GlobalOptions
		{
			get { return (GlobalSourceControlOptions)ServiceManager.Options.GetOptionGroup("SourceControl"); }
		}

		private static string LinksFile
		{
			get { return Path.Combine(GlobalOptions.LinkFolderRoot, "Links.xml"); }
		}

		public IEnumerable<IDatabaseToVersionControlLink> Links
		{
			get
			{
				if (links == null)
					links = File.Exists(LinksFile) ? LinkListSerializationModel.DeserializeDatabaseLinks(LinksFile) : new List<IDatabaseToVersionControlLink>();
				// Returns a copy, so callers cannot change the held list.
				return links.ToList();
			}
		}

		public void AddLink(IDatabaseToVersionControlLink link)
		{
			// Reading Links loads the list, so links is never null at the Add. A link whose Id is
			// already present is ignored.
			if (Links.Any(l => l.Id == link.Id))
				return;
			links.Add(link);
			Save();
		}

		public void RemoveLink(IDatabaseToVersionControlLink link)
		{
			// Before Links has been read, or for a link not found in the list by Equals, nothing
			// happens.
			if (links == null || !links.Remove(link))
				return;
			Save();
			string folder = LinkFolder(link.Id);
			// The link's folder goes with it, including its options and database folder.
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		private void Save()
		{
			Directory.CreateDirectory(GlobalOptions.LinkFolderRoot);
			LinkListSerializationModel.Serialize(links, LinksFile);
		}

		private static string LinkFolder(Guid id)
		{
			// The "N" format gives 32 hex digits with no hyphens.
			return Path.Combine(GlobalOptions.LinkFolderRoot, id.ToString("N"));
		}

		/// <summary>The options of the link: its folders, then the values saved for it.</summary>
		public ISourceControlOptions GetOptions(IDatabaseToVersionControlLink link)
		{
			var options = ServiceManager.Container.Resolve<ISourceControlOptions>(new object[0]);
			options.SetDefaults();
			options.IncludeDependencies = GlobalOptions.IncludeDependencies;
			options.LinkFolderPath = LinkFolder(link.Id);
			options.DatabaseFolderPath = Path.Combine(options.LinkFolderPath, "DatabaseFolder");
			options.SourceFolderPath = link.SourceFolderPath;
			string file = Path.Combine(options.LinkFolderPath, "Options.xml");
			if (File.Exists(file))
				foreach (XElement element in XDocument.Load(file).Root.Elements("Option"))
				{
					string name = (string)element.Attribute("Name");
					// The current value picks the conversion. A bool option is parsed with
					// bool.Parse, which throws on text other than True or False. A string or null
					// option takes the text. Options of other types keep their defaults.
					object value = options.GetValue(name);
					if (value is bool)
						options.SetValue(name, bool.Parse(element.Value));
					else if (value == null || value is string)
						options.SetValue(name, element.Value);
				}
			return options;
		}

		/// <summary>Saves the values of the link's options that the user may change.</summary>
		public void SaveOptions(Guid linkId, ISourceControlOptions options)
		{
			Directory.CreateDirectory(LinkFolder(linkId));
			// Folder paths are left out because GetOptions derives them from the link each time.
			// Values are written with the invariant culture, so a bool is saved as True or False
			// for bool.Parse to read back, and a null becomes an empty string.
			new XDocument(new XElement("Options", options.Names.Where(n => n != "SourceFolderPath" && n != "LinkFolderPath" && n != "DatabaseFolderPath")
				.Select(n => new XElement("Option", new XAttribute("Name", n), Convert.ToString(options.GetValue(n), System.Globalization.CultureInfo.InvariantCulture)))))
				.Save(Path.Combine(LinkFolder(linkId), "Options.xml"));
		}
	}
}

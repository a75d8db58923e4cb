/*
 * Keeps the user's repository list both in memory and on disk. The first read of Repositories
 * loads Repositories.xml from the shell's config folder. Save writes the whole list back through
 * serializer wrappers that store each kind of repository as its own model type. Because the
 * service is registered as a singleton, a single instance holds the list that every caller edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>The repositories the user has set up, kept in Repositories.xml in the settings folder.</summary>
	public interface IVersionControlService
	{
		IList<IRepositoryInfo> Repositories { get; }
		/// <summary>Writes the repositories to their file.</summary>
		void Save();
	}

	internal sealed class VersionControlService : IVersionControlService
	{
		private List<IRepositoryInfo> repositories;

		private static string FilePath
		{
			get { return Path.Combine(ServiceManager.Shell.ConfigFolder, "Repositories.xml"); }
		}

		public IList<IRepositoryInfo> Repositories
		{
			get
			{
				// The list is loaded once, on first access; a missing file gives an empty list.
				// Later reads return the same list, so additions and in-place edits reach the file
				// only when Save is called.
				if (repositories == null)
				{
					repositories = new List<IRepositoryInfo>();
					if (File.Exists(FilePath))
						using (Stream stream = File.OpenRead(FilePath))
							repositories.AddRange(((RepositoryListModel)Serializer.Deserialize(stream)).Repositories.Select(r => r.SerializationModel.ToRepositoryInfo()));
				}
				return repositories;
			}
		}

		private static XmlSerializer Serializer
		{
			// AvailableModels tells the serializer which concrete types stand behind the abstract
			// SerializationModel property; a model type left out of that array cannot be written
			// or read.
			get { return new XmlSerializer(typeof(RepositoryListModel), RepositoryInfoSerializer.AvailableModels); }
		}

		public void Save()
		{
			// The config folder is created if it is missing; File.Create then overwrites any
			// earlier file completely.
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (Stream stream = File.Create(FilePath))
				Serializer.Serialize(stream, new RepositoryListModel { Repositories = Repositories.Select(r => new RepositoryInfoSerializer(r)).ToList() });
		}
	}

	[XmlRoot("Repositories")]
	public class RepositoryListModel
	{
		[XmlElement("Repository")]
		public List<RepositoryInfoSerializer> Repositories { get; set; }
	}

	/// <summary>Writes a repository info in XML, whatever its kind.</summary>
	[Serializable]
	public class RepositoryInfoSerializer
	{
		/// <summary>The models of the kinds of repositories, for the serializer.</summary>
		public static readonly Type[] AvailableModels = { typeof(WorkingFolderRepositoryModel) };

		public RepositoryInfoSerializer()
		{
		}

		public RepositoryInfoSerializer(IRepositoryInfo repositoryInfo)
		{
			// Only working-folder repositories can be saved; any other IRepositoryInfo makes this
			// cast throw InvalidCastException.
			var info = (WorkingFolderRepositoryInfo)repositoryInfo;
			SerializationModel = new WorkingFolderRepositoryModel { Name = info.Name, LocalFolder = info.LocalFolder, RepositoryFolder = info.RepositoryFolder };
		}

		public RepositoryInfoSerializationModel SerializationModel { get; set; }
	}

	[Serializable]
	public abstract class RepositoryInfoSerializationModel
	{
		public string Name { get; set; }
		public string LocalFolder { get; set; }
		public abstract IRepositoryInfo ToRepositoryInfo();
	}

	[Serializable]
	public class WorkingFolderRepositoryModel : RepositoryInfoSerializationModel
	{
		public string RepositoryFolder { get; set; }

		public override IRepositoryInfo ToRepositoryInfo()
		{
			return new WorkingFolderRepositoryInfo { Name = Name, LocalFolder = LocalFolder, RepositoryFolder = RepositoryFolder };
		}
	}

	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<VersionControlService, IVersionControlService>();
			builder.RegisterSingletone<VersionControlClientManager, IVersionControlClientManager>();
		}
	}
}

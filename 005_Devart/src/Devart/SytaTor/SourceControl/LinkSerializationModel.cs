/*
 * Saves database-to-version-control links to an XML file and loads them back.
 * LinkSerializationModel copies a link's values into plain settable properties, with the
 * repository info wrapped in a RepositoryInfoSerializer, and ToLink builds a
 * DatabaseToVersionControlLink from them again. LinkListSerializationModel holds these entries
 * under a LinksRepository root as Links/Link elements. It writes them with an XmlSerializer that
 * is given RepositoryInfoSerializer.AvailableModels as extra types, and reads the file back the
 * same way. When DeserializeDatabaseLinks converts entries through ToLink, one entry whose
 * Provider has no registered container throws and stops the whole load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using DatabaseLinks;

namespace Devart.SytaTor.SourceControl
{
	[Serializable]
	public class LinkSerializationModel
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create each Link entry while
		/// reading.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LinkSerializationModel()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LinkSerializationModel(IDatabaseToVersionControlLink link)
			: this()
		{
			this.Id = link.Id;
			this.Provider = link.Provider;
			this.ConnectionName = link.ConnectionName;
			this.ConnectionString = link.ConnectionString;
			this.Database = link.Database;
			// The repository info is stored as a serializer wrapper, and ToLink reads it back
			// through Repository.SerializationModel.
			this.Repository = new RepositoryInfoSerializer(link.RepositoryInfo);
			this.WorkflowType = link.WorkflowType;
		}

		public Guid Id { get; set; }
		public Guid Provider { get; set; }
		public string ConnectionName { get; set; }
		public string ConnectionString { get; set; }
		public string Database { get; set; }
		public RepositoryInfoSerializer Repository { get; set; }
		public DatabaseDevelopmentModelType WorkflowType { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IDatabaseToVersionControlLink ToLink()
		{
			// The checks run in order, and the first value that fails stops the conversion before
			// any link is built.
			Guard.ArgumentNotNull(Repository, "Repository");
			Guard.ArgumentNotNull(Repository.SerializationModel, "Repository.SerializationModel");
			Guard.ArgumentNotNullOrEmpty(ConnectionString, "ConnectionString");
			Guard.ArgumentNotNullOrEmpty(ConnectionName, "ConnectionName");
			{
				// A Provider guid counts as valid only if ServiceManager has a container
				// registered for it.
				if (ServiceManager.GetContainer(Provider) == null)
				{
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "Invalid Provider value: '{0}'", Provider));
				}
			}
			Guard.ArgumentNotNullOrEmpty(Database, "Database");
			var link = new DatabaseToVersionControlLink();
			link.Id = Id;
			// Initialize receives the connection string, connection name and provider, and the
			// remaining properties are assigned after it.
			link.Initialize(ConnectionString, ConnectionName, Provider);
			link.Database = Database;
			link.RepositoryInfo = Repository.SerializationModel.ToRepositoryInfo();
			link.WorkflowType = WorkflowType;
			return link;
		}
	}


	[Serializable]
	[XmlRoot("LinksRepository")]
	public class LinkListSerializationModel
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LinkListSerializationModel()
		{
			// Links starts empty, so Add works at once.
			this.Links = new List<LinkSerializationModel>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LinkListSerializationModel(IEnumerable<IDatabaseToVersionControlLink> links)
			: this()
		{
			// A null sequence leaves Links empty, so the file gets an empty Links element.
			if (links != null)
			{
				foreach (var link in links)
				{
					this.Links.Add(new LinkSerializationModel(link));
				}
			}
		}

		[XmlArray("Links")]
        [XmlArrayItem("Link")]
		public List<LinkSerializationModel> Links { get; set; }


		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Serialize(String filePath)
		{
			// The extra types let the serializer handle the repository model types reached through
			// each entry's Repository.
			XmlSerializer xmlS = new XmlSerializer(typeof(LinkListSerializationModel), RepositoryInfoSerializer.AvailableModels);

			// FileMode.Create overwrites an existing file.
			using (Stream stream = File.Open(filePath, FileMode.Create))
			{
				xmlS.Serialize(stream, this);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Serialize(IEnumerable<IDatabaseToVersionControlLink> links, String filePath)
		{
			var model = new LinkListSerializationModel(links);

			model.Serialize(filePath);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static LinkListSerializationModel DeserializeLinkList(String filePath)
		{
			XmlSerializer xmlS = new XmlSerializer(typeof(LinkListSerializationModel), RepositoryInfoSerializer.AvailableModels);
			LinkListSerializationModel linkCollection = null;
			// FileMode.Open throws if the file does not exist.
			using (Stream stream = File.Open(filePath, FileMode.Open))
			{
				linkCollection = (LinkListSerializationModel)xmlS.Deserialize(stream);
			}
			return linkCollection;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<IDatabaseToVersionControlLink> DeserializeDatabaseLinks(String filePath)
		{
			var model = DeserializeLinkList(filePath);
			var list = new List<IDatabaseToVersionControlLink>();

			foreach (var link in model.Links)
			{
				list.Add(link.ToLink());
			}

			return list;
		}
	}
}

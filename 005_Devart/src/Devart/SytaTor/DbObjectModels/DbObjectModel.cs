using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor
{
	/// <summary>
	/// The model of a database object as a repository reads it: its type and name, where it is read
	/// from and the objects it holds.
	/// </summary>
	public interface IDbObjectModel
	{
		string Name { get; }
		DbObjectType Type { get; }
		ILocation Location { get; }
		DbObjectMembers Members { get; }
		/// <summary>What tells the model from the others of its repository; see IDbObjectTransformer.GenerateUid.</summary>
		string UID { get; }
	}

	/// <summary>Reads the models of a source (a server's database or a folder of scripts).</summary>
	public interface IDbObjectRepository : IDisposable
	{
		/// <summary>Reads the models again; errors go to the options' error target.</summary>
		void Fill();
		IList<IDbObjectModel> GetRootObjects(DbObjectType type);
		/// <summary>The model of the uid, or null.</summary>
		IDbObjectModel GetObject(string uid);
	}

	/// <summary>Where a repository reads its models from.</summary>
	public interface IDbObjectSourceConnection
	{
		/// <summary>The names taken for a missing owner: the database, the schema of unqualified names.</summary>
		IDictionary<DbObjectType, string> DefaultOwners { get; }
		/// <summary>The server the models are read for (its collation).</summary>
		ServerModel InitialServer { get; set; }
		/// <summary>Reads the root models; an error of one object goes to the target and the rest are read.</summary>
		IList<IDbObjectModel> Read(IErrorTarget errorTarget, IProgressTarget progressTarget);
	}

	/// <summary>Turns models into the database objects that are compared and scripted.</summary>
	public interface IDbObjectTransformer
	{
		IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation);
		/// <summary>The uid of the model that an object is read from.</summary>
		string GenerateUid(IIocContainer container, IDbObject dbObject);
	}

	/// <summary>Where the errors of a job go.</summary>
	public interface IErrorTarget
	{
		void OnError(Exception error);
	}
}

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>Types of objects; the names are the object types of IDbObject.</summary>
	[Flags]
	public enum DbObjectType : long
	{
		None = 0,
		Server = 1L << 0,
		Database = 1L << 1,
		Schema = 1L << 2,
		Table = 1L << 3,
		View = 1L << 4,
		Procedure = 1L << 5,
		Function = 1L << 6,
		Trigger = 1L << 7,
		Synonym = 1L << 8,
		Sequence = 1L << 9,
		User = 1L << 10,
		DatabaseRole = 1L << 11,
		ApplicationRole = 1L << 12,
		Assembly = 1L << 13,
		FulltextCatalog = 1L << 14,
		FulltextStoplist = 1L << 15,
		MessageType = 1L << 16,
		Queue = 1L << 17,
		Contract = 1L << 18,
		Service = 1L << 19,
		Route = 1L << 20,
		RemoteServiceBinding = 1L << 21,
		EventNotification = 1L << 22,
		PartitionScheme = 1L << 23,
		PartitionFunction = 1L << 24,
		SearchPropertyList = 1L << 25,
		ExtendedProperty = 1L << 26,
		All = (1L << 27) - 1
	}

	/// <summary>Where a model is read from: a file of scripts, or a server.</summary>
	public interface ILocation
	{
		/// <summary>The file of the model's script; the connection string for a server.</summary>
		string Moniker { get; }
	}

	public sealed class Location : ILocation
	{
		public Location(string moniker)
		{
			Moniker = moniker;
		}

		public string Moniker { get; private set; }
	}

	/// <summary>The server a repository reads for.</summary>
	public class ServerModel
	{
		public ServerModel(IDbObjectModel server)
		{
		}

		public string CollationName { get; set; }
	}

	/// <summary>The options a repository is made with.</summary>
	public class RepositoryOptions
	{
		public RepositoryOptions(IDbObjectSourceConnection connection)
		{
			Connection = connection;
		}

		public IDbObjectSourceConnection Connection { get; private set; }
		/// <summary>Held only: the models carry no dependencies.</summary>
		public bool DetectDependencies { get; set; }
		public IErrorTarget ErrorTarget { get; set; }
		/// <summary>Held only: one mapping serves every source.</summary>
		public string MapperID { get; set; }
		public IProgressTarget ProgressTarget { get; set; }
	}

	/// <summary>The objects a model holds.</summary>
	public sealed class DbObjectMembers
	{
		private readonly List<IDbObjectModel> members = new List<IDbObjectModel>();

		public IList<IDbObjectModel> GetMembers()
		{
			return members.ToList();
		}

		public IList<IDbObjectModel> GetMembersOfType(DbObjectType type)
		{
			return members.Where(m => m.Type == type).ToList();
		}

		/// <summary>The members whose type is one of the flags of the mask.</summary>
		public IList<IDbObjectModel> GetMembersByMask(DbObjectType mask)
		{
			return members.Where(m => (m.Type & mask) != 0).ToList();
		}

		/// <summary>Adds the model, in place of one of the same type and name.</summary>
		public void Add(IDbObjectModel model)
		{
			members.RemoveAll(m => m.Type == model.Type && string.Equals(m.Name, model.Name, StringComparison.OrdinalIgnoreCase));
			members.Add(model);
		}
	}

	/// <summary>
	/// A model: a server object read from its catalog (ConnectionSupport set) or an object read from
	/// its script (Script set).
	/// </summary>
	public class DbObjectModel : IDbObjectModel
	{
		public DbObjectModel(DbObjectType type, string name, ILocation location)
		{
			Type = type;
			Name = name;
			Location = location;
		}

		public string Name { get; private set; }
		public DbObjectType Type { get; private set; }
		public ILocation Location { get; private set; }
		public DbObjectMembers Members { get; } = new DbObjectMembers();
		public string UID { get; set; }
		public string DatabaseName { get; set; }
		public string SchemaName { get; set; }
		public bool IsSystem { get; set; }
		/// <summary>The script the model is read from; null for a server object.</summary>
		public string Script { get; set; }
		public IDataConnectionSupport ConnectionSupport { get; set; }
	}
}

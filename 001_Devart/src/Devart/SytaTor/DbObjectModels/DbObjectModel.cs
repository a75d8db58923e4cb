using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor
{
	/// <summary>
	/// The model of a database object as a repository holds it: its type and name, the reference to
	/// the object that holds it, where it is read from and the objects it holds.
	/// </summary>
	public interface IDbObjectModel
	{
		string Name { get; }
		DbObjectModels.DbObjectType Type { get; }
		DbObjectModels.IDbObjectReference Parent { get; }
		ILocation Location { get; }
		DbObjectModels.DbObjectMembers Members { get; }
		string UID { get; }
	}

	/// <summary>Where models are read from.</summary>
	public interface ILocation
	{
		DbObjectModels.LocationType Type { get; }
		/// <summary>The file of a model's script; the connection string for a server.</summary>
		string Moniker { get; }
	}

	/// <summary>Where the errors of a job go.</summary>
	public interface IErrorTarget
	{
		void OnError(Exception error);
	}
}

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>Types of objects; the names are the object types of IDbObject, and a mask combines them.</summary>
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

	public enum LocationType
	{
		Server,
		/// <summary>A file of scripts.</summary>
		File
	}

	public interface IServerLocation : ILocation
	{
		IDataConnectionSupport Connection { get; }
	}

	/// <summary>A server, named by its connection string: two locations of one server are equal.</summary>
	public sealed class ServerLocation : IServerLocation
	{
		private readonly string connectionString;

		public ServerLocation(string connectionString, IDataConnectionSupport connection)
		{
			this.connectionString = connectionString;
			Connection = connection;
		}

		public LocationType Type => LocationType.Server;
		public string Moniker => connectionString;
		public IDataConnectionSupport Connection { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as ServerLocation;
			return other != null && string.Equals(other.connectionString, connectionString, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(connectionString ?? string.Empty);
		}
	}

	/// <summary>A file that holds a model's script.</summary>
	public sealed class FileLocation : ILocation
	{
		public FileLocation(string file)
		{
			Moniker = file;
		}

		public LocationType Type => LocationType.File;
		public string Moniker { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as FileLocation;
			return other != null && string.Equals(other.Moniker, Moniker, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return StringComparer.Ordinal.GetHashCode(Moniker ?? string.Empty);
		}
	}

	/// <summary>The server a repository reads for: the collation its names follow.</summary>
	public class ServerModel
	{
		public ServerModel(IDbObjectModel server)
		{
		}

		public string CollationName { get; set; }
	}

	/// <summary>Names an object by its type and name within the object that holds it; Object is the model once found.</summary>
	public interface IDbObjectReference
	{
		string Name { get; }
		DbObjectType Type { get; }
		IDbObjectReference Parent { get; }
		IDbObjectModel Object { get; set; }
		ILocation Location { get; }
	}

	public class DbObjectReference : IDbObjectReference
	{
		public string Name { get; set; }
		public DbObjectType Type { get; set; }
		public IDbObjectReference Parent { get; set; }
		public IDbObjectModel Object { get; set; }
		public ILocation Location { get; set; }
	}

	/// <summary>The name of a model, compared the way its server compares names.</summary>
	public class ObjectModelName
	{
		public ObjectModelName(ISchemaObjectNameConverter converter)
		{
			Converter = converter;
		}

		public ISchemaObjectNameConverter Converter { get; private set; }
	}

	/// <summary>Values of a model kept by key.</summary>
	public sealed class ModelProperties
	{
		private readonly Dictionary<byte, object> values = new Dictionary<byte, object>();

		public T GetProperty<T>(byte key)
		{
			object value;
			return values.TryGetValue(key, out value) ? (T)value : default(T);
		}

		public void SetProperty<T>(byte key, T value)
		{
			values[key] = value;
		}
	}

	/// <summary>
	/// The objects a model holds, and the types of objects still to be read for it (its load-up
	/// types): the repository reads a type's members when they are first asked for.
	/// </summary>
	public sealed class DbObjectMembers
	{
		private readonly List<IDbObjectModel> members = new List<IDbObjectModel>();
		private readonly HashSet<DbObjectType> loadUpTypes = new HashSet<DbObjectType>();

		public void AddLoadUpType(DbObjectType type)
		{
			lock (members)
				loadUpTypes.Add(type);
		}

		public void RemoveLoadUpType(DbObjectType type)
		{
			lock (members)
				loadUpTypes.Remove(type);
		}

		public bool IsLoadUpType(DbObjectType type)
		{
			lock (members)
				return loadUpTypes.Contains(type);
		}

		public IList<IDbObjectModel> GetMembers()
		{
			lock (members)
				return members.ToList();
		}

		public IList<IDbObjectModel> GetMembersOfType(DbObjectType type)
		{
			lock (members)
				return members.Where(m => m.Type == type).ToList();
		}

		/// <summary>The members whose type is one of the types of the mask.</summary>
		public IList<IDbObjectModel> GetMembersByMask(DbObjectType mask)
		{
			lock (members)
				return members.Where(m => (m.Type & mask) != 0).ToList();
		}

		/// <summary>Adds the model, in place of one of the same type and name.</summary>
		public void Add(IDbObjectModel model)
		{
			lock (members)
			{
				members.RemoveAll(m => m.Type == model.Type && m.Name == model.Name);
				members.Add(model);
			}
		}

		public void Clear(DbObjectType type)
		{
			lock (members)
				members.RemoveAll(m => m.Type == type);
		}
	}

	/// <summary>
	/// A model. One that a reader of whole sources makes also carries whether the server made it
	/// and, read from a file, its script.
	/// </summary>
	public class DbObjectModel : IDbObjectModel
	{
		public DbObjectModel(DbObjectType type, ILocation location)
		{
			Type = type;
			Location = location;
		}

		public DbObjectModel(DbObjectType type, string name, ILocation location)
			: this(type, location)
		{
			Name = name;
		}

		public string Name { get; set; }
		public DbObjectType Type { get; private set; }
		public IDbObjectReference Parent { get; set; }
		public ILocation Location { get; private set; }
		public DbObjectMembers Members { get; } = new DbObjectMembers();
		public ModelProperties Properties { get; } = new ModelProperties();
		public string UID { get; set; }
		public string ParentUID { get; set; }
		public string RootUID { get; set; }
		public bool IsSystem { get; set; }
		/// <summary>The script the model is read from; null for a server's object.</summary>
		public string Script { get; set; }
	}

	public static class DbObjectModelExtensions
	{
		/// <summary>The name of the database the model is in (the model's own for a database); null for a server.</summary>
		public static string GetDatabaseName(this IDbObjectModel model)
		{
			if (model.Type == DbObjectType.Database)
				return model.Name;
			for (IDbObjectReference parent = model.Parent; parent != null; parent = parent.Parent)
				if (parent.Type == DbObjectType.Database)
					return parent.Name;
			return null;
		}
	}
}

namespace Devart.SytaTor.DbObjectModels.SqlServer
{
	public class SqlDatabaseModel : DbObjectModel
	{
		public SqlDatabaseModel(ObjectModelName name, ILocation location)
			: base(DbObjectType.Database, location)
		{
		}
	}

	public class SqlSchemaModel : DbObjectModel
	{
		public SqlSchemaModel(ILocation location)
			: base(DbObjectType.Schema, location)
		{
		}
	}

	public class SqlProcedureModel : DbObjectModel
	{
		public SqlProcedureModel(ObjectModelName name, ILocation location)
			: base(DbObjectType.Procedure, location)
		{
		}

		/// <summary>The script of the procedure, read when its detailed content is loaded.</summary>
		public string Definition { get; set; }
	}
}

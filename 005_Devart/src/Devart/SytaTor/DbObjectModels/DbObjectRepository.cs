using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.Repository.Describe;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// Registers the readers of whole sources that source control fills its repositories with:
	/// "FolderSource" (a folder of scripts) and the mappers "SourceControlServerMapper" (a database
	/// of a connection, the "ServerSource") and "FolderMapper".
	/// </summary>
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<FolderSourceConnection, IDbObjectSourceConnection>("FolderSource");
			builder.Register<SourceControlServerMapper, IDbObjectMapper>("SourceControlServerMapper");
			builder.Register<FolderMapper, IDbObjectMapper>("FolderMapper");
		}
	}

	/// <summary>A folder of scripts, with the owners that its unqualified names take.</summary>
	internal sealed class FolderSourceConnection : IDbObjectSourceConnection
	{
		public FolderSourceConnection(DirectoryInfo folder)
		{
			Folder = folder;
			Location = new FileLocation(folder.FullName);
		}

		public DirectoryInfo Folder { get; private set; }
		public ILocation Location { get; private set; }
		public IDictionary<DbObjectType, string> DefaultOwners { get; } = new Dictionary<DbObjectType, string>();
		public ServerModel InitialServer { get; set; }
	}

	/// <summary>
	/// The base of the readers of whole sources: asked for the server's members, they read the
	/// source's database with its schemas and their objects at once; a database's members are read
	/// with it.
	/// </summary>
	internal abstract class WholeSourceMapper : IDbObjectMapper
	{
		public void Fetch(IDbObjectModel parent, Action<IDbObjectModel> add)
		{
			if (parent.Type == DbObjectType.Server)
				add(ReadDatabase());
		}

		protected abstract DbObjectModel ReadDatabase();

		protected static DbObjectModel NewDatabase(string name, ILocation location)
		{
			return new DbObjectModel(DbObjectType.Database, name, location)
			{
				Parent = new DbObjectReference { Name = string.Empty, Type = DbObjectType.Server },
				UID = DbObjectTransformer.Uid("Database", null, name)
			};
		}

		/// <summary>Adds an object's model under its schema's model in the database's model (made when missing).</summary>
		protected static DbObjectModel AddObject(DbObjectModel database, DbObjectType type, string schema, string name, ILocation location)
		{
			if (type == DbObjectType.Schema || schema == null)
			{
				var existing = (DbObjectModel)database.Members.GetMembersOfType(type).FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
				if (existing != null)
					return existing;
				return Add(database, new DbObjectModel(type, name, location) { UID = DbObjectTransformer.Uid(type.ToString(), null, name) });
			}
			DbObjectModel owner = AddObject(database, DbObjectType.Schema, null, schema, location);
			return Add(owner, new DbObjectModel(type, name, location) { UID = DbObjectTransformer.Uid(type.ToString(), schema, name) });
		}

		private static DbObjectModel Add(DbObjectModel owner, DbObjectModel model)
		{
			model.Parent = new DbObjectReference { Name = owner.Name, Type = owner.Type, Parent = owner.Parent, Object = owner, Location = owner.Location };
			owner.Members.Add(model);
			return model;
		}
	}

	/// <summary>The objects of the source's database, read from the server's catalog.</summary>
	internal sealed class SourceControlServerMapper : WholeSourceMapper
	{
		private static readonly Dictionary<string, DbObjectType> ObjectTypes = new Dictionary<string, DbObjectType>
		{
			{ "U", DbObjectType.Table }, { "V", DbObjectType.View }, { "P", DbObjectType.Procedure }, { "FN", DbObjectType.Function },
			{ "IF", DbObjectType.Function }, { "TF", DbObjectType.Function }, { "SN", DbObjectType.Synonym }, { "SO", DbObjectType.Sequence }
		};
		private readonly ServerSourceConnection source;

		public SourceControlServerMapper(IIocContainer container, IDbObjectSourceConnection source)
		{
			this.source = (ServerSourceConnection)source;
		}

		protected override DbObjectModel ReadDatabase()
		{
			IDataConnectionSupport connectionSupport = ((IServerLocation)source.Location).Connection;
			DbObjectModel model = NewDatabase(source.Database, source.Location);
			connectionSupport.Open();
			IDbConnection connection = connectionSupport.LockIDbConnection(source.Database);
			try
			{
				foreach (object[] row in DbObjects.DbObject.Rows(connection, "SELECT name, schema_id FROM sys.schemas"))
				{
					int id = Convert.ToInt32(row[1], CultureInfo.InvariantCulture);
					Add(model, DbObjectType.Schema, null, (string)row[0], id == 3 || id == 4 || id >= 16384);
				}
				foreach (object[] row in DbObjects.DbObject.Rows(connection, "SELECT o.name, s.name, o.type, o.is_ms_shipped FROM sys.objects o JOIN sys.schemas s ON s.schema_id = o.schema_id WHERE o.parent_object_id = 0 OR o.parent_object_id IS NULL"))
				{
					DbObjectType type;
					if (ObjectTypes.TryGetValue(((string)row[2]).Trim(), out type))
						Add(model, type, (string)row[1], (string)row[0], Convert.ToBoolean(row[3] is DBNull ? 0 : row[3], CultureInfo.InvariantCulture));
				}
				foreach (object[] row in DbObjects.DbObject.Rows(connection, "SELECT name FROM sys.triggers WHERE parent_class = 0"))
					Add(model, DbObjectType.Trigger, null, (string)row[0], false);
				foreach (object[] row in DbObjects.DbObject.Rows(connection, "SELECT name, type, principal_id, is_fixed_role FROM sys.database_principals"))
				{
					string type = ((string)row[1]).Trim();
					bool system = Convert.ToInt32(row[2], CultureInfo.InvariantCulture) < 5 || (row[3] is DBNull ? false : Convert.ToBoolean(row[3], CultureInfo.InvariantCulture)) || (string)row[0] == "public";
					if (type == "R")
						Add(model, DbObjectType.DatabaseRole, null, (string)row[0], system);
					else if (type == "A")
						Add(model, DbObjectType.ApplicationRole, null, (string)row[0], system);
					else if (type == "S" || type == "U" || type == "G")
						Add(model, DbObjectType.User, null, (string)row[0], system);
				}
			}
			finally
			{
				connectionSupport.UnlockIDbConnection(connection);
			}
			return model;
		}

		private void Add(DbObjectModel database, DbObjectType type, string schema, string name, bool system)
		{
			AddObject(database, type, schema, name, source.Location).IsSystem = system;
		}
	}

	/// <summary>
	/// The objects of a folder of scripts: each .sql file under it (at any depth) is the script of the
	/// object its first CREATE statement makes. The database is the folder's default owner, and a name
	/// without a schema takes the default schema.
	/// </summary>
	internal sealed class FolderMapper : WholeSourceMapper
	{
		private const string Name = @"(?:\[(?:[^\]]|\]\])+\]|""[^""]+""|[\w@#$]+)";
		private static readonly Regex Create = new Regex(@"^\s*CREATE\s+(?:OR\s+ALTER\s+)?(TABLE|VIEW|PROCEDURE|PROC|FUNCTION|TRIGGER|SCHEMA|USER|ROLE|APPLICATION\s+ROLE|SYNONYM|SEQUENCE)\s+(" + Name + @")(?:\s*\.\s*(" + Name + "))?",
			RegexOptions.IgnoreCase | RegexOptions.Multiline);
		private static readonly Dictionary<string, DbObjectType> Kinds = new Dictionary<string, DbObjectType>(StringComparer.OrdinalIgnoreCase)
		{
			{ "TABLE", DbObjectType.Table }, { "VIEW", DbObjectType.View }, { "PROCEDURE", DbObjectType.Procedure }, { "PROC", DbObjectType.Procedure },
			{ "FUNCTION", DbObjectType.Function }, { "TRIGGER", DbObjectType.Trigger }, { "SCHEMA", DbObjectType.Schema }, { "USER", DbObjectType.User },
			{ "ROLE", DbObjectType.DatabaseRole }, { "SYNONYM", DbObjectType.Synonym }, { "SEQUENCE", DbObjectType.Sequence }
		};
		private readonly FolderSourceConnection source;
		private readonly ISchemaObjectNameConverter names;

		public FolderMapper(IIocContainer container, IDbObjectSourceConnection source)
		{
			this.source = (FolderSourceConnection)source;
			names = container.Resolve<ISchemaObjectNameConverter>();
		}

		protected override DbObjectModel ReadDatabase()
		{
			DbObjectModel database = NewDatabase(DefaultOwner(DbObjectType.Database), source.Location);
			if (!source.Folder.Exists)
				return database;
			foreach (FileInfo file in source.Folder.GetFiles("*.sql", SearchOption.AllDirectories).OrderBy(f => f.FullName, StringComparer.Ordinal))
			{
				string script = File.ReadAllText(file.FullName);
				Match match = Create.Match(script);
				if (!match.Success)
					continue;
				string kind = Regex.Replace(match.Groups[1].Value, @"\s+", " ");
				DbObjectType type = kind.StartsWith("APPLICATION", StringComparison.OrdinalIgnoreCase) ? DbObjectType.ApplicationRole : Kinds[kind];
				string first = names.Validate(match.Groups[2].Value, ValidateOptions.Unquote);
				string second = match.Groups[3].Success ? names.Validate(match.Groups[3].Value, ValidateOptions.Unquote) : null;
				string schema = second != null ? first : IsSchemaObject(type) ? DefaultOwner(DbObjectType.Schema) ?? "dbo" : null;
				AddObject(database, type, schema, second ?? first, new FileLocation(file.FullName)).Script = script;
			}
			return database;
		}

		private string DefaultOwner(DbObjectType type)
		{
			string owner;
			return source.DefaultOwners.TryGetValue(type, out owner) ? owner : null;
		}

		private static bool IsSchemaObject(DbObjectType type)
		{
			return (type & (DbObjectType.Table | DbObjectType.View | DbObjectType.Procedure | DbObjectType.Function | DbObjectType.Synonym | DbObjectType.Sequence)) != 0;
		}
	}
}

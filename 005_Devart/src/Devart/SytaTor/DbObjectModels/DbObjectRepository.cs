using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// Registers the readers of objects: "ServerSource" (a database of a connection), "FolderSource"
	/// (a folder of scripts), the repository over them and the transformer into database objects.
	/// </summary>
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<ServerSourceConnection, IDbObjectSourceConnection>("ServerSource");
			builder.Register<FolderSourceConnection, IDbObjectSourceConnection>("FolderSource");
			builder.Register<DbObjectRepository, IDbObjectRepository>();
			builder.RegisterSingletone<DbObjectTransformer, IDbObjectTransformer>();
		}
	}

	/// <summary>The models of one source, read again on each Fill.</summary>
	internal sealed class DbObjectRepository : IDbObjectRepository
	{
		private readonly RepositoryOptions options;
		private IList<IDbObjectModel> roots = new List<IDbObjectModel>();

		public DbObjectRepository(RepositoryOptions options)
		{
			this.options = options;
		}

		public void Fill()
		{
			roots = options.Connection.Read(options.ErrorTarget, options.ProgressTarget);
		}

		public IList<IDbObjectModel> GetRootObjects(DbObjectType type)
		{
			return roots.Where(m => m.Type == type).ToList();
		}

		public IDbObjectModel GetObject(string uid)
		{
			return roots.SelectMany(Flatten).FirstOrDefault(m => string.Equals(m.UID, uid, StringComparison.OrdinalIgnoreCase));
		}

		private static IEnumerable<IDbObjectModel> Flatten(IDbObjectModel model)
		{
			return new[] { model }.Concat(model.Members.GetMembers().SelectMany(Flatten));
		}

		public void Dispose()
		{
			roots = new List<IDbObjectModel>();
		}
	}

	/// <summary>The base of the two sources: the default owners and the building of the models.</summary>
	internal abstract class SourceConnection : IDbObjectSourceConnection
	{
		private readonly Dictionary<DbObjectType, string> defaultOwners = new Dictionary<DbObjectType, string>();

		public IDictionary<DbObjectType, string> DefaultOwners
		{
			get { return defaultOwners; }
		}

		public ServerModel InitialServer { get; set; }

		public abstract IList<IDbObjectModel> Read(IErrorTarget errorTarget, IProgressTarget progressTarget);

		/// <summary>The default owner of the type, or null.</summary>
		protected string DefaultOwner(DbObjectType type)
		{
			string owner;
			return defaultOwners.TryGetValue(type, out owner) ? owner : null;
		}

		/// <summary>Adds an object model under its schema's model in the database model (made when missing).</summary>
		protected static DbObjectModel AddObject(DbObjectModel database, DbObjectType type, string schema, string name, ILocation location)
		{
			IDbObjectModel owner = database;
			if (schema != null)
			{
				owner = database.Members.GetMembersOfType(DbObjectType.Schema).FirstOrDefault(m => string.Equals(m.Name, schema, StringComparison.OrdinalIgnoreCase));
				if (owner == null)
				{
					owner = new DbObjectModel(DbObjectType.Schema, schema, location) { DatabaseName = database.Name, UID = DbObjectTransformer.Uid("Schema", null, schema) };
					database.Members.Add(owner);
				}
			}
			var model = new DbObjectModel(type, name, location)
			{
				DatabaseName = database.Name,
				SchemaName = schema,
				UID = DbObjectTransformer.Uid(type.ToString(), schema, name)
			};
			if (type == DbObjectType.Schema)
			{
				IDbObjectModel existing = database.Members.GetMembersOfType(DbObjectType.Schema).FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
				if (existing != null)
					return (DbObjectModel)existing;
				model.SchemaName = null;
				model.UID = DbObjectTransformer.Uid("Schema", null, name);
			}
			owner.Members.Add(model);
			return model;
		}
	}

	/// <summary>The objects of a database of a connection, read from its catalog.</summary>
	internal sealed class ServerSourceConnection : SourceConnection
	{
		private static readonly Dictionary<string, DbObjectType> ObjectTypes = new Dictionary<string, DbObjectType>
		{
			{ "U", DbObjectType.Table }, { "V", DbObjectType.View }, { "P", DbObjectType.Procedure }, { "FN", DbObjectType.Function },
			{ "IF", DbObjectType.Function }, { "TF", DbObjectType.Function }, { "SN", DbObjectType.Synonym }, { "SO", DbObjectType.Sequence }
		};
		private readonly IDataConnectionSupport connectionSupport;
		private readonly string database;

		public ServerSourceConnection(IDataConnectionSupport connectionSupport, string database)
		{
			this.connectionSupport = connectionSupport;
			this.database = database;
		}

		public override IList<IDbObjectModel> Read(IErrorTarget errorTarget, IProgressTarget progressTarget)
		{
			var location = new Location(connectionSupport.ConnectionString);
			var model = new DbObjectModel(DbObjectType.Database, database, location) { DatabaseName = database, ConnectionSupport = connectionSupport, UID = DbObjectTransformer.Uid("Database", null, database) };
			connectionSupport.Open();
			IDbConnection connection = connectionSupport.LockIDbConnection(database);
			try
			{
				foreach (object[] row in Rows(connection, "SELECT name, schema_id FROM sys.schemas"))
				{
					int id = Convert.ToInt32(row[1], CultureInfo.InvariantCulture);
					Add(model, DbObjectType.Schema, null, (string)row[0], id == 3 || id == 4 || id >= 16384);
				}
				foreach (object[] row in Rows(connection, "SELECT o.name, s.name, o.type, o.is_ms_shipped FROM sys.objects o JOIN sys.schemas s ON s.schema_id = o.schema_id WHERE o.parent_object_id = 0 OR o.parent_object_id IS NULL"))
				{
					DbObjectType type;
					if (ObjectTypes.TryGetValue(((string)row[2]).Trim(), out type))
						Add(model, type, (string)row[1], (string)row[0], Convert.ToBoolean(row[3] is DBNull ? 0 : row[3], CultureInfo.InvariantCulture));
				}
				foreach (object[] row in Rows(connection, "SELECT name FROM sys.triggers WHERE parent_class = 0"))
					Add(model, DbObjectType.Trigger, null, (string)row[0], false);
				foreach (object[] row in Rows(connection, "SELECT name, type, principal_id, is_fixed_role FROM sys.database_principals"))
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
			catch (Exception e)
			{
				if (errorTarget == null)
					throw;
				errorTarget.OnError(e);
			}
			finally
			{
				connectionSupport.UnlockIDbConnection(connection);
			}
			return new List<IDbObjectModel> { model };
		}

		private void Add(DbObjectModel database, DbObjectType type, string schema, string name, bool system)
		{
			DbObjectModel model = AddObject(database, type, schema, name, database.Location);
			model.IsSystem = system;
			model.ConnectionSupport = connectionSupport;
		}

		private static List<object[]> Rows(IDbConnection connection, string sql)
		{
			var rows = new List<object[]>();
			using (IDbCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				using (IDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						var row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(row);
					}
			}
			return rows;
		}
	}

	/// <summary>
	/// The objects of a folder of scripts: each .sql file under it (at any depth) is the script of the
	/// object its first CREATE statement makes. A name without a schema takes the default schema.
	/// </summary>
	internal sealed class FolderSourceConnection : SourceConnection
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
		private readonly DirectoryInfo folder;

		public FolderSourceConnection(DirectoryInfo folder)
		{
			this.folder = folder;
		}

		public override IList<IDbObjectModel> Read(IErrorTarget errorTarget, IProgressTarget progressTarget)
		{
			string databaseName = DefaultOwner(DbObjectType.Database);
			var database = new DbObjectModel(DbObjectType.Database, databaseName, new Location(folder.FullName)) { DatabaseName = databaseName, UID = DbObjectTransformer.Uid("Database", null, databaseName) };
			if (!folder.Exists)
				return new List<IDbObjectModel> { database };
			foreach (FileInfo file in folder.GetFiles("*.sql", SearchOption.AllDirectories).OrderBy(f => f.FullName, StringComparer.Ordinal))
			{
				if (progressTarget != null)
					progressTarget.CancellationToken.ThrowIfCancellationRequested();
				try
				{
					string script = File.ReadAllText(file.FullName);
					Match match = Create.Match(script);
					if (!match.Success)
						continue;
					string kind = Regex.Replace(match.Groups[1].Value, @"\s+", " ");
					DbObjectType type = kind.StartsWith("APPLICATION", StringComparison.OrdinalIgnoreCase) ? DbObjectType.ApplicationRole : Kinds[kind];
					string first = Unquote(match.Groups[2].Value);
					string second = match.Groups[3].Success ? Unquote(match.Groups[3].Value) : null;
					string schema = second != null ? first : IsSchemaObject(type) ? DefaultOwner(DbObjectType.Schema) ?? "dbo" : null;
					DbObjectModel model = AddObject(database, type, schema, second ?? first, new Location(file.FullName));
					model.Script = script;
				}
				catch (Exception e)
				{
					if (errorTarget == null)
						throw;
					errorTarget.OnError(e);
				}
			}
			return new List<IDbObjectModel> { database };
		}

		internal static bool IsSchemaObject(DbObjectType type)
		{
			return (type & (DbObjectType.Table | DbObjectType.View | DbObjectType.Procedure | DbObjectType.Function | DbObjectType.Synonym | DbObjectType.Sequence)) != 0;
		}

		private static string Unquote(string name)
		{
			if (name.StartsWith("[", StringComparison.Ordinal))
				return name.Substring(1, name.Length - 2).Replace("]]", "]");
			return name.Trim('"');
		}
	}

	/// <summary>Models into objects: a server model reads its script from the catalog, a folder model has its script.</summary>
	internal sealed class DbObjectTransformer : IDbObjectTransformer
	{
		public IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation)
		{
			var objectModel = (DbObjectModel)model;
			var parts = new List<string> { objectModel.DatabaseName };
			if (objectModel.SchemaName != null)
				parts.Add(objectModel.SchemaName);
			if (model.Type != DbObjectType.Database)
				parts.Add(model.Name);
			DbObject dbObject = objectModel.Script != null
				? new ScriptDbObject(objectModel.ConnectionSupport, model.Type.ToString(), parts, objectModel.Script, model.Location.Moniker)
				: DbObject.Create(objectModel.ConnectionSupport, model.Type.ToString(), parts, null);
			dbObject.IsSystem = objectModel.IsSystem;
			return dbObject;
		}

		public string GenerateUid(IIocContainer container, IDbObject dbObject)
		{
			return Uid(dbObject.ObjectType, dbObject.SchemaName, dbObject.Name);
		}

		internal static string Uid(string type, string schema, string name)
		{
			return (type + ":" + (schema == null ? string.Empty : schema + ".") + name).ToLowerInvariant();
		}
	}
}

namespace Devart.SytaTor.DbObjects
{
	/// <summary>An object read from its script in a file; its script is the file's text.</summary>
	internal sealed class ScriptDbObject : DbObject
	{
		private readonly string script;

		public ScriptDbObject(IDataConnectionSupport connectionSupport, string type, List<string> parts, string script, string file)
			: base(connectionSupport, type, parts, null)
		{
			this.script = script;
			File = file;
		}

		/// <summary>The file the script is read from.</summary>
		public string File { get; private set; }

		public override void Describe(bool refresh, object context)
		{
		}

		public override string GetDdlText(object options)
		{
			return script;
		}
	}
}

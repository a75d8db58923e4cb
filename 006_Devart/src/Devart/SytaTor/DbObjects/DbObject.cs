using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.DbObjects
{
  /// <summary>
  /// A table; the objects of a table (columns, indexes, constraints, triggers) are scripted with it.
  /// </summary>
  public interface IDbTable : IDbObject
  {
  }

  /// <summary>Whether an object is one the server holds or one still to be created.</summary>
  public enum DbObjectState
  {
    NotCreated,
    Created
  }

  /// <summary>
  /// An object of a SQL Server database, named by its database, its schema and owner (when it has
  /// them) and its name. Describing it reads its script from the catalog; an object the catalog
  /// doesn't list has no script. Security objects (logins, users, roles ...) are named by their
  /// database (none for a server's) and name, and read their properties from the catalog.
  /// </summary>
  public class DbObject : IDbObject
  {
    private static readonly Dictionary<string, string> DropKinds = new Dictionary<string, string>
    {
      { "Table", "TABLE" }, { "View", "VIEW" }, { "Procedure", "PROCEDURE" }, { "Function", "FUNCTION" }, { "Trigger", "TRIGGER" },
      { "Synonym", "SYNONYM" }, { "Sequence", "SEQUENCE" }, { "Rule", "RULE" }, { "Default", "DEFAULT" }, { "Queue", "QUEUE" },
      { "Schema", "SCHEMA" }, { "User", "USER" }, { "DatabaseRole", "ROLE" }, { "ApplicationRole", "APPLICATION ROLE" },
      { "UserDataType", "TYPE" }, { "UserTableType", "TYPE" }, { "ClrType", "TYPE" }, { "XmlSchemaCollection", "XML SCHEMA COLLECTION" },
      { "Assembly", "ASSEMBLY" }, { "Login", "LOGIN" }
    };
    /// <summary>The types sys.objects lists; the catalog tells whether such an object exists.</summary>
    private static readonly HashSet<string> SchemaObjectTypes = new HashSet<string>
    {
      "Table", "View", "Procedure", "Function", "Trigger", "Synonym", "Sequence", "Rule", "Default", "Queue",
      "PrimaryKey", "UniqueKey", "ForeignKey", "Check"
    };
    private List<string> parts;
    private readonly DbObject owner;
    private readonly string type;
    private readonly IServerInformation serverInformation;
    private string ddl;
    private bool described;

    protected DbObject(IDataConnectionSupport connectionSupport, string type, List<string> parts, DbObject owner)
    {
      ConnectionSupport = connectionSupport;
      this.type = type;
      this.parts = parts;
      this.owner = owner;
      ObjectState = DbObjectState.Created;
    }

    /// <summary>A security object of the database owner (null for one of the server), as the catalog holds it.</summary>
    protected DbObject(IIocContainer container, string name, string owner, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
    {
      IocContainer = container;
      ConnectionSupport = connectionSupport;
      this.serverInformation = serverInformation;
      parts = owner == null ? new List<string> { name } : new List<string> { owner, name };
      ObjectState = DbObjectState.Created;
    }

    /// <summary>The object; parts are its database, schema and owner (when it has them) and its name.</summary>
    internal static DbObject Create(IDataConnectionSupport connectionSupport, string type, List<string> parts, DbObject owner)
    {
      switch (type)
      {
        case "Table": return new DbTable(connectionSupport, type, parts, owner);
        case "Database": return new DbDatabase(connectionSupport, type, parts, owner);
        case "Procedure": return new DbProcedure(connectionSupport, type, parts, owner);
        default: return new DbObject(connectionSupport, type, parts, owner);
      }
    }

    /// <summary>The object a script in a file creates: its script is the file's text (named by parts, as Create).</summary>
    internal static DbObject FromScript(string type, List<string> parts, string script, string file, bool isSystem)
    {
      return new ScriptDbObject(type, parts, script, file) { IsSystem = isSystem };
    }

    public IIocContainer IocContainer { get; private set; }
    public IDataConnectionSupport ConnectionSupport { get; private set; }
    public IServerInformation ServerInformation => serverInformation ?? ConnectionSupport.ServerInformation;
    /// <summary>The kind of the object: Table, View, Login, User, DatabaseRole, Schema ...</summary>
    public virtual string ObjectType => type;

    public string Name
    {
      get { return parts[parts.Count - 1]; }
      set { parts[parts.Count - 1] = value; }
    }

    /// <summary>The name of what holds the object: the table of a column, else the database (null for a server's object).</summary>
    public string Owner => owner != null ? owner.Name : parts.Count > 1 ? parts[0] : null;
    public IDbObject OwnerObject => owner;
    public string FullName => string.Join(".", parts.Select(ComparisonService.Quote));
    /// <summary>The id the catalog gives the object (principal_id, schema_id ...); 0 while it has none.</summary>
    public long ObjectId { get; set; }
    public DbObjectState ObjectState { get; set; }
    public bool IsNotCreated => ObjectState == DbObjectState.NotCreated;
    private bool isSystem;
    private IDbObject database;

    /// <summary>True for the objects that every server or database has (sa, dbo, public, sys ...); a reader that knows it sets it.</summary>
    public virtual bool IsSystem
    {
      get { return isSystem; }
      internal set { isSystem = value; }
    }
    /// <summary>True when the catalog lists the object; known once it is described.</summary>
    internal bool Exists => ddl != null;

    /// <summary>The database that holds the object, for the objects that have one (when its reader gives it).</summary>
    public virtual IDbObject Database
    {
      get { return database; }
      set { database = value; }
    }

    /// <summary>The database of the object, as the first part of its name.</summary>
    protected internal string DatabaseName => parts[0];

    public string SchemaName => owner != null ? owner.SchemaName : parts.Count >= 3 ? parts[1] : null;

    /// <summary>The name within its database, e.g. [dbo].[Orders].</summary>
    protected string LocalName => SchemaName == null ? ComparisonService.Quote(Name) : ComparisonService.Quote(SchemaName) + "." + ComparisonService.Quote(Name);

    public object GetObjectId()
    {
      return ObjectType + ":" + FullName;
    }

    public virtual string GetPath()
    {
      return string.Join("/", new[] { DatabaseName, ObjectType }.Concat(parts.Skip(1)));
    }

    public virtual void Describe(bool refresh, object context)
    {
      if (refresh || !described)
        ddl = Query(ReadDdl);
      described = true;
    }

    public virtual string GetDdlText(object options)
    {
      Describe(false, null);
      return ddl ?? string.Empty;
    }

    public string GetDdlText(object options, IServerInformation serverInformation)
    {
      return GetDdlText(options);
    }

    /// <summary>A copy to edit: changing it leaves this object as it is.</summary>
    public virtual object Clone()
    {
      var clone = (DbObject)MemberwiseClone();
      clone.parts = new List<string>(parts);
      return clone;
    }

    public IDbObject CloneTo(IDbObject newOwner)
    {
      return (IDbObject)Clone();
    }

    /// <summary>The script that makes the object as this one, from the target (null: the script that creates it).</summary>
    public string GetAlterText(IDbObject target)
    {
      return Compare.ComparisonService.Script(new IDbObject[] { this }, new[] { target }, null, false);
    }

    /// <summary>What pairs the object with its older self in a comparison: its kind, owner and id (its name while it has none).</summary>
    internal virtual string ComparisonKey => ObjectType + "|" + Owner + "|" + (ObjectId > 0 ? "#" + ObjectId.ToString(CultureInfo.InvariantCulture) : Name.ToUpperInvariant());

    /// <summary>The database whose context the object's statements run in (master for a server's object), or null.</summary>
    internal virtual string ScriptDatabase => parts.Count > 1 ? parts[0] : null;

    /// <summary>True for an object of the server (a login, a server role).</summary>
    internal virtual bool IsServerObject => false;

    /// <summary>The statements that create the object.</summary>
    internal virtual IEnumerable<string> ScriptCreate(Compare.ScriptOptions options)
    {
      return new[] { GetDdlText(null) };
    }

    /// <summary>The statements that make the target (the object as the server holds it) like this one.</summary>
    internal virtual IEnumerable<string> ScriptAlter(DbObject target, Compare.ScriptOptions options)
    {
      throw new NotSupportedException();
    }

    /// <summary>The statements that drop the object.</summary>
    internal virtual IEnumerable<string> ScriptDrop(Compare.ScriptOptions options)
    {
      string kind;
      if (owner != null || !DropKinds.TryGetValue(ObjectType, out kind))
        throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, DbErrorsRes.CannotDropObject, FullName));
      return new[] { "DROP " + kind + " " + LocalName };
    }

    /// <summary>Drops the object on the server. The objects of a table are dropped with their table.</summary>
    internal void Drop()
    {
      string drop = ScriptDrop(null).Single();
      Query(connection => Rows(connection, drop));
      described = false;
    }

    /// <summary>The script of the object, or null when the catalog doesn't list it.</summary>
    protected virtual string ReadDdl(IDbConnection connection)
    {
      switch (ObjectType)
      {
        case "Schema":
          return Rows(connection, "SELECT p.name FROM sys.schemas s LEFT JOIN sys.database_principals p ON p.principal_id = s.principal_id WHERE s.name = @p0", Name)
            .Select(r => "CREATE SCHEMA " + ComparisonService.Quote(Name) + (r[0] is string ? " AUTHORIZATION " + ComparisonService.Quote((string)r[0]) : string.Empty)).FirstOrDefault();
        case "User":
          return Rows(connection, "SELECT default_schema_name FROM sys.database_principals WHERE name = @p0 AND type IN ('U', 'S', 'G', 'C', 'K')", Name)
            .Select(r => "CREATE USER " + ComparisonService.Quote(Name) + (r[0] is string ? " WITH DEFAULT_SCHEMA = " + ComparisonService.Quote((string)r[0]) : string.Empty)).FirstOrDefault();
        case "DatabaseRole":
          return Rows(connection, "SELECT name FROM sys.database_principals WHERE name = @p0 AND type = 'R'", Name)
            .Select(r => "CREATE ROLE " + ComparisonService.Quote(Name)).FirstOrDefault();
        case "Synonym":
          return Rows(connection, "SELECT base_object_name FROM sys.synonyms WHERE object_id = OBJECT_ID(@p0)", LocalName)
            .Select(r => "CREATE SYNONYM " + LocalName + " FOR " + r[0]).FirstOrDefault();
      }
      if (ObjectType == "Trigger" && SchemaName == null)
        return Rows(connection, "SELECT m.definition FROM sys.triggers t JOIN sys.sql_modules m ON m.object_id = t.object_id WHERE t.name = @p0 AND t.parent_class = 0", Name)
          .Select(r => r[0] as string ?? string.Empty).FirstOrDefault();
      if (owner != null && ObjectType != "Trigger")
        return owner.ReadDdl(connection);
      if (!SchemaObjectTypes.Contains(ObjectType))
        return string.Empty;
      return Rows(connection, "SELECT m.definition FROM sys.objects o LEFT JOIN sys.sql_modules m ON m.object_id = o.object_id WHERE o.object_id = OBJECT_ID(@p0)", LocalName)
        .Select(r => r[0] as string ?? string.Empty).FirstOrDefault();
    }

    /// <summary>Runs the reading on the connection, in the object's database.</summary>
    protected T Query<T>(Func<IDbConnection, T> read)
    {
      ConnectionSupport.Open();
      IDbConnection connection = ConnectionSupport.LockIDbConnection(ScriptDatabase ?? "master");
      try
      {
        return read(connection);
      }
      finally
      {
        ConnectionSupport.UnlockIDbConnection(connection);
      }
    }

    /// <summary>The rows of a query (whose values are @p0, @p1 ...) run in the object's database.</summary>
    internal List<object[]> ReadRows(string sql, params object[] values)
    {
      return Query(connection => Rows(connection, sql, values));
    }

    /// <summary>The rows of a query whose values are @p0, @p1 ...</summary>
    protected internal static List<object[]> Rows(IDbConnection connection, string sql, params object[] values)
    {
      var rows = new List<object[]>();
      using (IDbCommand command = connection.CreateCommand())
      {
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
          IDbDataParameter parameter = command.CreateParameter();
          parameter.ParameterName = "@p" + i;
          parameter.Value = values[i];
          command.Parameters.Add(parameter);
        }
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

  /// <summary>An object read from its script in a file; its script is the file's text.</summary>
  internal sealed class ScriptDbObject : DbObject
  {
    private readonly string script;

    public ScriptDbObject(string type, List<string> parts, string script, string file)
      : base(null, type, parts, null)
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

  /// <summary>
  /// A database; its collation is read from the server's catalog.
  /// </summary>
  internal sealed class DbDatabase : DbObject, IDatabase
  {
    public DbDatabase(IDataConnectionSupport connectionSupport, string type, List<string> parts, DbObject owner)
      : base(connectionSupport, type, parts, owner)
    {
    }

    public string CollationName
    {
      get { return (string)Query(connection => Rows(connection, "SELECT collation_name FROM sys.databases WHERE name = @p0", Name).Select(r => r[0]).FirstOrDefault()); }
    }

    protected override string ReadDdl(IDbConnection connection)
    {
      return Rows(connection, "SELECT name FROM sys.databases WHERE name = @p0", Name).Select(r => "CREATE DATABASE " + ComparisonService.Quote(Name)).FirstOrDefault();
    }
  }

  internal sealed class DbProcedure : DbObject, IDbProcedure
  {
    public DbProcedure(IDataConnectionSupport connectionSupport, string type, List<string> parts, DbObject owner)
      : base(connectionSupport, type, parts, owner)
    {
    }
  }

  /// <summary>
  /// A table, scripted from the catalog: its columns, keys, indexes and triggers.
  /// </summary>
  internal sealed class DbTable : DbObject, IDbTable
  {
    public DbTable(IDataConnectionSupport connectionSupport, string type, List<string> parts, DbObject owner)
      : base(connectionSupport, type, parts, owner)
    {
    }

    protected override string ReadDdl(IDbConnection connection)
    {
      List<object[]> columns = Rows(connection, @"SELECT c.name, t.name, c.max_length, c.precision, c.scale, c.is_nullable, c.is_identity
FROM sys.columns c
JOIN sys.types t ON t.user_type_id = c.user_type_id
WHERE c.object_id = OBJECT_ID(@p0)
ORDER BY c.column_id", LocalName);
      if (columns.Count == 0)
        return null;
      List<string> lines = columns.Select(r => "  " + ComparisonService.Quote((string)r[0]) + " " + TypeText((string)r[1], Convert.ToInt32(r[2]), Convert.ToInt32(r[3]), Convert.ToInt32(r[4]))
        + (Convert.ToBoolean(r[6]) ? " IDENTITY" : string.Empty) + (Convert.ToBoolean(r[5]) ? " NULL" : " NOT NULL")).ToList();
      var after = new StringBuilder();
      List<object[]> indexColumns = Rows(connection, @"SELECT i.name, i.type_desc, i.is_unique, i.is_primary_key, i.is_unique_constraint, c.name, ic.is_descending_key, ic.is_included_column
FROM sys.indexes i
JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id
JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id
WHERE i.object_id = OBJECT_ID(@p0)
ORDER BY i.index_id, ic.index_column_id", LocalName);
      foreach (IGrouping<string, object[]> index in indexColumns.GroupBy(r => (string)r[0]))
      {
        object[] first = index.First();
        string keys = string.Join(", ", index.Where(r => !Convert.ToBoolean(r[7])).Select(r => ComparisonService.Quote((string)r[5]) + (Convert.ToBoolean(r[6]) ? " DESC" : string.Empty)));
        string included = string.Join(", ", index.Where(r => Convert.ToBoolean(r[7])).Select(r => ComparisonService.Quote((string)r[5])));
        if (Convert.ToBoolean(first[3]) || Convert.ToBoolean(first[4]))
          lines.Add("  CONSTRAINT " + ComparisonService.Quote(index.Key) + (Convert.ToBoolean(first[3]) ? " PRIMARY KEY " : " UNIQUE ") + first[1] + " (" + keys + ")");
        else
          after.Append("CREATE " + (Convert.ToBoolean(first[2]) ? "UNIQUE " : string.Empty) + first[1] + " INDEX " + ComparisonService.Quote(index.Key) + " ON " + LocalName
            + " (" + keys + ")" + (included.Length > 0 ? " INCLUDE (" + included + ")" : string.Empty) + Environment.NewLine + "GO" + Environment.NewLine);
      }
      foreach (object[] trigger in Rows(connection, "SELECT m.definition FROM sys.triggers t JOIN sys.sql_modules m ON m.object_id = t.object_id WHERE t.parent_id = OBJECT_ID(@p0)", LocalName))
        after.Append(trigger[0]).Append(Environment.NewLine + "GO" + Environment.NewLine);
      return "CREATE TABLE " + LocalName + " (" + Environment.NewLine + string.Join("," + Environment.NewLine, lines) + Environment.NewLine + ")"
        + Environment.NewLine + "GO" + Environment.NewLine + after;
    }

    private static string TypeText(string type, int length, int precision, int scale)
    {
      switch (type)
      {
        case "char":
        case "varchar":
        case "binary":
        case "varbinary":
          return type + "(" + (length < 0 ? "MAX" : length.ToString(CultureInfo.InvariantCulture)) + ")";
        case "nchar":
        case "nvarchar":
          return type + "(" + (length < 0 ? "MAX" : (length / 2).ToString(CultureInfo.InvariantCulture)) + ")";
        case "decimal":
        case "numeric":
          return type + "(" + precision + ", " + scale + ")";
        default:
          return type;
      }
    }
  }
}

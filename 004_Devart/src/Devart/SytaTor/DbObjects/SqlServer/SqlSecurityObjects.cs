/*
 * Reads the security catalog of one SQL Server database, or of the server, into the collections
 * and lookup lists the security editors use. Each class hands its DbObjectCollections a reader
 * delegate. The name lists and the schema-owner map are queried on first access and cached in
 * fields. ResetProperties resets the collections and clears those fields, so the next access
 * queries again, and CreateChildren does the same first when asked to refresh. The static methods
 * turn permission rows into SqlPrivilege objects for a principal, and ReadPrincipal fetches one
 * principal's row with the shared PrincipalQuery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.DbObjects.SqlServer
{
  /// <summary>
  /// The security of one database: its users, database roles, application roles and schemas, read from its
  /// catalog when first asked for and kept until ResetProperties.
  /// </summary>
  public class SqlDatabaseSecurity : DbObject
  {
    /// <summary>name, principal_id, type, default schema, default language, authentication type, fixed role, owner, login.</summary>
    internal const string PrincipalQuery = @"SELECT p.name, p.principal_id, p.type, p.default_schema_name, p.default_language_name, p.authentication_type, p.is_fixed_role, o.name, l.name
FROM sys.database_principals p
LEFT JOIN sys.database_principals o ON o.principal_id = p.owning_principal_id
LEFT JOIN sys.server_principals l ON l.sid = p.sid";
    /// <summary>
    /// The columns are 0 name, 1 schema_id and 2 owner name. SqlSchema's Describe and Read use the
    /// same query, adding a WHERE or an ORDER BY.
    /// </summary>
    internal const string SchemaQuery = "SELECT s.name, s.schema_id, p.name FROM sys.schemas s LEFT JOIN sys.database_principals p ON p.principal_id = s.principal_id";
    /// <summary>
    /// The columns are 0 class, 1 permission, 2 state, 3 object, 4 object's schema, 5 object type,
    /// 6 column, 7 schema. Each join matches only for its class: objects for class 1, columns for
    /// class 1 with a minor_id above 0, and schemas for class 3. Columns that do not apply come
    /// back null.
    /// </summary>
    private const string PrivilegeQuery = @"SELECT p.class, p.permission_name, p.state, o.name, os.name, o.type, c.name, s.name
FROM sys.database_permissions p
LEFT JOIN sys.objects o ON p.class = 1 AND o.object_id = p.major_id
LEFT JOIN sys.schemas os ON os.schema_id = o.schema_id
LEFT JOIN sys.columns c ON p.class = 1 AND p.minor_id > 0 AND c.object_id = p.major_id AND c.column_id = p.minor_id
LEFT JOIN sys.schemas s ON p.class = 3 AND s.schema_id = p.major_id
WHERE p.grantee_principal_id = @p0";
    private readonly SqlSecurity security;
    /// <summary>
    /// This map is filled on the first read of SchemaOwnerMap and set back to null by
    /// ResetProperties.
    /// </summary>
    private Dictionary<string, long> schemaOwnerMap;
    private List<string> certificateNames, asymmetricKeyNames;

    public SqlDatabaseSecurity(IIocContainer container, string databaseName, SqlSecurity security)
      : base(container, databaseName, null, security.ConnectionSupport, null)
    {
      this.security = security;
      // Each principal collection's reader calls ReadPrincipals and keeps only its own kind of
      // principal.
      Users = new DbObjectCollection(this, "User", () => ReadPrincipals().OfType<SqlUser>());
      Roles = new DbObjectCollection(this, "DatabaseRole", () => ReadPrincipals().OfType<SqlRole>().Where(r => !r.IsApplicationRole));
      ApplicationRoles = new DbObjectCollection(this, "ApplicationRole", () => ReadPrincipals().OfType<SqlRole>().Where(r => r.IsApplicationRole));
      Schemas = new DbObjectCollection(this, "Schema", ReadSchemas);
    }

    public override string ObjectType => "SqlDatabaseSecurity";
    internal override string ScriptDatabase => Name;

    public DbObjectCollection Users { get; private set; }
    public DbObjectCollection Roles { get; private set; }
    public DbObjectCollection ApplicationRoles { get; private set; }
    public DbObjectCollection Schemas { get; private set; }

    /// <summary>The users whose object permissions can't be changed: the database owner and the catalog's own.</summary>
    public ReadOnlyCollection<string> NoObjectPermissionsUsers { get; } = new ReadOnlyCollection<string>(new[] { "dbo", "sys", "information_schema" });
    /// <summary>The principals whose role membership can't be changed.</summary>
    public ReadOnlyCollection<string> NoChangableRoleMembers { get; } = new ReadOnlyCollection<string>(new[] { "dbo", "sys", "information_schema" });
    /// <summary>The schemas whose owner can't be changed.</summary>
    public ReadOnlyCollection<string> NoChangableSchemaNames { get; } = new ReadOnlyCollection<string>(new[] { "dbo", "guest", "sys", "information_schema" });

    /// <summary>Each schema's owner (principal_id), by schema name.</summary>
    public IDictionary<string, long> SchemaOwnerMap
    {
      get
      {
        if (schemaOwnerMap == null)
        {
          // Keys ignore case, so lookups by schema name are not case-sensitive.
          schemaOwnerMap = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
          foreach (object[] row in ReadRows("SELECT name, principal_id FROM sys.schemas ORDER BY name"))
            schemaOwnerMap[(string)row[0]] = row[1] is DBNull ? -1 : Convert.ToInt64(row[1]);
        }
        return schemaOwnerMap;
      }
    }

    public IEnumerable<string> SchemaNames => SchemaOwnerMap.Keys;

    /// <summary>
    /// These names come from the current database's sys.certificates, while the server's list reads
    /// master.
    /// </summary>
    public IEnumerable<string> CerificateNames
    {
      get { return certificateNames ?? (certificateNames = Names("SELECT name FROM sys.certificates ORDER BY name")); }
    }

    public IEnumerable<string> AsmKeyNames
    {
      get { return asymmetricKeyNames ?? (asymmetricKeyNames = Names("SELECT name FROM sys.asymmetric_keys ORDER BY name")); }
    }

    public void DescribeUsers()
    {
      Users.CreateChildren(null, null, true, SchemaType.Full, null);
    }

    public void DescribeRoles()
    {
      Roles.CreateChildren(null, null, true, SchemaType.Full, null);
    }

    public void DescribeAppRoles()
    {
      ApplicationRoles.CreateChildren(null, null, true, SchemaType.Full, null);
    }

    /// <summary>Forgets what was read of the database: it is read again when next asked for.</summary>
    public void ResetProperties()
    {
      Users.Reset();
      Roles.Reset();
      ApplicationRoles.Reset();
      Schemas.Reset();
      schemaOwnerMap = null;
      // The cached name lists are dropped too, so certificates or keys added since are seen on the
      // next read.
      certificateNames = asymmetricKeyNames = null;
    }

    /// <summary>Adds the collections of the database (users, roles, application roles, schemas).</summary>
    public void CreateChildren(IList children, object parent, bool refresh, SchemaType schemaType, object context)
    {
      // A refresh clears every cache before the collections are handed out.
      if (refresh)
        ResetProperties();
      children.Add(Users);
      children.Add(Roles);
      children.Add(ApplicationRoles);
      children.Add(Schemas);
    }

    /// <summary>The path of the database's node in the Security Manager's tree.</summary>
    public override string GetPath()
    {
      return SytaTorUtils.GetStringResourceByType("Database", true) + "\u0001" + Name;
    }

    private List<DbObject> ReadPrincipals()
    {
      var result = new List<DbObject>();
      // Role memberships are read once for the whole database and then matched to each role by
      // role_principal_id, instead of one query per role.
      List<object[]> members = ReadRows("SELECT rm.role_principal_id, m.principal_id, m.name FROM sys.database_role_members rm JOIN sys.database_principals m ON m.principal_id = rm.member_principal_id");
      foreach (object[] row in ReadRows(PrincipalQuery + " ORDER BY p.name"))
      {
        // Types R and A become SqlRole, with A marked as an application role. Any other type
        // becomes a SqlUser.
        string type = ((string)row[2]).Trim();
        if (type == "R" || type == "A")
        {
          var role = new SqlRole(IocContainer, (string)row[0], Name, type == "A", ConnectionSupport, ServerInformation);
          role.Read(row);
          // For example, membership rows (5, 7, x) and (6, 8, y) give the role with ObjectId 5 a
          // single member: id 7, named x.
          role.RoleMembers.AddRange(members.Where(m => Convert.ToInt64(m[0]) == role.ObjectId).Select(m => new RoleMember(Convert.ToInt32(m[1]), (string)m[2])));
          result.Add(role);
        }
        else
        {
          var user = new SqlUser(IocContainer, (string)row[0], Name, ConnectionSupport, ServerInformation);
          user.Read(row);
          result.Add(user);
        }
      }
      return result;
    }

    private IEnumerable<DbObject> ReadSchemas()
    {
      return ReadRows(SchemaQuery + " ORDER BY s.name").Select(row =>
      {
        // The owner is passed as null here, and Read sets it from the row's third column.
        var schema = new SqlSchema(IocContainer, (string)row[0], Name, null, ConnectionSupport, ServerInformation);
        schema.Read(row);
        return schema;
      }).ToList();
    }

    private List<string> Names(string sql)
    {
      return ReadRows(sql).Select(r => (string)r[0]).ToList();
    }

    /// <summary>The row of a database principal (by id when it has one, else by name), or null.</summary>
    internal static object[] ReadPrincipal(DbPrincipal principal)
    {
      // PrincipalQuery has no WHERE of its own, so both suffixes start one.
      return principal.ReadRow(PrincipalQuery, " WHERE p.principal_id = @p0", " WHERE p.name = @p0");
    }

    /// <summary>The permissions a database principal holds on its database, its schemas, objects and columns.</summary>
    internal static PrivilegeCollection ReadPrivileges(DbPrincipal principal)
    {
      var result = new PrivilegeCollection();
      // A principal with an id of zero or less gets an empty collection, and no query is run.
      if (principal.ObjectId <= 0)
        return result;
      foreach (object[] row in principal.ReadRows(PrivilegeQuery, (int)principal.ObjectId))
      {
        int permissionClass = Convert.ToInt32(row[0]);
        SqlPrivilege privilege;
        // Class 0 rows become database permissions, with Owner as both the object and the owner.
        // Class 3 rows become schema permissions named by column 7. Other rows count only when an
        // object name came back, and become object permissions, or column permissions when a
        // column name is present. Rows matching none of these are skipped.
        if (permissionClass == 0)
          privilege = new SqlPrivilege((string)row[1], principal.Owner, principal.Owner, SqlPrivilegeState.None) { ObjectType = "Database" };
        else if (permissionClass == 3)
          privilege = new SqlPrivilege((string)row[1], row[7] as string, principal.Owner, SqlPrivilegeState.None) { ObjectType = "Schema" };
        else if (row[3] is string)
          privilege = new SqlPrivilege((string)row[1], (string)row[3], row[4] as string, SqlPrivilegeState.None)
          {
            ObjectType = row[6] is string ? "Column" : Utils.SqlDbObjectUtils.GetType(row[5] as string),
            Column = row[6] as string
          };
        else
          continue;
        // The state comes from the catalog's state column. AdminOption is true only when that
        // state is GrantAdmin.
        privilege.State = SqlPrivilege.FromCatalog(row[2] as string);
        privilege.AdminOption = privilege.State == SqlPrivilegeState.GrantAdmin;
        result.Add(privilege);
      }
      return result;
    }
  }

  /// <summary>
  /// The security of the server: its logins and server roles, the languages, credentials, certificates and keys
  /// that logins may use, read when first asked for and kept until ResetProperties.
  /// </summary>
  public class SqlServerSecurity : DbObject
  {
    private readonly SqlSecurity security;
    /// <summary>
    /// These lists are filled on first access and cleared by ResetProperties.
    /// </summary>
    private List<string> credentialNames, certificateNames, asymmetricKeyNames;
    private List<KeyValuePair<string, string>> languages;

    public SqlServerSecurity(IIocContainer container, SqlSecurity security)
      : base(container, "Server", null, security.ConnectionSupport, null)
    {
      this.security = security;
      Logins = new DbObjectCollection(this, "Login", ReadLogins);
      ServerRoles = new DbObjectCollection(this, "ServerRole", ReadServerRoles);
    }

    public override string ObjectType => "SqlServerSecurity";

    public DbObjectCollection Logins { get; private set; }
    public DbObjectCollection ServerRoles { get; private set; }

    /// <summary>The server roles whose members can't be changed: every login is a member of public.</summary>
    public ReadOnlyCollection<string> NoChangableServerRoles { get; } = new ReadOnlyCollection<string>(new[] { "public" });

    /// <summary>
    /// Both name lists come from the loaded collections, not from a query of their own.
    /// </summary>
    public IEnumerable<string> LoginNames => Logins.Cast<IDbObject>().Select(l => l.Name);
    public IEnumerable<string> ServerRoleNames => ServerRoles.Cast<IDbObject>().Select(r => r.Name);

    /// <summary>The languages of the server, each by its name.</summary>
    public ICollection<KeyValuePair<string, string>> Languages
    {
      get
      {
        // Each language becomes a pair that uses its name as both key and value.
        return languages ?? (languages = ReadRows("SELECT name FROM sys.syslanguages ORDER BY name")
          .Select(r => new KeyValuePair<string, string>((string)r[0], (string)r[0])).ToList());
      }
    }

    public IEnumerable<string> CredentialNames
    {
      get { return credentialNames ?? (credentialNames = Names("SELECT name FROM sys.credentials ORDER BY name")); }
    }

    public IEnumerable<string> CerificateNames
    {
      // The server-level certificate and key names are read from master rather than from the
      // current database.
      get { return certificateNames ?? (certificateNames = Names("SELECT name FROM master.sys.certificates ORDER BY name")); }
    }

    public IEnumerable<string> AsmKeyNames
    {
      get { return asymmetricKeyNames ?? (asymmetricKeyNames = Names("SELECT name FROM master.sys.asymmetric_keys ORDER BY name")); }
    }

    /// <summary>The user of the database that the login maps to (by its sid), or null.</summary>
    public SqlUser GetUserMappedToLogin(IDbObject login, string databaseName)
    {
      // A login that has not been created yet has no id to match, so the result is null.
      if (((DbObject)login).IsNotCreated)
        return null;
      SqlDatabaseSecurity dbSecurity = security.GetDbSecurity(databaseName);
      // The database user is matched to the login by sid. If GetDbSecurity returns null, or
      // nothing matches, the result is null.
      object[] mapped = dbSecurity == null ? null : dbSecurity.ReadRows("SELECT u.name FROM sys.database_principals u JOIN sys.server_principals l ON l.sid = u.sid WHERE l.principal_id = @p0", (int)((DbObject)login).ObjectId).FirstOrDefault();
      // The user is then looked up by name in the Users collection, comparing case-sensitively. A
      // name not found there gives null.
      return mapped == null ? null : dbSecurity.Users.Cast<SqlUser>().FirstOrDefault(u => u.Name == (string)mapped[0]);
    }

    /// <summary>Forgets what was read of the server: it is read again when next asked for.</summary>
    public void ResetProperties()
    {
      Logins.Reset();
      ServerRoles.Reset();
      credentialNames = certificateNames = asymmetricKeyNames = null;
      languages = null;
    }

    private IEnumerable<DbObject> ReadLogins()
    {
      return ReadRows(SqlLogin.LoginQuery + " ORDER BY p.name").Select(row =>
      {
        var login = new SqlLogin(IocContainer, (string)row[0], ConnectionSupport, ServerInformation);
        login.Read(row);
        return login;
      }).ToList();
    }

    private IEnumerable<DbObject> ReadServerRoles()
    {
      // Memberships are read once and then matched to each role by role_principal_id.
      List<object[]> members = ReadRows("SELECT rm.role_principal_id, m.principal_id, m.name FROM sys.server_role_members rm JOIN sys.server_principals m ON m.principal_id = rm.member_principal_id");
      return ReadRows("SELECT name, principal_id FROM sys.server_principals WHERE type = 'R' ORDER BY name").Select(row =>
      {
        // Only the name and id are set on each server role here.
        var role = new SqlServerRole(IocContainer, (string)row[0], ConnectionSupport, ServerInformation) { ObjectId = Convert.ToInt64(row[1]) };
        role.RoleMembers.AddRange(members.Where(m => Convert.ToInt64(m[0]) == role.ObjectId).Select(m => new RoleMember(Convert.ToInt32(m[1]), (string)m[2])));
        return role;
      }).ToList();
    }

    private List<string> Names(string sql)
    {
      return ReadRows(sql).Select(r => (string)r[0]).ToList();
    }

    /// <summary>The server permissions a login (or server role) holds.</summary>
    internal static PrivilegeCollection ReadPrivileges(DbPrincipal principal)
    {
      var result = new PrivilegeCollection();
      // A principal with an id of zero or less gets an empty collection, and no query is run.
      if (principal.ObjectId <= 0)
        return result;
      // Only rows of class 100 are read, ordered by permission name.
      foreach (object[] row in principal.ReadRows("SELECT permission_name, state FROM sys.server_permissions WHERE class = 100 AND grantee_principal_id = @p0 ORDER BY permission_name", (int)principal.ObjectId))
      {
        // Server permissions name no object or owner, so both are null.
        var privilege = new SqlPrivilege((string)row[0], null, null, SqlPrivilege.FromCatalog(row[1] as string));
        privilege.AdminOption = privilege.State == SqlPrivilegeState.GrantAdmin;
        result.Add(privilege);
      }
      return result;
    }
  }
}

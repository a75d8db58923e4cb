using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;

namespace Devart.SytaTor.Security.Sql
{
  /// <summary>How a database user authenticates (sys.database_principals.authentication_type).</summary>
  public enum AutentificationType
  {
    None,
    SqlServer,
    Windows,
    Azure
  }

  /// <summary>
  /// The state of a permission (sys.database_permissions.state, sys.server_permissions.state). The object
  /// permission pages name the states Grant, GrantAdmin and Deny; the server permission page Granted,
  /// GrantedWithGrantOption and Denied: they are the same states.
  /// </summary>
  public enum SqlPrivilegeState
  {
    None = 0,
    Unspecified = None,
    Grant = 1,
    Granted = Grant,
    GrantAdmin = 2,
    GrantedWithGrantOption = GrantAdmin,
    Deny = 3,
    Denied = Deny
  }

  /// <summary>A SQL Server permission, granted, granted with grant option or denied.</summary>
  public class SqlPrivilege : Privilege, ISqlPrivilege
  {
    public SqlPrivilege(string name, string objectName, string objectOwner, SqlPrivilegeState state)
      : base(name, objectName, objectOwner)
    {
      State = state;
    }

    public SqlPrivilegeState State { get; set; }

    internal override bool IsHeld => State != SqlPrivilegeState.None;

    /// <summary>The state of a permission row of the catalog: G, W or D.</summary>
    internal static SqlPrivilegeState FromCatalog(string state)
    {
      switch ((state ?? string.Empty).Trim())
      {
        case "G": return SqlPrivilegeState.Grant;
        case "W": return SqlPrivilegeState.GrantAdmin;
        case "D": return SqlPrivilegeState.Deny;
        default: return SqlPrivilegeState.None;
      }
    }

    /// <summary>GRANT, GRANT WITH GRANT OPTION or DENY, unless the grantee holds the permission so; a grant option given up is revoked.</summary>
    internal override IEnumerable<string> Script(Privilege before, string grantee)
    {
      SqlPrivilegeState old = before == null ? SqlPrivilegeState.None : ((ISqlPrivilege)before).State;
      if (old == State)
        yield break;
      switch (State)
      {
        case SqlPrivilegeState.Deny:
          yield return "DENY " + Name + On + " TO " + grantee + (old == SqlPrivilegeState.GrantAdmin ? " CASCADE" : string.Empty);
          break;
        case SqlPrivilegeState.GrantAdmin:
          yield return "GRANT " + Name + On + " TO " + grantee + " WITH GRANT OPTION";
          break;
        default:
          yield return old == SqlPrivilegeState.GrantAdmin
            ? "REVOKE GRANT OPTION FOR " + Name + On + " FROM " + grantee + " CASCADE"
            : "GRANT " + Name + On + " TO " + grantee;
          break;
      }
    }

    internal override string ScriptRevoke(string grantee)
    {
      return "REVOKE " + Name + On + " FROM " + grantee + (State == SqlPrivilegeState.GrantAdmin ? " CASCADE" : string.Empty);
    }
  }

  /// <summary>A member of a role: a user or role of its database, or a login of a server role.</summary>
  public class RoleMember
  {
    public RoleMember(int memberId, string name)
    {
      MemberId = memberId;
      Name = name;
    }

    /// <summary>The principal_id of the member; -1 when not known.</summary>
    public int MemberId { get; private set; }
    public string Name { get; private set; }
  }

  /// <summary>
  /// A database role or an application role. A role built by a page holds only the members the page edits,
  /// and its comparison adds or drops those members.
  /// </summary>
  public class SqlRole : DbPrincipal
  {
    public SqlRole(IIocContainer container, string name, string database, bool isApplicationRole, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, database, connectionSupport, serverInformation)
    {
      IsApplicationRole = isApplicationRole;
    }

    public bool IsApplicationRole { get; private set; }
    /// <summary>The owner of a database role.</summary>
    public string PrincipalName { get; set; }
    /// <summary>The default schema of an application role.</summary>
    public string DefaultSchema { get; set; }
    public List<RoleMember> RoleMembers { get; private set; } = new List<RoleMember>();
    internal bool IsFixedRole { get; set; }

    public override string ObjectType => IsApplicationRole ? "ApplicationRole" : "DatabaseRole";
    public override bool IsSystem => IsFixedRole || string.Equals(Name, "public", StringComparison.OrdinalIgnoreCase);

    public override object Clone()
    {
      var clone = (SqlRole)base.Clone();
      clone.RoleMembers = new List<RoleMember>(RoleMembers);
      return clone;
    }

    /// <summary>Reads the role (by id, else by name) and its members again.</summary>
    public override void Describe(bool refresh, object context)
    {
      var row = SqlDatabaseSecurity.ReadPrincipal(this);
      if (row == null)
        return;
      Read(row);
      ResetRead();
      RoleMembers.Clear();
      foreach (object[] member in ReadRows("SELECT m.principal_id, m.name FROM sys.database_role_members rm JOIN sys.database_principals m ON m.principal_id = rm.member_principal_id WHERE rm.role_principal_id = @p0", (int)ObjectId))
        RoleMembers.Add(new RoleMember(Convert.ToInt32(member[0]), (string)member[1]));
    }

    /// <summary>Takes the values of a principal row (SqlDatabaseSecurity.PrincipalQuery).</summary>
    internal void Read(object[] row)
    {
      Name = (string)row[0];
      ObjectId = Convert.ToInt64(row[1]);
      DefaultSchema = row[3] as string;
      IsFixedRole = row[6] is bool ? (bool)row[6] : Convert.ToInt32(row[6] is DBNull ? 0 : row[6]) != 0;
      PrincipalName = row[7] as string;
      ObjectState = DbObjectState.Created;
    }

    protected override PrivilegeCollection ReadPrivileges()
    {
      return SqlDatabaseSecurity.ReadPrivileges(this);
    }

    internal override IEnumerable<string> ScriptCreate(ScriptOptions options)
    {
      if (IsApplicationRole)
        yield return "CREATE APPLICATION ROLE " + QuotedName + " WITH PASSWORD = " + SqlLogin.Literal(Password)
          + (string.IsNullOrEmpty(DefaultSchema) ? string.Empty : ", DEFAULT_SCHEMA = " + ComparisonService.Quote(DefaultSchema));
      else
        yield return "CREATE ROLE " + QuotedName + (string.IsNullOrEmpty(PrincipalName) ? string.Empty : " AUTHORIZATION " + ComparisonService.Quote(PrincipalName));
      foreach (RoleMember member in RoleMembers)
        yield return "ALTER ROLE " + QuotedName + " ADD MEMBER " + ComparisonService.Quote(member.Name);
      foreach (string statement in ScriptPrivileges(options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptAlter(DbObject target, ScriptOptions options)
    {
      var old = (SqlRole)target;
      if (old.Name != Name)
        yield return (IsApplicationRole ? "ALTER APPLICATION ROLE " : "ALTER ROLE ") + old.QuotedName + " WITH NAME = " + QuotedName;
      if (IsApplicationRole)
      {
        var with = new List<string>();
        if (!string.IsNullOrEmpty(Password) && Password != old.Password)
          with.Add("PASSWORD = " + SqlLogin.Literal(Password));
        if (!string.IsNullOrEmpty(DefaultSchema) && !string.Equals(DefaultSchema, old.DefaultSchema, StringComparison.OrdinalIgnoreCase))
          with.Add("DEFAULT_SCHEMA = " + ComparisonService.Quote(DefaultSchema));
        if (with.Count > 0)
          yield return "ALTER APPLICATION ROLE " + QuotedName + " WITH " + string.Join(", ", with);
      }
      else if (!string.IsNullOrEmpty(PrincipalName) && !string.Equals(PrincipalName, old.PrincipalName, StringComparison.OrdinalIgnoreCase))
        yield return "ALTER AUTHORIZATION ON ROLE::" + QuotedName + " TO " + ComparisonService.Quote(PrincipalName);
      foreach (string statement in ScriptMembers(RoleMembers, old.RoleMembers, "ALTER ROLE " + QuotedName))
        yield return statement;
      foreach (string statement in ScriptPrivileges(old, options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptDrop(ScriptOptions options)
    {
      yield return (IsApplicationRole ? "DROP APPLICATION ROLE " : "DROP ROLE ") + QuotedName;
    }

    /// <summary>ADD MEMBER for the members that are new, DROP MEMBER for those that are gone.</summary>
    internal static IEnumerable<string> ScriptMembers(List<RoleMember> members, List<RoleMember> oldMembers, string alter)
    {
      foreach (RoleMember member in members.Where(m => !oldMembers.Any(o => string.Equals(o.Name, m.Name, StringComparison.OrdinalIgnoreCase))))
        yield return alter + " ADD MEMBER " + ComparisonService.Quote(member.Name);
      foreach (RoleMember member in oldMembers.Where(o => !members.Any(m => string.Equals(o.Name, m.Name, StringComparison.OrdinalIgnoreCase))))
        yield return alter + " DROP MEMBER " + ComparisonService.Quote(member.Name);
    }
  }

  /// <summary>A role of the server (sysadmin, dbcreator ...); a role built by a page holds only the logins it edits.</summary>
  public class SqlServerRole : DbPrincipal
  {
    public SqlServerRole(IIocContainer container, string name, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, null, connectionSupport, serverInformation)
    {
    }

    public List<RoleMember> RoleMembers { get; private set; } = new List<RoleMember>();

    public override string ObjectType => "ServerRole";
    internal override bool IsServerObject => true;
    internal override string ScriptDatabase => "master";

    public override object Clone()
    {
      var clone = (SqlServerRole)base.Clone();
      clone.RoleMembers = new List<RoleMember>(RoleMembers);
      return clone;
    }

    protected override PrivilegeCollection ReadPrivileges()
    {
      return SqlServerSecurity.ReadPrivileges(this);
    }

    internal override IEnumerable<string> ScriptCreate(ScriptOptions options)
    {
      yield return "CREATE SERVER ROLE " + QuotedName;
      foreach (RoleMember member in RoleMembers)
        yield return "ALTER SERVER ROLE " + QuotedName + " ADD MEMBER " + ComparisonService.Quote(member.Name);
    }

    internal override IEnumerable<string> ScriptAlter(DbObject target, ScriptOptions options)
    {
      return SqlRole.ScriptMembers(RoleMembers, ((SqlServerRole)target).RoleMembers, "ALTER SERVER ROLE " + QuotedName);
    }

    internal override IEnumerable<string> ScriptDrop(ScriptOptions options)
    {
      yield return "DROP SERVER ROLE " + QuotedName;
    }
  }

  /// <summary>
  /// The security of a connection: its server's (logins, server roles) and each database's (users, roles,
  /// schemas). It reads the catalog when first asked and keeps what it read until reset.
  /// </summary>
  public class SqlSecurity
  {
    private SqlServerSecurity serverSecurity;
    private List<SqlDatabaseSecurity> databaseSecurity;

    public SqlSecurity(IDataConnectionSupport connectionSupport)
    {
      ConnectionSupport = connectionSupport;
    }

    public IDataConnectionSupport ConnectionSupport { get; private set; }

    public IServerInformation ServerInformation
    {
      get
      {
        ConnectionSupport.Open();
        return ConnectionSupport.ServerInformation;
      }
    }

    internal IIocContainer IocContainer => ServiceManager.GetContainer(ConnectionSupport.Provider);

    public SqlServerSecurity ServerSecurity
    {
      get { return serverSecurity ?? (serverSecurity = new SqlServerSecurity(IocContainer, this)); }
    }

    /// <summary>The security of each database of the server.</summary>
    public IList<SqlDatabaseSecurity> DatabaseSecurity
    {
      get
      {
        if (databaseSecurity == null)
        {
          ConnectionSupport.Open();
          databaseSecurity = ConnectionSupport.GetDatabaseNames(true).Select(name => new SqlDatabaseSecurity(IocContainer, name, this)).ToList();
        }
        return databaseSecurity;
      }
    }

    /// <summary>The security of the database, or null when the server has no such database.</summary>
    public SqlDatabaseSecurity GetDbSecurity(string databaseName)
    {
      if (databaseName == null)
        return null;
      Func<SqlDatabaseSecurity> find = () => DatabaseSecurity.FirstOrDefault(d => string.Equals(d.Name, databaseName, StringComparison.OrdinalIgnoreCase));
      SqlDatabaseSecurity result = find();
      if (result == null)
      {
        databaseSecurity = null;
        result = find();
      }
      return result;
    }

    /// <summary>Forgets everything read: the databases, their principals and the server's.</summary>
    public void Reset()
    {
      serverSecurity = null;
      databaseSecurity = null;
    }

    /// <summary>A new object of the kind (Login, User, DatabaseRole, ApplicationRole, Schema), not yet created, in the database.</summary>
    public DbObject CreateDbObject(string itemType, string databaseName)
    {
      IServerInformation info = ServerInformation;
      DbObject result;
      switch (itemType)
      {
        case "Login":
          result = new SqlLogin(IocContainer, NewName(ServerSecurity.Logins, "NewLogin"), ConnectionSupport, info) { DefaultDatabase = "master" };
          break;
        case "User":
          result = new SqlUser(IocContainer, NewName(GetDbSecurity(databaseName).Users, "NewUser"), databaseName, ConnectionSupport, info);
          break;
        case "DatabaseRole":
          result = new SqlRole(IocContainer, NewName(GetDbSecurity(databaseName).Roles, "NewRole"), databaseName, false, ConnectionSupport, info);
          break;
        case "ApplicationRole":
          result = new SqlRole(IocContainer, NewName(GetDbSecurity(databaseName).ApplicationRoles, "NewApplicationRole"), databaseName, true, ConnectionSupport, info);
          break;
        case "Schema":
          result = new SqlSchema(IocContainer, NewName(GetDbSecurity(databaseName).Schemas, "NewSchema"), databaseName, null, ConnectionSupport, info);
          break;
        default:
          throw new NotSupportedException(itemType);
      }
      result.ObjectState = DbObjectState.NotCreated;
      return result;
    }

    /// <summary>The name with the lowest number after it (NewUser1, NewUser2 ...) that the collection doesn't hold.</summary>
    private static string NewName(IDbObjectCollection collection, string prefix)
    {
      var names = new HashSet<string>(collection.Cast<IDbObject>().Select(o => o.Name), StringComparer.OrdinalIgnoreCase);
      int i = 1;
      while (names.Contains(prefix + i))
        i++;
      return prefix + i;
    }
  }

  /// <summary>Role membership as the catalog holds it.</summary>
  public static class SqlSecurityUtils
  {
    /// <summary>The names of the roles of the database that have the user (or role) as a member.</summary>
    public static IList<string> GetRolesByUser(SqlDatabaseSecurity dbSecurity, string userName)
    {
      return dbSecurity.Roles.Cast<SqlRole>()
        .Where(r => r.RoleMembers.Any(m => string.Equals(m.Name, userName, StringComparison.OrdinalIgnoreCase)))
        .Select(r => r.Name).ToList();
    }

    /// <summary>The names of the server roles that have the login as a member.</summary>
    public static IList<string> GetServerRolesByLogin(SqlServerSecurity serverSecurity, string loginName)
    {
      return serverSecurity.ServerRoles.Cast<SqlServerRole>()
        .Where(r => r.RoleMembers.Any(m => string.Equals(m.Name, loginName, StringComparison.OrdinalIgnoreCase)))
        .Select(r => r.Name).ToList();
    }
  }

  /// <summary>
  /// Which permissions can be granted on an object: those of its class that the server lists
  /// (sys.fn_builtin_permissions) and that apply to the object's kind.
  /// </summary>
  public class SqlPrivilegesResolver
  {
    /// <summary>The object permissions that apply to each kind of object.</summary>
    private static readonly Dictionary<string, string[]> ObjectPermissions = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
    {
      { "Table", new[] { "ALTER", "CONTROL", "DELETE", "INSERT", "REFERENCES", "SELECT", "TAKE OWNERSHIP", "UPDATE", "VIEW CHANGE TRACKING", "VIEW DEFINITION" } },
      { "View", new[] { "ALTER", "CONTROL", "DELETE", "INSERT", "REFERENCES", "SELECT", "TAKE OWNERSHIP", "UPDATE", "VIEW CHANGE TRACKING", "VIEW DEFINITION" } },
      { "Procedure", new[] { "ALTER", "CONTROL", "EXECUTE", "TAKE OWNERSHIP", "VIEW DEFINITION" } },
      { "Function", new[] { "ALTER", "CONTROL", "EXECUTE", "REFERENCES", "SELECT", "TAKE OWNERSHIP", "VIEW DEFINITION" } },
      { "Column", new[] { "REFERENCES", "SELECT", "UPDATE" } }
    };

    private readonly Dictionary<string, List<string>> byClass = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Reads the permissions the server lists, by class.</summary>
    public void Initialize(IDataConnectionSupport connectionSupport)
    {
      byClass.Clear();
      QueryHelper.ExecuteReader(connectionSupport, "SELECT class_desc, permission_name FROM sys.fn_builtin_permissions(NULL) ORDER BY permission_name", reader =>
      {
        while (reader.Read())
        {
          string permissionClass = reader.GetString(0);
          if (!byClass.ContainsKey(permissionClass))
            byClass[permissionClass] = new List<string>();
          byClass[permissionClass].Add(reader.GetString(1));
        }
      });
    }

    /// <summary>The permissions that can be granted on the object.</summary>
    public ICollection<string> Resolve(IDbObject dbObject, string name)
    {
      switch (dbObject.ObjectType)
      {
        case "Database":
          return Class("DATABASE");
        case "Schema":
          return Class("SCHEMA");
        default:
          string[] applicable;
          if (!ObjectPermissions.TryGetValue(dbObject.ObjectType, out applicable))
            return new List<string>();
          return Class("OBJECT").Where(applicable.Contains).ToList();
      }
    }

    private List<string> Class(string permissionClass)
    {
      List<string> names;
      return byClass.TryGetValue(permissionClass, out names) ? names : new List<string>();
    }
  }
}

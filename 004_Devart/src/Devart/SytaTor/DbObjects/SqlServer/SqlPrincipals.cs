/*
 * Models SQL Server principals and securables so they can be compared and scripted: server logins,
 * database schemas with their owners, and databases. Each object fills itself from one catalog
 * row. Describe asks ReadRow for the row by id or by name, and Read maps the row's columns by
 * position and marks the object as read. ScriptCreate, ScriptAlter and ScriptDrop turn the
 * properties into T-SQL. ScriptAlter compares against the target object and emits only the clauses
 * that differ. SqlGroupPrivilege forwards every read, write and script call to one wrapped
 * privilege, and SqlPrincipalGroup hands its members out one by one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor.DbObjects.SqlServer
{
  /// <summary>A permission with a SQL Server state.</summary>
  public interface ISqlPrivilege
  {
    /// <summary>
    /// SqlGroupPrivilege reaches this through a cast of the privilege it wraps, so any privilege
    /// wrapped that way must implement this interface.
    /// </summary>
    SqlPrivilegeState State { get; set; }
  }

  /// <summary>
  /// A permission of several principals edited together: whether all of them hold it, and whether they share its
  /// grant option and deny.
  /// </summary>
  public class SqlGroupPrivilege : Privilege, ISqlPrivilege
  {
    /// <summary>
    /// AdminOption, State, IsHeld and both script methods all forward to this privilege, so a
    /// change made through the group is written straight into it.
    /// </summary>
    private readonly Privilege privilege;

    /// <summary>
    /// Name, object name and owner go to the base constructor, and ObjectType and Column are copied
    /// here once. AdminOption and State stay live on the wrapped privilege.
    /// </summary>
    public SqlGroupPrivilege(Privilege privilege, bool belongsToAllUsers, bool adminOptionHasValue, bool denyOptionHasValue)
      : base(privilege.Name, privilege.ObjectName, privilege.ObjectOwner)
    {
      this.privilege = privilege;
      BelongsToAllUsers = belongsToAllUsers;
      AdminOptionHasValue = adminOptionHasValue;
      DenyOptionHasValue = denyOptionHasValue;
      ObjectType = privilege.ObjectType;
      Column = privilege.Column;
    }

    /// <summary>
    /// These flags are only stored here. The constructor's caller decides them, and this class
    /// never reads them.
    /// </summary>
    public bool BelongsToAllUsers { get; set; }
    public bool AdminOptionHasValue { get; set; }
    public bool DenyOptionHasValue { get; set; }

    public override bool AdminOption
    {
      get { return privilege.AdminOption; }
      set { privilege.AdminOption = value; }
    }

    public SqlPrivilegeState State
    {
      // If the wrapped privilege is not an ISqlPrivilege, this cast throws InvalidCastException,
      // both on get and on set.
      get { return ((ISqlPrivilege)privilege).State; }
      set { ((ISqlPrivilege)privilege).State = value; }
    }

    internal override bool IsHeld => privilege.IsHeld;

    /// <summary>
    /// Scripting is delegated whole, so for each grantee the group's statements are exactly those
    /// of the wrapped privilege.
    /// </summary>
    internal override IEnumerable<string> Script(Privilege before, string grantee)
    {
      return privilege.Script(before, grantee);
    }

    internal override string ScriptRevoke(string grantee)
    {
      return privilege.ScriptRevoke(grantee);
    }
  }

  /// <summary>Several logins, users or roles edited together; in a comparison each stands for itself.</summary>
  public class SqlPrincipalGroup : DbPrincipalGroup
  {
    public SqlPrincipalGroup(IIocContainer container, string itemType, IList<IDbPrincipal> users, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, itemType, users, connectionSupport, serverInformation)
    {
    }

    /// <summary>Adds the principals of the group to the list.</summary>
    public void AddObjects(List<IDbObject> objects)
    {
      // Each member is added as its own object, so a comparison scripts the principals one by one
      // rather than as a group.
      objects.AddRange(Users.Cast<IDbObject>());
    }
  }

  /// <summary>How a login authenticates.</summary>
  public enum SqlLoginType
  {
    Sql,
    Windows,
    /// <summary>
    /// ScriptCreate scripts this type as FROM CERTIFICATE with SourceName and adds no password or
    /// default options.
    /// </summary>
    CertSql,
    /// <summary>
    /// ScriptCreate scripts this type as FROM ASYMMETRIC KEY with SourceName, again without
    /// password or defaults.
    /// </summary>
    ExternalSql
  }

  /// <summary>A login of the server (sys.server_principals, sys.sql_logins).</summary>
  public class SqlLogin : DbPrincipal
  {
    /// <summary>
    /// Read depends on this column order: 0 name, 1 principal_id, 2 type, 3 is_disabled, 4 default
    /// database, 5 default language, 6 sid, 7 create_date, 8 is_policy_checked, 9
    /// is_expiration_checked, 10 credential name. The left joins leave columns 8 to 10 null when a
    /// login has no sql_logins or credential row. The query already ends in a WHERE, so callers
    /// append AND filters or an ORDER BY.
    /// </summary>
    internal const string LoginQuery = @"SELECT p.name, p.principal_id, p.type, p.is_disabled, p.default_database_name, p.default_language_name, p.sid, p.create_date,
  l.is_policy_checked, l.is_expiration_checked, c.name
FROM sys.server_principals p
LEFT JOIN sys.sql_logins l ON l.principal_id = p.principal_id
LEFT JOIN sys.credentials c ON c.credential_id = p.credential_id
WHERE p.type IN ('S', 'U', 'G', 'C', 'K')";

    public SqlLogin(IIocContainer container, string name, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, null, connectionSupport, serverInformation)
    {
      // New logins start enabled. Read later overwrites this value from is_disabled.
      IsEnabled = true;
    }

    public SqlLoginType LoginType { get; set; }
    /// <summary>
    /// When true, Password already holds a hash. It is written unquoted and followed by HASHED.
    /// </summary>
    public bool IsPasswordHashed { get; set; }
    /// <summary>
    /// Only ScriptAlter uses this, and only together with a nonempty new Password. Read clears it.
    /// </summary>
    public string OldPassword { get; set; }
    public bool PasswordMustBeChanged { get; set; }
    public string CredentialName { get; set; }
    public string DefaultDatabase { get; set; }
    public string DefaultLanguage { get; set; }
    /// <summary>The certificate or asymmetric key of a login made from one.</summary>
    public string SourceName { get; set; }
    public bool IsEnabled { get; set; }
    public bool NeedCheckPolicy { get; set; }
    public bool NeedCheckExpiration { get; set; }
    /// <summary>The security identifier, as hexadecimal digits after 0x.</summary>
    public string SID { get; private set; }
    /// <summary>
    /// This is create_date turned to text in the current culture, or null when the column is
    /// DBNull.
    /// </summary>
    public string CreateDate { get; private set; }

    public override string ObjectType => "Login";
    internal override bool IsServerObject => true;
    /// <summary>Server permissions are granted in master.</summary>
    internal override string ScriptDatabase => "master";
    public override bool IsSystem => ObjectId == 1 || Name.StartsWith("##", StringComparison.Ordinal);

    public override void Describe(bool refresh, object context)
    {
      // The two suffixes extend LoginQuery's WHERE, one filtering by principal_id and one by name,
      // and ReadRow chooses between them. If no row comes back, the login keeps its current
      // values.
      object[] row = ReadRow(LoginQuery, " AND p.principal_id = @p0", " AND p.name = @p0");
      if (row != null)
      {
        Read(row);
        ResetRead();
      }
    }

    internal void Read(object[] row)
    {
      Name = (string)row[0];
      ObjectId = Convert.ToInt64(row[1]);
      // The type is trimmed so that the one-letter comparisons on the next line match.
      string type = ((string)row[2]).Trim();
      // For example, type G gives Windows and K gives ExternalSql. S, or any letter not listed,
      // falls through to Sql.
      LoginType = type == "U" || type == "G" ? SqlLoginType.Windows : type == "C" ? SqlLoginType.CertSql : type == "K" ? SqlLoginType.ExternalSql : SqlLoginType.Sql;
      // is_disabled is inverted. A null or DBNull value makes Flag return false, so the login
      // counts as enabled.
      IsEnabled = !Flag(row[3]);
      DefaultDatabase = row[4] as string;
      DefaultLanguage = row[5] as string;
      var sid = row[6] as byte[];
      // Each byte becomes two uppercase hex digits. For example, bytes 1 and 171 give "0x01AB". A
      // null sid leaves SID null.
      SID = sid == null ? null : "0x" + string.Concat(sid.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
      CreateDate = row[7] is DBNull ? null : Convert.ToString(row[7], CultureInfo.CurrentCulture);
      NeedCheckPolicy = Flag(row[8]);
      NeedCheckExpiration = Flag(row[9]);
      CredentialName = row[10] as string;
      // Passwords are never read from the catalog. Clearing them means ScriptAlter adds no
      // PASSWORD clause until one is set again.
      Password = null;
      OldPassword = null;
      ObjectState = DbObjectState.Created;
    }

    internal static bool Flag(object value)
    {
      // Null and DBNull give false. Any other value goes through Convert.ToBoolean, so a bit
      // column gives its own value and a nonzero number gives true.
      return value != null && !(value is DBNull) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    /// <summary>A Unicode string literal.</summary>
    internal static string Literal(string value)
    {
      // Each single quote is doubled so the value stays inside the literal, and null becomes N''.
      // For example, it's becomes N'it''s'.
      return "N'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    protected override PrivilegeCollection ReadPrivileges()
    {
      // Server permissions are read from sys.server_permissions by the login's id, not from any
      // database.
      return SqlServerSecurity.ReadPrivileges(this);
    }

    internal override IEnumerable<string> ScriptCreate(ScriptOptions options)
    {
      var with = new List<string>();
      string from = string.Empty;
      switch (LoginType)
      {
        case SqlLoginType.Sql:
          // A hashed password goes in as written, followed by HASHED. Any other password becomes
          // an N'' literal, and a null one gives N''. MUST_CHANGE is appended after either form.
          with.Add("PASSWORD = " + (IsPasswordHashed ? Password : Literal(Password)) + (IsPasswordHashed ? " HASHED" : string.Empty) + (PasswordMustBeChanged ? " MUST_CHANGE" : string.Empty));
          // Passing null as the old login makes AddDefaults add each default that is set.
          AddDefaults(with, null);
          with.Add("CHECK_EXPIRATION = " + (NeedCheckExpiration ? "ON" : "OFF"));
          with.Add("CHECK_POLICY = " + (NeedCheckPolicy ? "ON" : "OFF"));
          break;
        case SqlLoginType.Windows:
          from = " FROM WINDOWS";
          AddDefaults(with, null);
          break;
        case SqlLoginType.CertSql:
          // A null SourceName is quoted as an empty name rather than being left out.
          from = " FROM CERTIFICATE " + ComparisonService.Quote(SourceName ?? string.Empty);
          break;
        case SqlLoginType.ExternalSql:
          from = " FROM ASYMMETRIC KEY " + ComparisonService.Quote(SourceName ?? string.Empty);
          break;
      }
      // The credential clause applies to every login type and comes after that type's own options.
      if (!string.IsNullOrEmpty(CredentialName))
        with.Add("CREDENTIAL = " + ComparisonService.Quote(CredentialName));
      // For example, a SQL login with plain password p and both checks off gives CREATE LOGIN
      // <quoted name> WITH PASSWORD = N'p', CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF. A
      // certificate login with no credential gets no WITH part.
      yield return "CREATE LOGIN " + QuotedName + from + (with.Count > 0 ? " WITH " + string.Join(", ", with) : string.Empty);
      // Disabling is its own statement and runs after the CREATE, once the login exists.
      if (!IsEnabled)
        yield return "ALTER LOGIN " + QuotedName + " DISABLE";
      // Permission statements come last, after the login has been created and, if needed,
      // disabled.
      foreach (string statement in ScriptPrivileges(options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptAlter(DbObject target, ScriptOptions options)
    {
      // target is the login as it currently exists. It must be a SqlLogin, or this cast throws.
      var old = (SqlLogin)target;
      // The rename runs first and names the login by its old name, so every later statement can
      // use the new QuotedName.
      if (old.Name != Name)
        yield return "ALTER LOGIN " + old.QuotedName + " WITH NAME = " + QuotedName;
      var with = new List<string>();
      // A password is scripted only when one was entered, because Read leaves Password null.
      if (LoginType == SqlLoginType.Sql && !string.IsNullOrEmpty(Password))
        with.Add("PASSWORD = " + (IsPasswordHashed ? Password + " HASHED" : Literal(Password))
          + (!string.IsNullOrEmpty(OldPassword) ? " OLD_PASSWORD = " + Literal(OldPassword) : string.Empty) + (PasswordMustBeChanged ? " MUST_CHANGE" : string.Empty));
      // Only defaults that are set and differ from the old login's, ignoring case, are added.
      // Clearing a default adds nothing.
      AddDefaults(with, old);
      // The policy and expiration checks apply only to SQL logins, and only when their value
      // changed.
      if (LoginType == SqlLoginType.Sql && NeedCheckPolicy != old.NeedCheckPolicy)
        with.Add("CHECK_POLICY = " + (NeedCheckPolicy ? "ON" : "OFF"));
      if (LoginType == SqlLoginType.Sql && NeedCheckExpiration != old.NeedCheckExpiration)
        with.Add("CHECK_EXPIRATION = " + (NeedCheckExpiration ? "ON" : "OFF"));
      // The names are compared ignoring case, with null treated as empty. Clearing the credential
      // scripts NO CREDENTIAL.
      if (!string.Equals(CredentialName ?? string.Empty, old.CredentialName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
        with.Add(string.IsNullOrEmpty(CredentialName) ? "NO CREDENTIAL" : "CREDENTIAL = " + ComparisonService.Quote(CredentialName));
      // All changed options go into one ALTER LOGIN ... WITH statement. Nothing is emitted when no
      // option changed.
      if (with.Count > 0)
        yield return "ALTER LOGIN " + QuotedName + " WITH " + string.Join(", ", with);
      if (IsEnabled != old.IsEnabled)
        yield return "ALTER LOGIN " + QuotedName + (IsEnabled ? " ENABLE" : " DISABLE");
      // The old login is passed so its permissions serve as the base for the permission
      // statements.
      foreach (string statement in ScriptPrivileges(old, options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptDrop(ScriptOptions options)
    {
      yield return "DROP LOGIN " + QuotedName;
    }

    /// <summary>The default database and language that differ from the old login's (all of them when there is none).</summary>
    private void AddDefaults(List<string> with, SqlLogin old)
    {
      // For example, DefaultDatabase sales against an old SALES adds nothing, because the
      // comparison ignores case. With no old login, any nonempty value is added.
      if (!string.IsNullOrEmpty(DefaultDatabase) && (old == null || !string.Equals(DefaultDatabase, old.DefaultDatabase, StringComparison.OrdinalIgnoreCase)))
        with.Add("DEFAULT_DATABASE = " + ComparisonService.Quote(DefaultDatabase));
      if (!string.IsNullOrEmpty(DefaultLanguage) && (old == null || !string.Equals(DefaultLanguage, old.DefaultLanguage, StringComparison.OrdinalIgnoreCase)))
        with.Add("DEFAULT_LANGUAGE = " + ComparisonService.Quote(DefaultLanguage));
    }
  }

  /// <summary>A schema of a database and the principal that owns it.</summary>
  public class SqlSchema : DbObject
  {
    public SqlSchema(IIocContainer container, string name, string database, string principalName, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, database, connectionSupport, serverInformation)
    {
      PrincipalName = principalName;
    }

    /// <summary>The owner.</summary>
    public string PrincipalName { get; set; }

    public override string ObjectType => "Schema";
    /// <summary>The schemas every database has: dbo, guest, INFORMATION_SCHEMA, sys (1 to 4) and those of the fixed roles.</summary>
    public override bool IsSystem => ObjectId > 0 && (ObjectId < 5 || ObjectId >= 16384);
    /// <summary>
    /// This builds a new SqlDatabase, named by Owner, every time it is read.
    /// </summary>
    public override IDbObject Database => new SqlDatabase(IocContainer, Owner, ConnectionSupport, ServerInformation);

    public override void Describe(bool refresh, object context)
    {
      // SchemaQuery has no WHERE of its own, so each suffix starts one, filtering by schema_id or
      // by name.
      object[] row = ReadRow(SqlDatabaseSecurity.SchemaQuery, " WHERE s.schema_id = @p0", " WHERE s.name = @p0");
      if (row != null)
        Read(row);
    }

    internal void Read(object[] row)
    {
      Name = (string)row[0];
      ObjectId = Convert.ToInt64(row[1]);
      // The owner is null when the left join finds no principal for the schema.
      PrincipalName = row[2] as string;
      ObjectState = DbObjectState.Created;
    }

    internal override IEnumerable<string> ScriptCreate(ScriptOptions options)
    {
      // The AUTHORIZATION clause is added only when an owner name is set.
      yield return "CREATE SCHEMA " + ComparisonService.Quote(Name) + (string.IsNullOrEmpty(PrincipalName) ? string.Empty : " AUTHORIZATION " + ComparisonService.Quote(PrincipalName));
    }

    internal override IEnumerable<string> ScriptAlter(DbObject target, ScriptOptions options)
    {
      // An owner change is scripted only when the new owner is set and differs from the current
      // one, ignoring case. Clearing the owner scripts nothing.
      if (!string.IsNullOrEmpty(PrincipalName) && !string.Equals(PrincipalName, ((SqlSchema)target).PrincipalName, StringComparison.OrdinalIgnoreCase))
        yield return "ALTER AUTHORIZATION ON SCHEMA::" + ComparisonService.Quote(Name) + " TO " + ComparisonService.Quote(PrincipalName);
    }

    internal override IEnumerable<string> ScriptDrop(ScriptOptions options)
    {
      yield return "DROP SCHEMA " + ComparisonService.Quote(Name);
    }
  }

  /// <summary>A database of the server, as a securable and as the home of users.</summary>
  public class SqlDatabase : DbObject
  {
    public SqlDatabase(IIocContainer container, string name, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, null, connectionSupport, serverInformation)
    {
    }

    public override string ObjectType => "Database";

    /// <summary>True for a contained database (sys.databases.containment), whose users may have passwords.</summary>
    public bool Containment
    {
      // This queries sys.databases on every read. A database that is not found gives false through
      // FirstOrDefault, and Flag turns a containment value of 0 into false and any nonzero value
      // into true.
      get { return ReadRows("SELECT containment FROM sys.databases WHERE name = @p0", Name).Select(r => SqlLogin.Flag(r[0])).FirstOrDefault(); }
    }

    /// <summary>
    /// Statements about the database are run in that database itself.
    /// </summary>
    internal override string ScriptDatabase => Name;
  }
}

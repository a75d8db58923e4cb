/*
 * Models a database user and turns it into T-SQL. Describe fills it from a principal row that
 * SqlDatabaseSecurity reads. The Script methods emit CREATE USER, ALTER USER or DROP USER, with
 * privilege statements after create and alter. ScriptAlter runs on the edited state with the read
 * state as target and scripts only the options that differ. Passwords go into scripts through
 * SqlLogin.Literal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;

namespace Devart.SytaTor.Security.Sql
{
  /// <summary>A user of a database (sys.database_principals).</summary>
  public class SqlUser : DbPrincipal
  {
    public SqlUser(IIocContainer container, string name, string database, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, database, connectionSupport, serverInformation)
    {
    }

    public string LoginName { get; set; }
    public string DefaultSchema { get; set; }
    public string DefaultLanguage { get; set; }
    public string CertificateName { get; set; }
    public string AsymmetricKey { get; set; }
    public AutentificationType AutentificationType { get; set; }
    public bool IsWindowsUser { get; set; }
    public string OldPassword { get; set; }

    public override string ObjectType => "User";
    /// <summary>dbo, guest, INFORMATION_SCHEMA and sys are the principals 1 to 4 of every database.</summary>
    public override bool IsSystem => ObjectId > 0 && ObjectId < 5;
    /// <summary>
    /// A new SqlDatabase is built from Owner on every read.
    /// </summary>
    public override IDbObject Database => new SqlDatabase(IocContainer, Owner, ConnectionSupport, ServerInformation);

    public override void Describe(bool refresh, object context)
    {
      // When no row comes back, the object keeps its current values.
      var row = SqlDatabaseSecurity.ReadPrincipal(this);
      if (row != null)
      {
        Read(row);
        ResetRead();
      }
    }

    internal void Read(object[] row)
    {
      // Row layout: 0 name, 1 principal id, 2 type code, 3 default schema, 4 default language, 5
      // authentication type, 8 login name; "as string" turns DBNull into null.
      Name = (string)row[0];
      ObjectId = Convert.ToInt64(row[1]);
      // The type code is trimmed so padded values compare equal to "U" and "G".
      string type = ((string)row[2]).Trim();
      DefaultSchema = row[3] as string;
      DefaultLanguage = row[4] as string;
      int authentication = row[5] is DBNull ? 0 : Convert.ToInt32(row[5], CultureInfo.InvariantCulture);
      // An authentication type of 2 maps to SqlServer and 3 to Windows; DBNull and any other
      // value, for example 1, map to None.
      AutentificationType = authentication == 2 ? AutentificationType.SqlServer : authentication == 3 ? AutentificationType.Windows : AutentificationType.None;
      IsWindowsUser = type == "U" || type == "G";
      LoginName = row[8] as string;
      // The row holds no password, so it is cleared, and ScriptAlter adds no PASSWORD option
      // unless one is set afterwards.
      Password = null;
      ObjectState = DbObjectState.Created;
    }

    protected override PrivilegeCollection ReadPrivileges()
    {
      return SqlDatabaseSecurity.ReadPrivileges(this);
    }

    internal override IEnumerable<string> ScriptCreate(ScriptOptions options)
    {
      var with = new List<string>();
      string from;
      // The first source that is set wins, checked in order: login, certificate, asymmetric key,
      // then authentication type. SqlServer authentication adds a PASSWORD and optional
      // DEFAULT_LANGUAGE, Windows adds nothing, and any other case scripts WITHOUT LOGIN.
      if (!string.IsNullOrEmpty(LoginName))
        from = " FOR LOGIN " + ComparisonService.Quote(LoginName);
      else if (!string.IsNullOrEmpty(CertificateName))
        from = " FROM CERTIFICATE " + ComparisonService.Quote(CertificateName);
      else if (!string.IsNullOrEmpty(AsymmetricKey))
        from = " FROM ASYMMETRIC KEY " + ComparisonService.Quote(AsymmetricKey);
      else if (AutentificationType == AutentificationType.SqlServer)
      {
        from = string.Empty;
        with.Add("PASSWORD = " + SqlLogin.Literal(Password));
        if (!string.IsNullOrEmpty(DefaultLanguage))
          with.Add("DEFAULT_LANGUAGE = " + ComparisonService.Quote(DefaultLanguage));
      }
      else if (AutentificationType == AutentificationType.Windows)
        from = string.Empty;
      else
        from = " WITHOUT LOGIN";
      // DEFAULT_SCHEMA is added only when the user is not mapped to a certificate or key. For
      // example, login "app" with schema "sales" gives CREATE USER name FOR LOGIN app WITH
      // DEFAULT_SCHEMA = sales, with the names passed through Quote.
      if (!string.IsNullOrEmpty(DefaultSchema) && string.IsNullOrEmpty(CertificateName) && string.IsNullOrEmpty(AsymmetricKey))
        with.Add("DEFAULT_SCHEMA = " + ComparisonService.Quote(DefaultSchema));
      yield return "CREATE USER " + QuotedName + from + (with.Count > 0 ? " WITH " + string.Join(", ", with) : string.Empty);
      foreach (string statement in ScriptPrivileges(options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptAlter(DbObject target, ScriptOptions options)
    {
      // The target is the state read from the server, so the statement names the user by
      // old.QuotedName, and a rename travels as a NAME option of the same ALTER.
      var old = (SqlUser)target;
      var with = new List<string>();
      // Names are compared case-sensitively, so a rename that only changes case is still scripted.
      if (old.Name != Name)
        with.Add("NAME = " + QuotedName);
      // Schema and login are scripted only when set and different ignoring case; clearing either
      // scripts nothing.
      if (!string.IsNullOrEmpty(DefaultSchema) && !string.Equals(DefaultSchema, old.DefaultSchema, StringComparison.OrdinalIgnoreCase))
        with.Add("DEFAULT_SCHEMA = " + ComparisonService.Quote(DefaultSchema));
      if (!string.IsNullOrEmpty(LoginName) && !string.Equals(LoginName, old.LoginName, StringComparison.OrdinalIgnoreCase))
        with.Add("LOGIN = " + ComparisonService.Quote(LoginName));
      // Any set password is scripted without comparing it to the old one, with OLD_PASSWORD
      // appended when given.
      if (!string.IsNullOrEmpty(Password))
        with.Add("PASSWORD = " + SqlLogin.Literal(Password) + (string.IsNullOrEmpty(OldPassword) ? string.Empty : " OLD_PASSWORD = " + SqlLogin.Literal(OldPassword)));
      // Languages compare with null treated as empty, only for SqlServer authentication; a cleared
      // language is scripted as NONE.
      if (!string.Equals(DefaultLanguage ?? string.Empty, old.DefaultLanguage ?? string.Empty, StringComparison.OrdinalIgnoreCase) && AutentificationType == AutentificationType.SqlServer)
        with.Add("DEFAULT_LANGUAGE = " + (string.IsNullOrEmpty(DefaultLanguage) ? "NONE" : ComparisonService.Quote(DefaultLanguage)));
      // When no option differs, no ALTER is emitted, but privilege changes against the old state
      // are still scripted.
      if (with.Count > 0)
        yield return "ALTER USER " + old.QuotedName + " WITH " + string.Join(", ", with);
      foreach (string statement in ScriptPrivileges(old, options))
        yield return statement;
    }

    internal override IEnumerable<string> ScriptDrop(ScriptOptions options)
    {
      // Dropping emits this one statement only; no privilege statements follow.
      yield return "DROP USER " + QuotedName;
    }
  }
}

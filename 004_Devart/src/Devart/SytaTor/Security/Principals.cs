using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Security
{
  /// <summary>Something that permissions are granted to: a login, a user, a role.</summary>
  public interface IDbPrincipal
  {
    PrivilegeCollection Privileges { get; }
  }

  /// <summary>
  /// A principal of a server or database. Its permissions are read from the catalog when first asked for; a
  /// comparison writes GRANT, DENY and REVOKE for the permissions that differ from its older self's.
  /// </summary>
  public abstract class DbPrincipal : DbObject, IDbPrincipal
  {
    private PrivilegeCollection privileges;

    protected DbPrincipal(IIocContainer container, string name, string owner, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, name, owner, connectionSupport, serverInformation)
    {
    }

    /// <summary>The password to set (of a login, a user with a password, an application role); empty when none is set here.</summary>
    public virtual string Password { get; set; }

    public PrivilegeCollection Privileges
    {
      get
      {
        if (privileges == null)
          privileges = IsNotCreated ? new PrivilegeCollection() : ReadPrivileges();
        return privileges;
      }
    }

    /// <summary>The permissions the catalog lists for the principal.</summary>
    protected abstract PrivilegeCollection ReadPrivileges();

    /// <summary>Forgets what was read, so that the next use reads it again.</summary>
    protected virtual void ResetRead()
    {
      privileges = null;
    }

    public override object Clone()
    {
      var clone = (DbPrincipal)base.Clone();
      clone.privileges = new PrivilegeCollection();
      clone.privileges.AddRange(Privileges.Select(p => p.Clone()));
      return clone;
    }

    /// <summary>The name the principal is granted permissions by in a script.</summary>
    internal string QuotedName => ComparisonService.Quote(Name);

    /// <summary>The GRANT and DENY of the permissions it holds (when permissions are compared).</summary>
    internal IEnumerable<string> ScriptPrivileges(ScriptOptions options)
    {
      return ScriptPrivileges(null, options);
    }

    /// <summary>The GRANT, DENY and REVOKE that make the target's permissions (those the server holds) these.</summary>
    internal IEnumerable<string> ScriptPrivileges(DbPrincipal target, ScriptOptions options)
    {
      if (!options.CompareSecurityObjectPrivileges)
        yield break;
      List<Privilege> old = target == null ? new List<Privilege>() : target.Privileges.Where(p => p.IsHeld).ToList();
      foreach (Privilege privilege in Privileges.Where(p => p.IsHeld))
      {
        Privilege before = old.FirstOrDefault(p => p.Key == privilege.Key);
        old.Remove(before);
        foreach (string statement in privilege.Script(before, QuotedName))
          yield return statement;
      }
      foreach (Privilege privilege in old)
        yield return privilege.ScriptRevoke(QuotedName);
    }
  }

  /// <summary>Several principals of one kind edited together.</summary>
  public class DbPrincipalGroup : DbObject
  {
    public DbPrincipalGroup(IIocContainer container, string itemType, IList<IDbPrincipal> users, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
      : base(container, itemType, null, connectionSupport, serverInformation)
    {
      ItemType = itemType;
      Users = users;
    }

    /// <summary>The kind of the principals.</summary>
    public string ItemType { get; private set; }
    public IList<IDbPrincipal> Users { get; private set; }

    public override string ObjectType => ItemType;
  }

  /// <summary>What a permission is: its name, and whether it may be granted on.</summary>
  public abstract class PrivilegeBase
  {
    public abstract string Name { get; }
    public abstract bool AdminOption { get; set; }
  }

  /// <summary>
  /// A permission of a principal on a securable: the server or a database (no object), a schema, an object or a
  /// column of one.
  /// </summary>
  public class Privilege : PrivilegeBase
  {
    private readonly string name;

    public Privilege(string name, string objectName, string objectOwner)
    {
      this.name = name;
      ObjectName = objectName;
      ObjectOwner = objectOwner;
    }

    public override string Name => name;
    public override bool AdminOption { get; set; }
    public virtual string ObjectName { get; set; }
    /// <summary>The schema of the object (the database of a schema).</summary>
    public virtual string ObjectOwner { get; set; }
    /// <summary>The kind of the securable: Database, Schema, Table, Column ...; none for the server.</summary>
    public virtual string ObjectType { get; set; }
    public virtual string Column { get; set; }

    /// <summary>Whether the principal holds the permission (granted or denied).</summary>
    internal virtual bool IsHeld => true;

    /// <summary>Tells the permission from others of the principal: its securable and name.</summary>
    internal string Key => string.Join("|", ObjectType, ObjectOwner, ObjectName, Column, Name).ToUpperInvariant();

    public virtual Privilege Clone()
    {
      return (Privilege)MemberwiseClone();
    }

    /// <summary>The statements that give the grantee this permission, from the one it had (null when none).</summary>
    internal virtual IEnumerable<string> Script(Privilege before, string grantee)
    {
      if (before == null || before.AdminOption != AdminOption)
        yield return "GRANT " + Name + On + " TO " + grantee + (AdminOption ? " WITH GRANT OPTION" : string.Empty);
    }

    /// <summary>The statement that takes the permission from the grantee.</summary>
    internal virtual string ScriptRevoke(string grantee)
    {
      return "REVOKE " + Name + On + " FROM " + grantee + (AdminOption ? " CASCADE" : string.Empty);
    }

    /// <summary>The securable as a statement names it: nothing for the server and a database.</summary>
    protected string On
    {
      get
      {
        switch (ObjectType ?? string.Empty)
        {
          case "":
          case "Server":
          case "Database":
            return string.Empty;
          case "Schema":
            return " ON SCHEMA::" + ComparisonService.Quote(ObjectName);
          default:
            string target = " ON " + (string.IsNullOrEmpty(ObjectOwner) ? string.Empty : ComparisonService.Quote(ObjectOwner) + ".") + ComparisonService.Quote(ObjectName);
            return string.IsNullOrEmpty(Column) ? target : target + " (" + ComparisonService.Quote(Column) + ")";
        }
      }
    }
  }

  /// <summary>The permissions of a principal.</summary>
  public class PrivilegeCollection : List<Privilege>
  {
    /// <summary>The index of the permission with the name, or -1.</summary>
    public int IndexOf(string name)
    {
      return FindIndex(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Orders the permissions by name.</summary>
    public new void Sort()
    {
      Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
    }
  }

  /// <summary>A permission as a check box: checked while the principal holds it.</summary>
  public class PrivilegeView : ICheckable
  {
    protected PrivilegeBase privilege;
    protected PrivilegeCollection container;

    public PrivilegeView(PrivilegeBase privilege, PrivilegeCollection container)
    {
      this.privilege = privilege;
      this.container = container;
    }

    public Privilege Privilege => (Privilege)privilege;

    public virtual CheckState CheckState
    {
      get { return container.IndexOf(privilege.Name) >= 0 ? CheckState.Checked : CheckState.Unchecked; }
      set
      {
        int index = container.IndexOf(privilege.Name);
        if (value == CheckState.Unchecked && index >= 0)
          container.RemoveAt(index);
        else if (value == CheckState.Checked && index < 0)
          container.Add(Privilege);
      }
    }

    public override string ToString()
    {
      return CheckState.ToString();
    }
  }

  /// <summary>The grant option of a permission as a check box; checking it grants the permission (its dependent view) too.</summary>
  public class PrivilegeAdminView : PrivilegeView
  {
    private readonly PrivilegeView dependentView;

    public PrivilegeAdminView(PrivilegeBase privilege, PrivilegeCollection container, PrivilegeView dependentView)
      : base(privilege, container)
    {
      this.dependentView = dependentView;
    }

    public override CheckState CheckState
    {
      get { return container.IndexOf(privilege.Name) >= 0 && privilege.AdminOption ? CheckState.Checked : CheckState.Unchecked; }
      set
      {
        if (value == CheckState.Checked && dependentView.CheckState != CheckState.Checked)
          dependentView.CheckState = CheckState.Checked;
        privilege.AdminOption = value == CheckState.Checked;
      }
    }
  }
}

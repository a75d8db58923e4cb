using Devart.SytaTor.Security.Sql;

namespace Devart.SytaTor
{
  /// <summary>
  /// Named properties of a connection: "SecurityObject" is the security of its server and databases.
  /// </summary>
  public partial interface IDataConnectionSupport
  {
    /// <summary>The property's value, or null when the connection has no such property.</summary>
    object GetProperty(string name);
  }

  internal sealed partial class DataConnectionSupport
  {
    private SqlSecurity security;

    public object GetProperty(string name)
    {
      switch (name)
      {
        case "SecurityObject":
          return security ?? (security = new SqlSecurity(this));
        default:
          return null;
      }
    }
  }
}

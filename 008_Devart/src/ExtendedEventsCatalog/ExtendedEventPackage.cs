using System;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Template;

namespace ExtendedEventsCatalog
{
  /// <summary>
  /// A package of extended events, as sys.dm_xe_packages lists it or a template names it.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{Name}")]
  internal class ExtendedEventPackage
  {
    public ExtendedEventPackage(SqlDataReader reader)
    {
      Name = reader.GetString("name");
      Guid = reader.GetGuid("guid");
      ModuleId = reader.GetString("module_guid");
      Description = reader.GetString("description");
    }

    /// <summary>
    /// A template's package; its name and id are required.
    /// </summary>
    public ExtendedEventPackage(XmlPackage package)
    {
      Devart.Guard.ArgumentNotNull(package, "package");
      Devart.Guard.ArgumentNotNullOrEmpty(package.Name, "package.Name");
      Name = package.Name;
      Guid = package.Id;
      ModuleId = package.ModuleId;
    }

    public string Name { get; private set; }

    public Guid Guid { get; private set; }

    public string ModuleId { get; private set; }

    public string Description { get; private set; }

    public Guid GetId()
    {
      return Guid;
    }
  }
}

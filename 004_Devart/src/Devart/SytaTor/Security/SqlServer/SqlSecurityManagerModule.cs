/*
 * Plugs the SQL Server security manager into the shell as a tool window. It supplies the module
 * and tool window ids from Constants. For its own window id it builds a SqlServerSecurityManager
 * with the SQL provider's container, and it passes any other id to the base module.
 */
using System;

using Devart.Shell;

using Devart.SytaTor;
using Devart.SytaTor.Security.Sql;
using SqlServerSecurityManagement;

namespace Devart.SytaTor.Security.SqlServer
{
  [System.Runtime.InteropServices.Guid("7F1883C8-BB38-429D-BF8A-14694BDE3794")]
  internal class SqlSecurityManagerModule : SecurityManagerModule
  {
    protected override Guid ModuleId
    {
      get { return Constants.SqlSecurityManagerModuleId; }
    }

    protected override Guid ToolWindowId
    {
      get { return Constants.SqlSecurityManagerToolWindowId; }
    }

    protected override string ContextPrefix
    {
      get
      {
        // The "Sql" prefix applies only under the SqlDocumentor IDE type; other shells keep the
        // inherited prefix.
        if (ServiceManager.Shell.IdeType == IdeType.SqlDocumentor)
          return "Sql";
        return base.ContextPrefix;
      }
    }

    public override IToolWindowControl CreateToolWindowControl(Guid windowId)
    {
      if (windowId == ToolWindowId)
        return new SqlServerSecurityManager(ServiceManager.GetContainer(Constants.SqlProviderId));
      return base.CreateToolWindowControl(windowId);
    }
  }
}

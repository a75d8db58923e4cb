using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.DbObjects
{
  /// <summary>
  /// Registers the services of the database objects: names, describing, scripts and navigation.
  /// </summary>
  internal class IocModuleRegistration : IIocModuleRegistration
  {
    public void Register(IIocContainerBuilder builder)
    {
      builder.RegisterSingletone<SchemaObjectNameConverter, ISchemaObjectNameConverter>();
      builder.RegisterSingletone<DbObjectDescriber, IDbObjectDescriber>();
      builder.RegisterSingletone<ComparisonService, IComparisonService>();
      builder.Register<SchemaComparisonOptions, ISchemaComparisonOptions>();
      builder.RegisterSingletone<DbObjectScriptGenerationHelper, IDbObjectScriptGenerationHelper>();
      builder.RegisterSingletone<DbObjectNavigator, IDbObjectPathBuilder>();
      builder.RegisterSingletone<DbObjectNavigator, INavigable>();
    }
  }

  internal sealed class DbObjectDescriber : IDbObjectDescriber
  {
    public void DescribeSingleObject(IDbObject dbObject)
    {
      dbObject.Describe(true, null);
    }
  }

  /// <summary>
  /// Navigates to an object by opening it in its editor, the shell's SQL document with its script;
  /// the objects of a table open with their table.
  /// </summary>
  internal sealed class DbObjectNavigator : IDbObjectPathBuilder, INavigable
  {
    public NavigationPath BuildPath(IDbObject dbObject)
    {
      var items = new List<object>();
      for (IDbObject item = dbObject; item != null; item = item.OwnerObject)
        items.Insert(0, item);
      return new NavigationPath(items);
    }

    public NavigationResult Navigate(NavigationPath path, object context)
    {
      var dbObject = (DbObject)path.Items.Last();
      var shown = (DbObject)(dbObject.OwnerObject ?? dbObject);
      shown.Describe(true, null);
      if (!shown.Exists)
        return new NavigationResult(NavigationStatus.NotFound, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, dbObject.FullName));
      DocumentUtils.EditObject(null, shown, false);
      return new NavigationResult(NavigationStatus.Found, null);
    }
  }
}

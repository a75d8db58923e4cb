using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects
{
  /// <summary>A column of a table or view: its owner is the table, its parts are the table's and its name.</summary>
  internal sealed class DbColumn : DbObject, IDbColumn
  {
    public DbColumn(IDataConnectionSupport connectionSupport, List<string> parts, DbObject table)
      : base(connectionSupport, "Column", parts, table)
    {
    }
  }
}

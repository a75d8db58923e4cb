using System.Collections.Generic;

namespace Devart.SytaTor.Utils
{
  /// <summary>
  /// SQL Server object types by the codes the catalog (sys.objects.type) and the search queries give them.
  /// </summary>
  internal static class SqlDbObjectUtils
  {
    private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
    {
      { "U", "Table" }, { "V", "View" }, { "P", "Procedure" }, { "PC", "Procedure" }, { "RF", "Procedure" }, { "X", "Procedure" },
      { "FN", "Function" }, { "IF", "Function" }, { "TF", "Function" }, { "FS", "Function" }, { "FT", "Function" }, { "AF", "Function" },
      { "TR", "Trigger" }, { "TA", "Trigger" }, { "SN", "Synonym" }, { "SO", "Sequence" }, { "R", "Rule" }, { "D", "Default" },
      { "SQ", "Queue" }, { "PK", "PrimaryKey" }, { "UQ", "UniqueKey" }, { "F", "ForeignKey" }, { "C", "Check" },
      { "COL", "Column" }, { "IX", "Index" }, { "USR", "User" }, { "SCH", "Schema" }, { "RL", "DatabaseRole" }, { "ARL", "ApplicationRole" },
      { "FTC", "FullTextCatalog" }, { "UT", "UserDataType" }, { "TT", "UserTableType" }, { "CLR", "ClrType" }, { "AK", "AsymmetricKey" },
      { "CE", "Certificate" }, { "SK", "SymmetricKey" }, { "PS", "PartitionScheme" }, { "PF", "PartitionFunction" },
      { "FTS", "FullTextStoplist" }, { "FP", "SearchPropertyList" }, { "MT", "MessageType" }, { "SC", "Contract" }, { "SV", "Service" },
      { "RT", "Route" }, { "RSB", "RemoteServiceBinding" }, { "BP", "BrokerPriority" }, { "EN", "EventNotification" },
      { "ASM", "Assembly" }, { "XML", "XmlSchemaCollection" }
    };

    /// <summary>The types whose objects belong to a schema.</summary>
    private static readonly HashSet<string> SchemaTypes = new HashSet<string>
    {
      "Table", "View", "Procedure", "Function", "Trigger", "Synonym", "Sequence", "Rule", "Default", "Queue",
      "PrimaryKey", "UniqueKey", "ForeignKey", "Check", "UserDataType", "UserTableType", "ClrType", "XmlSchemaCollection"
    };

    /// <summary>True when objects of the type belong to a schema (and are named by it).</summary>
    public static bool IsSchemaObject(string objectType)
    {
      return objectType != null && SchemaTypes.Contains(objectType);
    }

    /// <summary>The type of a code, or "Unknown" (e.g. for system and internal tables).</summary>
    public static string GetType(string code)
    {
      string type;
      return code != null && Types.TryGetValue(code.Trim(), out type) ? type : "Unknown";
    }
  }
}

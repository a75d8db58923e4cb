using System;

namespace Devart.SytaTor.DbObjects.SqlServer
{
  /// <summary>
  /// Catalog queries of the object search (SQL Server 2005 catalog views). Each lists objects in
  /// the six columns object_id, object_name, schema_name, object_type, parent_name, parent_type.
  /// </summary>
  internal static class SqlMetadataSql
  {
    /// <summary>The query run in the database: after a USE of it.</summary>
    public static string SpecifyDatabase(string database, string sql)
    {
      return "USE [" + database.Replace("]", "]]") + "];" + Environment.NewLine + sql;
    }

    /// <summary>The objects of sys.objects, with their parent object; ends in a WHERE clause that callers extend with AND.</summary>
    public static string GetFindAllObjects(IServerInformation serverInformation)
    {
      return @"SELECT
  sysobj.[object_id],
  sysobj.name AS [object_name],
  SCHEMA_NAME(sysobj.[schema_id]) AS [schema_name],
  RTRIM(sysobj.[type]) AS object_type,
  parent.name AS parent_name,
  RTRIM(parent.[type]) AS parent_type
FROM sys.objects sysobj WITH(NOLOCK)
LEFT JOIN sys.objects parent WITH(NOLOCK) ON parent.[object_id] = sysobj.parent_object_id
WHERE sysobj.is_ms_shipped = 0";
    }

    /// <summary>The triggers of the database itself (DDL triggers).</summary>
    public static string GetFindAllDdlTriggers()
    {
      return @"SELECT
  systr.[object_id],
  systr.name AS [object_name],
  NULL AS [schema_name],
  'TR' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM sys.triggers systr WITH(NOLOCK)
WHERE systr.parent_class = 0";
    }

    /// <summary>The columns of the tables and views.</summary>
    public static string GetFindAllColumns(IServerInformation serverInformation)
    {
      return @"SELECT
  syscol.column_id AS [object_id],
  syscol.name AS [object_name],
  SCHEMA_NAME(sysobj.[schema_id]) AS [schema_name],
  'COL' AS object_type,
  sysobj.name AS parent_name,
  RTRIM(sysobj.[type]) AS parent_type
FROM sys.columns syscol WITH(NOLOCK)
JOIN sys.objects sysobj WITH(NOLOCK) ON sysobj.[object_id] = syscol.[object_id]
WHERE sysobj.[type] IN ('U', 'V') AND sysobj.is_ms_shipped = 0";
    }

    /// <summary>The indexes of the tables and views that are no key constraints (those are found as constraints).</summary>
    public static string GetFindAllIndexes(IServerInformation serverInformation)
    {
      return @"SELECT
  sysind.index_id AS [object_id],
  sysind.name AS [object_name],
  SCHEMA_NAME(sysobj.[schema_id]) AS [schema_name],
  'IX' AS object_type,
  sysobj.name AS parent_name,
  RTRIM(sysobj.[type]) AS parent_type
FROM sys.indexes sysind WITH(NOLOCK)
JOIN sys.objects sysobj WITH(NOLOCK) ON sysobj.[object_id] = sysind.[object_id]
WHERE sysind.name IS NOT NULL AND sysind.is_primary_key = 0 AND sysind.is_unique_constraint = 0 AND sysobj.is_ms_shipped = 0";
    }

    /// <summary>
    /// The objects of the query whose source text (sys.sql_modules) is like the pattern. The pattern
    /// comes escaped for a string literal (quotes doubled) and is written in as one.
    /// </summary>
    public static string GetAllObjectsForDDL(IServerInformation serverInformation, string pattern, string query)
    {
      return @"SELECT found.*
FROM (
" + query + @"
) found
JOIN sys.sql_modules sysmod WITH(NOLOCK) ON sysmod.[object_id] = found.[object_id]
WHERE sysmod.definition LIKE N'" + pattern + @"' ESCAPE N'\'";
    }
  }
}

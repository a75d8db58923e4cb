/*
 * Searches a SQL Server connection for database objects by name, by source text or by table data.
 * The requested type names are first cut down to those the connected server reports as supported.
 * GetSearchQuery then turns them into one query: catalog SELECTs joined with UNION ALL, using
 * legacy tables or sys catalog views depending on the server version number. SearchOperation calls
 * the base implementation first, then runs that query once per database in OwnerObjects.
 * FilterByName narrows the rows by pattern and by any preselected objects, and the search mode
 * decides whether matches are reported directly, searched in their source, or scanned for data.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart.Data.SqlServer;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;

namespace Devart.SytaTor.SqlServer
{
  /// <summary>
  /// SQL Server object find provider. The type-name strings in the arrays below are the keys that
  /// DeleteUnsupportedTypes checks against server capabilities and that GetSearchQuery and
  /// GetWhereCondition test with Contains.
  /// </summary>
  internal class SqlObjectFindProvider : DbObjectFindProvider
  {
    /// <summary>
    /// Static set shared by all instances; lookups upper-case the name first, so "master" and
    /// "Master" both match.
    /// </summary>
    private static HashSet<string> systemDatabases = new HashSet<string>
    {
      "MASTER",
      "MODEL",
      "MSDB",
      "TEMPDB"
    };
    /// <summary>
    /// Offered in every search mode.
    /// </summary>
    private string[] typesGeneral = { "Table", "View" };
    /// <summary>
    /// Added only in BySource mode; Synonym, Procedure, Function and Trigger also appear in
    /// typesName.
    /// </summary>
    private string[] typesSource = { "Procedure", "Function", "Trigger", "Synonym" };
    /// <summary>
    /// Added only in ByName mode; ByData mode gets only typesGeneral.
    /// </summary>
    private string[] typesName = { "Column", "Index", "Constraint", "Synonym", "Procedure", "Function", "Trigger",
      "Sequence", "Assembly", "UserDataType", "UserTableType", "ClrType", "XmlSchemaCollection", "Rule", "Default",
      "MessageType", "Contract", "Queue", "Service", "Route", "RemoteServiceBinding", "BrokerPriority",
      "EventNotification", "FullTextCatalog", "PartitionScheme", "PartitionFunction", "FullTextStoplist",
      "SearchPropertyList", "User", "DatabaseRole", "ApplicationRole", "Schema", "AsymmetricKey", "Certificate",
      "SymmetricKey" };
    /// <summary>
    /// Types held in the shared object catalog. If any one of them is requested, GetSearchQuery
    /// starts from the common all-objects query, and GetWhereCondition narrows it by sys.objects
    /// type code.
    /// </summary>
    private string[] typesCommon = { "Constraint", "Trigger", "Procedure", "Function", "Table", "Synonym", "View", 
      "Sequence", "Rule", "Queue", "Default" };

    public override bool IsSystemDatabase(string database)
    {
      return systemDatabases.Contains(database.ToUpper());
    }

    /// <summary>
    /// Reads both full lists before returning, passing owner as the database name. A cancel request
    /// through asyncCallback surfaces as OperationCanceledException rather than a false result. The
    /// method returns true when at least one table or view was found.
    /// </summary>
    public override bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views)
    {
      tables = this.GetAllObjects(owner, "Table", asyncCallback);
      views = this.GetAllObjects(owner, "View", asyncCallback);
      return tables.Any() || views.Any();
    }

    /// <summary>
    /// Builds the list in this order: general types, then the types for the mode, then removal of
    /// anything the open server does not support. Only one mode array can apply, so ByData yields
    /// just Table and View, when supported.
    /// </summary>
    public override List<string> GetSearchObjectTypes(ObjectSearchMode mode)
    {
      List<string> types = new List<string>();
      types.AddRange(typesGeneral);
      if (mode == ObjectSearchMode.ByName)
        types.AddRange(typesName);
      if (mode == ObjectSearchMode.BySource)
        types.AddRange(typesSource);
      DeleteUnsupportedTypes(types);
      return types;
    }

    public override string[] GetAvailableDatabases()
    {
      // Opened before the query, which runs on this connection and reads ServerInformation for the
      // version check.
      ConnectionSupport.Open();
      var databases = new List<string>();
      // A version number below 9000000 reads the legacy sysdatabases table with a status-bit
      // filter; otherwise sys.databases is filtered by state. Both queries sort by name, so the
      // returned array is alphabetical.
      QueryHelper.ExecuteReader(ConnectionSupport, 
        ConnectionSupport.ServerInformation.ServerVersionNumber < 9000000
          ? "SELECT name FROM master.dbo.sysdatabases WHERE status & 0x100000000 = 0 ORDER BY name"
          : "SELECT name FROM sys.databases WHERE state IN (0, 4, 5) ORDER BY name", (reader) =>
        {
          while (reader.Read())
            databases.Add(reader.GetString(0));
        });

      return databases.ToArray();
    }

    /// <summary>
    /// Maps the group keys produced by GetTypeGroupName to localized display text; any other key is
    /// returned unchanged.
    /// </summary>
    public override string GetDisplayGroupNameByType(string groupType)
    {
      switch (groupType)
      {
        case "Programmability":
          return DbObjectSqlSR.Programmability;
        case "ServiceBroker":
          return DbObjectSqlSR.ServiceBroker;
        case "Storage":
          return DbObjectSqlSR.Storage;
        case "Security":
          return DbObjectSqlSR.SecurityObjects;
        case "General":
          return DbObjectSqlSR.CategoryGeneral;
        default:
          return groupType;
      }
    }

    /// <summary>
    /// Puts a type name into one of the group keys that GetDisplayGroupNameByType understands.
    /// Names not listed here, such as Table, View, Column, Index, Constraint or Synonym, fall into
    /// General.
    /// </summary>
    public override string GetTypeGroupName(string typeName)
    {
      switch (typeName)
      {
        case "Procedure":
        case "Function":
        case "Trigger":
        case "Sequence":
        case "Assembly":
        case "UserType":
        case "UserDataType":
        case "UserTableType":
        case "ClrType":
        case "XmlSchemaCollection":
        case "Rule":
        case "Default":
          return "Programmability";
        case "MessageType":
        case "Contract":
        case "Queue":
        case "Service":
        case "Route":
        case "RemoteServiceBinding":
        case "BrokerPriority":
        case "EventNotification":
          return "ServiceBroker";
        case "FullTextCatalog":
        case "PartitionScheme":
        case "PartitionFunction":
        case "FullTextStoplist":
        case "SearchPropertyList":
          return "Storage";
        case "User":
        case "DatabaseRole":
        case "ApplicationRole":
        case "Schema":
        case "AsymmetricKey":
        case "Certificate":
        case "SymmetricKey":
          return "Security";
        default:
          return "General";
      }
    }

    /// <summary>
    /// Yields a query that returns the column set but no rows; for example, "dbo.T" gives "SELECT
    /// TOP 0 * FROM dbo.T". tableName is inserted exactly as given.
    /// </summary>
    protected override string GetSchemaTableQuery(string tableName)
    {
      return string.Format(CultureInfo.InvariantCulture, "SELECT TOP {1} * FROM {0}", tableName, "0");
    }

    /// <summary>
    /// Returns a format string with {0} for the column and {1} for the pattern. Variant, xml and
    /// user-defined type columns are converted to NVARCHAR before LIKE, and wrapped in UPPER when
    /// the match ignores case.
    /// </summary>
    protected override string GetSubCondition(int typeId)
    {
      if (System.Enum.IsDefined(typeof(SqlType), typeId) &&
        (typeId == (int)SqlType.Variant || typeId == (int)SqlType.Xml || typeId == (int)SqlType.Udt))
      {
        // The width is MAX when the server reports the property, otherwise 4000 characters.
        string like = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsSystemView") ? "NVARCHAR(MAX)" : "NVARCHAR(4000)"; // if system_views is not supported
        if (FindOptions.MatchCase)
          return "CONVERT(" + like + ", {0}) LIKE '{1}' ESCAPE N'\\'";
        else
          return "UPPER(CONVERT(" + like + ", {0})) LIKE '{1}' ESCAPE N'\\'";
      }
      else
      {
        // Other types use the base condition plus an ESCAPE clause with backslash. Unicode string
        // types get an N-prefixed literal and all other types a plain one.
        string q = base.GetSubCondition(typeId);
        string typeName = SqlColumnType.GetTypeName((SqlType)typeId);
        if (typeName == "nvarchar" || typeName == "nvarchar(max)" || typeName == "nchar" || typeName == "ntext")
          q += " ESCAPE N'\\'";
        else
          q += " ESCAPE '\\'";

        return q;
      }
    }

    protected override void SearchOperation()
    {
      base.SearchOperation();
      // Prunes FindTypes to the server's supported types; with nothing left, the search ends
      // without running any query.
      DeleteUnsupportedTypes(FindTypes);
      if (FindTypes.Count == 0)
        return;

      StringBuilder nameSubQuery = new StringBuilder("{0} LIKE ");
      if (string.IsNullOrEmpty(operation.StatusText))
        operation.StatusText = Devart.SytaTor.SR.FindObjectForm_SearchStated;
      // Doubles single quotes so the pattern can sit inside a SQL string literal, e.g. O'Brien
      // becomes O''Brien. The field itself is overwritten before GetSearchQuery runs, so the
      // BySource wrapper receives the escaped form.
      dataSearchPatternConverted = dataSearchPatternConverted.Replace("'", "''");
      nameSubQuery.Append("'")
        .Append(dataSearchPatternConverted)
        .Append("'");

      // Built once and reused for every database; SpecifyDatabase applies the database to the
      // query text on each pass.
      string searchQuery = GetSearchQuery();
      List<DbObjectInfo> foundObjects = new List<DbObjectInfo>();
      // Cancellation is checked before each database and before each found object; returning skips
      // every remaining database.
      foreach (string database in OwnerObjects)
      {
        if (operation.CancelRequested)
          return;
        string sqlText = SqlMetadataSql.SpecifyDatabase(database, searchQuery);

        // foundObjects holds only the current database's matches, because it is cleared at the end
        // of each pass; without that, earlier results would be reported again.
        foundObjects.AddRange(FilterByName(sqlText, database));
        if (operation.SearchMode == ObjectSearchMode.ByName)
        {
          foreach (DbObjectInfo info in foundObjects)
          {
            if (operation.CancelRequested)
              return;

            // Refreshes the status bar before each object is reported.
            operation.StatusBarText(string.Empty, string.Empty, true);
            AddResult(info, string.Empty);
          }
        }
        else if (operation.SearchMode == ObjectSearchMode.BySource)
          FullTextSearch(foundObjects);
        else if (operation.SearchMode == ObjectSearchMode.ByData)
        {
          foreach (DbObjectInfo info in foundObjects)
          {
            if (operation.CancelRequested)
              return;

            // In data mode, every table or view row returned by the query is handed to LookForData
            // in turn.
            LookForData(info);
          }
        }

        foundObjects.Clear();
      }
    }

    /// <summary>
    /// Runs the search query for a single type in one database and returns names as schema.object,
    /// or as the bare object name when the schema is empty. A cancel request throws
    /// OperationCanceledException from inside the reader callback, which abandons the partial list.
    /// </summary>
    private List<string> GetAllObjects(string database, string type, IAsyncOperation asyncCallback)
    {
      var objectTypes = new List<string> { type };
      var value = GetSearchQuery(objectTypes);

      var sqlText = SqlMetadataSql.SpecifyDatabase(database, value);

      var result = new List<string>();
      QueryHelper.ExecuteReader(ConnectionSupport, sqlText, reader =>
        {
          while (reader.Read())
          {
            if (asyncCallback.CancelRequested)
              throw new System.OperationCanceledException();

            var objectName = reader.GetString(reader.GetOrdinal("object_name"));
            var schemaName = reader.GetString(reader.GetOrdinal("schema_name"));
            result.Add(string.IsNullOrEmpty(schemaName) ? objectName : string.Format("{0}.{1}", schemaName, objectName));
          }
        });

      return result;
    }

    private string GetSearchQuery()
    {
      // Uses the type list held by the current search.
      return GetSearchQuery(FindTypes);
    }

    /// <summary>
    /// Joins one SELECT per requested catalog kind with UNION ALL. Every branch returns object_id,
    /// object_name, schema_name, object_type, parent_name and parent_type in that order, because
    /// UNION ALL pairs columns by position and FilterByName reads them by name. The is2005 and
    /// is2008 flags choose between legacy tables and newer catalog views.
    /// </summary>
    private string GetSearchQuery(List<string> findTypes)
    {
      // True when any common type is requested, not only when all of them are.
      bool inCommonSchemaObject = ContainSameElements(findTypes, typesCommon);
      bool is2005 = ConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000;
      bool is2008 = ConnectionSupport.ServerInformation.ServerVersionNumber >= 10000000;

      StringBuilder query = new StringBuilder();
      if (inCommonSchemaObject)
        query.Append(SqlMetadataSql.GetFindAllObjects(ConnectionSupport.ServerInformation));

      // The type filter and the DDL trigger branch are added only when the common query was
      // started.
      if (query.Length > 0)
      {
        string where = GetWhereCondition(findTypes);
        // The fragment is joined with AND directly after the common query text; an empty fragment
        // means no type filter is needed.
        if (!string.IsNullOrEmpty(where))
          query.AppendLine().Append(" AND ").AppendLine().Append(where);

        // Server-level DDL triggers come from a separate branch, added on version 9000000 and
        // above when Trigger is requested.
        if (ConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000 && findTypes.Contains("Trigger"))
        {
          query.AppendLine().Append("UNION ALL").AppendLine();
          query.Append(SqlMetadataSql.GetFindAllDdlTriggers());
        }
      }

      // Without is2005, users, schemas and roles all come from one dbo.sysusers SELECT filtered by
      // OR-ed flags. For example, User plus ApplicationRole gives "isntuser = 1 OR issqluser = 1
      // OR isapprole = 1"; User or Schema both select the user rows.
      if (!is2005)
      {
        StringBuilder typeCondition = new StringBuilder();
        if (findTypes.Contains("User") || findTypes.Contains("Schema"))
          typeCondition.Append("isntuser = 1 OR issqluser = 1");
        if (findTypes.Contains("DatabaseRole"))
          AppendQuery(typeCondition, " OR ", "issqlrole = 1");
        if (findTypes.Contains("ApplicationRole"))
          AppendQuery(typeCondition, " OR ", "isapprole = 1");

        if (typeCondition.Length > 0)
        {
          string subQuery = 
            @"SELECT
  [uid] AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  CASE 
    WHEN isntuser = 1 or issqluser = 1 THEN 'USR'
    WHEN isapprole = 1 THEN 'ARL' 
    WHEN issqlrole = 1 THEN 'RL'
    ELSE ' ' 
  END AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM dbo.sysusers";
          AppendNewLineQuery(query, "UNION ALL", string.Format("{0} WHERE {1}", subQuery, typeCondition.ToString()));
        }
      }
      else
      {
        // With is2005, users and schemas each get their own catalog-view branch.
        if (findTypes.Contains("User"))
        {
          string subQuery =
            @"SELECT 
  principal_id AS [object_id], 
  name AS [object_name],
  NULL AS [schema_name],
  'USR' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM sys.database_principals
WHERE [type] in ('U', 'S', 'G', 'C', 'K')";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }
        if (findTypes.Contains("Schema"))
        {
          string subQuery =
            @"SELECT
  [schema_id] AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'SCH' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.schemas";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }

        // Role kinds gather into an IN list: DatabaseRole with ApplicationRole gives "'R', 'A'",
        // while either one alone gives a single code.
        StringBuilder typeCondition = new StringBuilder();
        if (findTypes.Contains("DatabaseRole"))
          typeCondition.Append("'R'");
        if (findTypes.Contains("ApplicationRole"))
          AppendQuery(typeCondition, ", ", "'A'");

        if (typeCondition.Length > 0)
        {
          string subQuery =
            @"SELECT 
  principal_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  CASE WHEN [type] = 'R' THEN 'RL' ELSE 'ARL' END AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.database_principals WITH(NOLOCK)";
          AppendNewLineQuery(query, "UNION ALL", string.Format("{0} WHERE [type] in ({1})", subQuery, typeCondition.ToString()));
        }
      }

      // Full-text catalogs come from the legacy table or from the catalog view, depending on
      // is2005.
      if (!is2005)
      {
        if (findTypes.Contains("FullTextCatalog"))
        {
          string subQuery =
            @"SELECT
  ftcatid AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'FTC' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM dbo.sysfulltextcatalogs";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }
      }
      else
      {
        if (findTypes.Contains("FullTextCatalog"))
        {
          string subQuery =
            @"SELECT
  fulltext_catalog_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'FTC' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.fulltext_catalogs WITH(NOLOCK)";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }
      }

      // User types: the legacy systypes table without is2005, then the sys.types variants by
      // version.
      if (!is2005)
      {
        if (findTypes.Contains("UserDataType"))
        {
          string subQuery =
            @"SELECT
  xusertype AS [object_id],
  name AS [object_name],
  USER_NAME(uid) AS [schema_name],
  'UT' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM dbo.systypes
WHERE xusertype > 256";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }
      }
      else if (!is2008)
      {
        // With both UserDataType and ClrType requested, the unfiltered sys.types query is used.
        // With only one of them, an is_assembly_type filter keeps just that kind.
        if (findTypes.Contains("UserDataType") && findTypes.Contains("ClrType"))
        {
          string subQuery =
            @"SELECT
  user_type_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  CASE 
      WHEN is_assembly_type = 1 THEN 'CLR'
      ELSE 'UT'
    END AS object_type,
    NULL AS parent_name,
    NULL AS parent_type 
FROM sys.types WITH(NOLOCK)
WHERE is_user_defined = 1
    AND [schema_id] != 4";
          AppendNewLineQuery(query, "UNION ALL", subQuery);
        }
        else if (findTypes.Contains("UserDataType"))
        {
          string typeCondition = "is_assembly_type = 0";
          string subQuery =
            @"SELECT
  user_type_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  CASE 
      WHEN is_assembly_type = 1 THEN 'CLR'
      ELSE 'UT'
    END AS object_type,
    NULL AS parent_name,
    NULL AS parent_type 
FROM sys.types WITH(NOLOCK)
WHERE is_user_defined = 1
    AND [schema_id] != 4";
          AppendNewLineQuery(query, "UNION ALL", string.Format("{0} AND {1}", subQuery, typeCondition));
        }
        else if (findTypes.Contains("ClrType"))
        {
          string typeCondition = "is_assembly_type = 1";
          string subQuery =
            @"SELECT
  user_type_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  CASE 
      WHEN is_assembly_type = 1 THEN 'CLR'
      ELSE 'UT'
    END AS object_type,
    NULL AS parent_name,
    NULL AS parent_type 
FROM sys.types WITH(NOLOCK)
WHERE is_user_defined = 1
    AND [schema_id] != 4";
          AppendNewLineQuery(query, "UNION ALL", string.Format("{0} AND {1}", subQuery, typeCondition));
        }
      }
      else
      {
        // With is2008, table types are included too, and the filter excludes whatever was not
        // requested. UserDataType alone gives "is_table_type = 0 AND is_assembly_type = 0";
        // UserTableType with ClrType gives "is_table_type = 1 OR is_assembly_type = 1"; all three
        // leave the condition empty and use the unfiltered SELECT.
        if (findTypes.Contains("UserDataType") || findTypes.Contains("UserTableType") || findTypes.Contains("ClrType"))
        {
          StringBuilder typeCondition = new StringBuilder();
          if (findTypes.Contains("UserDataType"))
          {
            if (!findTypes.Contains("UserTableType"))
              typeCondition.Append("is_table_type = 0");
            if (!findTypes.Contains("ClrType"))
              AppendQuery(typeCondition, " AND ", "is_assembly_type = 0");
          }
          else
          {
            if (findTypes.Contains("UserTableType"))
              typeCondition.Append("is_table_type = 1");
            if (findTypes.Contains("ClrType"))
              AppendQuery(typeCondition, " OR ", "is_assembly_type = 1");
          }
          if (typeCondition.Length > 0)
          {
            string subQuery =
              @"SELECT
  user_type_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  CASE 
      WHEN is_table_type = 1 THEN 'TT'
      WHEN is_assembly_type = 1 THEN 'CLR'
      ELSE 'UT'
    END AS object_type,
    NULL AS parent_name,
    NULL AS parent_type 
FROM sys.types WITH(NOLOCK)
WHERE is_user_defined = 1
    AND [schema_id] != 4";
            // The condition is parenthesized so that an OR inside it stays under the AND.
            AppendNewLineQuery(query, "UNION ALL", string.Format("{0} AND ({1})", subQuery, typeCondition));
          }
          else
          {
            string subQuery =
              @"SELECT
  user_type_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  CASE 
      WHEN is_table_type = 1 THEN 'TT'
      WHEN is_assembly_type = 1 THEN 'CLR'
      ELSE 'UT'
    END AS object_type,
    NULL AS parent_name,
    NULL AS parent_type 
FROM sys.types WITH(NOLOCK)
WHERE is_user_defined = 1
    AND [schema_id] != 4";
            AppendNewLineQuery(query, "UNION ALL", subQuery);
          }
        }
      }

      // Column and index branches come from the shared metadata builders, which receive the server
      // information.
      if (findTypes.Contains("Column"))
        AppendNewLineQuery(query, "UNION ALL", SqlMetadataSql.GetFindAllColumns(ConnectionSupport.ServerInformation));
      if (findTypes.Contains("Index"))
        AppendNewLineQuery(query, "UNION ALL", SqlMetadataSql.GetFindAllIndexes(ConnectionSupport.ServerInformation));

      // The branches from here on are added whenever their type name is in findTypes; none of them
      // checks the server version.
      if (findTypes.Contains("AsymmetricKey"))
      {
        string subQuery =
          @"SELECT
  asymmetric_key_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'AK' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.asymmetric_keys WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("Certificate"))
      {
        string subQuery =
          @"SELECT
  certificate_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'CE' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.certificates WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("SymmetricKey"))
      {
        string subQuery =
          @"SELECT
  symmetric_key_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'SK' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM sys.symmetric_keys WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("PartitionScheme"))
      {
        string subQuery =
          @"SELECT
  function_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'PS' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.partition_schemes WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("PartitionFunction"))
      {
        string subQuery =
          @"SELECT
  function_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'PF' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type
FROM sys.partition_functions WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("FullTextStoplist"))
      {
        string subQuery =
          @"SELECT
  stoplist_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'FTS' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.fulltext_stoplists WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("SearchPropertyList"))
      {
        string subQuery =
          @"SELECT
  property_list_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'FP' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.registered_search_property_lists";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      // The name is cast to the database default collation to keep it compatible with the
      // object_name of the other branches.
      if (findTypes.Contains("MessageType"))
      {
        string subQuery =
          @"SELECT
  message_type_id AS [object_id],
  name COLLATE DATABASE_DEFAULT AS [object_name],
  NULL AS [schema_name],
  'MT' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.service_message_types WITH(NOLOCK)
WHERE message_type_id > 65535";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("Contract"))
      {
        string subQuery =
          @"SELECT
  service_contract_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'SC' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.service_contracts WITH(NOLOCK)
WHERE service_contract_id > 65535";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("Service"))
      {
        string subQuery =
          @"SELECT 
  service_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'SV' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.services WITH(NOLOCK)
WHERE service_id > 65535";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("Route"))
      {
        string subQuery =
          @"SELECT 
  route_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'RT' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.routes WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("RemoteServiceBinding"))
      {
        string subQuery =
          @"SELECT
  remote_service_binding_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'RSB' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.remote_service_bindings";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("BrokerPriority"))
      {
        string subQuery =
          @"SELECT
  priority_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'BP' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.conversation_priorities WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      // Event notifications are the only extra branch with a parent. The LEFT JOIN keeps
      // notifications whose parent_id has no sys.objects row, leaving parent_name and parent_type
      // NULL.
      if (findTypes.Contains("EventNotification"))
      {
        string subQuery =
          @"SELECT
  sysevn.[object_id],
  sysevn.name AS [object_name],
  SCHEMA_NAME(sysobj.[schema_id]) AS [schema_name],
  'EN' AS object_type,
  sysobj.name AS parent_name,
  RTRIM(sysobj.[type]) AS parent_type
FROM sys.event_notifications sysevn WITH(NOLOCK)
LEFT JOIN sys.objects sysobj WITH(NOLOCK) ON sysevn.[parent_id] = sysobj.[object_id]";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }
      if (findTypes.Contains("Assembly"))
      {
        string subQuery =
          @"SELECT
  assembly_id AS [object_id],
  name AS [object_name],
  NULL AS [schema_name],
  'ASM' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.assemblies WITH(NOLOCK)";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      if (findTypes.Contains("XmlSchemaCollection"))
      {
        string subQuery =
          @"SELECT    
  xml_collection_id AS [object_id],
  name AS [object_name],
  SCHEMA_NAME([schema_id]) AS [schema_name],
  'XML' AS object_type,
  NULL AS parent_name,
  NULL AS parent_type 
FROM sys.xml_schema_collections WITH(NOLOCK)
WHERE [schema_id] != 4";
        AppendNewLineQuery(query, "UNION ALL", subQuery);
      }

      // operation is null-checked before use. In BySource mode, the whole union and the escaped
      // pattern go to GetAllObjectsForDDL, whose result replaces the query.
      if (operation != null && operation.SearchMode == Devart.SytaTor.ObjectSearchMode.BySource)
      {
        query = new StringBuilder(SqlMetadataSql.GetAllObjectsForDDL(ConnectionSupport.ServerInformation, 
          dataSearchPatternConverted, query.ToString()));
      }

      // Appended last, so the ordering applies to the whole union or to the DDL wrapper.
      query.AppendLine().Append("ORDER BY schema_name, parent_name, object_name");
      return query.ToString();
    }
    /// <summary>
    /// Returns an empty string when every supported common type is requested, since no filter is
    /// needed then. Otherwise it returns a parenthesized condition on sysobj.type; for example,
    /// Table and View alone give "(sysobj.type in ('U', 'V'))".
    /// </summary>
    private string GetWhereCondition(List<string> findTypes)
    {
      List<string> appliesTypes = new List<string>(this.typesCommon);
      // Only supported types count toward the all-included check, so a type the server lacks does
      // not force a filter.
      DeleteUnsupportedTypes(appliesTypes);

      bool allTypesIncluded = true;
      foreach (string type in appliesTypes)
      {
        if (!findTypes.Contains(type))
        {
          allTypesIncluded = false;
          break;
        }
      }

      if (allTypesIncluded)
        return string.Empty;

      StringBuilder typesQuery = new StringBuilder();
      StringBuilder andQuery = new StringBuilder();

      bool is2005 = ConnectionSupport.ServerInformation.ServerVersionNumber >= 9000000;
      if (findTypes.Contains("Constraint"))
        AppendQuery(typesQuery, ", ", "'C', 'F', 'PK', 'UQ'");
      if (findTypes.Contains("Trigger"))
        AppendQuery(typesQuery, ", ", "'TA', 'TR'");
      if (findTypes.Contains("Procedure"))
        AppendQuery(typesQuery, ", ", "'RF', 'P', 'PC', 'X'");
      if (findTypes.Contains("Function"))
        AppendQuery(typesQuery, ", ", "'IF', 'TF', 'FN', 'FS', 'FT', 'AF'");
      if (findTypes.Contains("Table"))
        AppendQuery(typesQuery, ", ", "'U'");
      if (findTypes.Contains("Synonym"))
        AppendQuery(typesQuery, ", ", "'SN'");
      if (findTypes.Contains("View"))
        AppendQuery(typesQuery, ", ", "'V'");
      if (findTypes.Contains("Sequence"))
        AppendQuery(typesQuery, ", ", "'SO'");
      if (findTypes.Contains("Rule"))
        AppendQuery(typesQuery, ", ", "'R'");
      if (findTypes.Contains("Queue"))
        AppendQuery(typesQuery, ", ", "'SQ'");

      // Type 'D' covers both constraints and defaults. When only one of them is requested, the
      // parent id separates them: nonzero for Constraint, zero for Default. Without is2005, the
      // legacy xtype and parent_obj columns are used instead.
      if (findTypes.Contains("Constraint") && findTypes.Contains("Default"))
        AppendQuery(typesQuery, ", ", "'D'");
      else if (is2005)
      {
        if (findTypes.Contains("Constraint"))
          andQuery.Append("(sysobj.type = 'D' AND sysobj.parent_object_id != 0)");
        else if (findTypes.Contains("Default"))
          andQuery.Append("(sysobj.type = 'D' AND sysobj.parent_object_id = 0)");
      }
      else
      {
        if (findTypes.Contains("Constraint"))
          andQuery.Append("(sysobj.xtype = 'D' AND sysobj.parent_obj != 0)");
        else if (findTypes.Contains("Default"))
          andQuery.Append("(sysobj.xtype = 'D' AND sysobj.parent_obj = 0)");
      }

      // Wraps the collected codes into an IN list only when there are any.
      if (typesQuery.Length > 0)
      {
        typesQuery.Insert(0, "sysobj.type in (");
        typesQuery.Append(")");
      }

      // The default condition is OR-ed on. For example, Table with Constraint but not Default
      // gives "(sysobj.type in ('C', 'F', 'PK', 'UQ', 'U') OR (sysobj.type = 'D' AND
      // sysobj.parent_object_id != 0))" on newer servers.
      if (andQuery.Length > 0)
        AppendQuery(typesQuery, " OR ", andQuery.ToString());

      return string.Format("({0})", typesQuery.ToString());
    }

    /// <summary>
    /// Runs the query on the operation's command and builds a DbObjectInfo for each row that passes
    /// three checks. The object or schema name must match the name pattern, unless
    /// objectSearchPattern is empty. The type code must be known. When FindObjects is non-empty,
    /// the display name must be listed under that type. The reader is closed in finally, on
    /// success, on exceptions and on cancellation.
    /// </summary>
    private IList<DbObjectInfo> FilterByName(string sqlText, string database)
    {
      List<DbObjectInfo> objects = new List<DbObjectInfo>();
      IDataReader objectReader = QueryHelper.ExecuteReader(operation.Command, sqlText, ConnectionSupport.ServerInformation);
      bool filterByName = !string.IsNullOrEmpty(objectSearchPattern);
      try
      {
        while (objectReader.Read())
        {
          string objectName = objectReader.GetString(objectReader.GetOrdinal("object_name"));
          // schema_name can be NULL, so GetValue with "as string" yields null instead of throwing.
          string schemaName = objectReader.GetValue(objectReader.GetOrdinal("schema_name")) as string;
          if (!filterByName || IsMatch(objectName, objectSearchPattern, !FindOptions.MatchCase) || IsMatch(schemaName, objectSearchPattern, !FindOptions.MatchCase))
          {
            // Rows whose type code maps to "Unknown" are skipped.
            string objectType = SqlDbObjectUtils.GetType(objectReader.GetString(objectReader.GetOrdinal("object_type")));
            if (objectType != "Unknown")
            {
              if (FindObjects != null && FindObjects.Count > 0)
              {
                if (!FindObjects.ContainsKey(objectType))
                  continue;
                // The display name is database.schema.object, or database.object without a schema;
                // for example, Sales.dbo.Orders.
                string objDisplayName = string.IsNullOrEmpty(schemaName) ? string.Format("{0}.{1}", database, objectName) :
                  string.Format("{0}.{1}.{2}", database, schemaName, objectName);
                if (!FindObjects[objectType].Contains(objDisplayName))
                  continue;
              }

              string parentName = objectReader.GetValue(objectReader.GetOrdinal("parent_name")) as string;
              string parentType = objectReader.GetValue(objectReader.GetOrdinal("parent_type")) as string;
              // The name converter is resolved from the provider's service container for each
              // object added.
              var nameConverter = ServiceManager.GetContainer(ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
              objects.Add(new DbObjectInfo(database, schemaName, objectName, objectType, 
                parentName, string.IsNullOrEmpty(parentType) ? null : SqlDbObjectUtils.GetType(parentType),
                nameConverter));

              // Cancellation stops reading but still returns the objects gathered so far.
              if (operation.CancelRequested)
                break;
            }
          }
        }

        return objects;
      }
      finally
      {
        if (objectReader != null)
          objectReader.Close();
      }
    }

    /// <summary>
    /// Walks backward so that RemoveAt does not shift items not yet checked. When the connection is
    /// missing or closed, the list is left unchanged.
    /// </summary>
    private void DeleteUnsupportedTypes(List<string> list)
    {
      if (ConnectionSupport != null && ConnectionSupport.IsOpen)
        for (int i = list.Count - 1; i >= 0; i--)
        {
          if (!ConnectionSupport.ServerInformation.IsPropertySupported(list[i]))
            list.RemoveAt(i);
        }
    }

    /// <summary>
    /// Puts the separator only between items: appending "'B'" and then "'C'" with ", " to an empty
    /// builder gives "'B', 'C'".
    /// </summary>
    private void AppendQuery(StringBuilder commonQuery, string separator, string query)
    {
      if (commonQuery.Length > 0)
        commonQuery.Append(separator);

      commonQuery.Append(query);
    }

    /// <summary>
    /// Works like AppendQuery, but puts the separator on its own line, so the first branch gets no
    /// leading UNION ALL.
    /// </summary>
    private void AppendNewLineQuery(StringBuilder commonQuery, string separator, string query)
    {
      if (commonQuery.Length > 0)
      {
        commonQuery.AppendLine();
        commonQuery.Append(separator);
        commonQuery.AppendLine();
      }

      commonQuery.Append(query);
    }

    /// <summary>
    /// Returns true as soon as any source item is found in target, and false when none is or when
    /// source is empty.
    /// </summary>
    static bool ContainSameElements(List<string> target, IEnumerable<string> source)
    {
      foreach (string item in source)
        if (target.Contains(item))
          return true;
      return false;
    }
  }
}

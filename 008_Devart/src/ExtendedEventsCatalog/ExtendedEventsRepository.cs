/*
 * Reads the Extended Events catalog of a SQL Server instance through its dynamic management views
 * and turns each result row into a model object. Each public instance method locks a connection
 * from the injected IDbConnectionSupport, runs one query, builds a list from the reader and
 * unlocks the connection in a finally block. GetEvents also loads the package list on the same
 * locked connection so each event row can be tied to its package. Events, actions and predicates
 * then get a second pass that flags entries sharing both a package name and a name. The static
 * helpers take an open SqlConnection instead and run through SqlExecutor, and ConfigurationItem is
 * a small mutable settings holder that tracks whether its sequence changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Devart;
using Devart.Data.SqlServer;
using Devart.SytaTor;
using Devart.SytaTor.Data;
using Devart.SytaTor.Utils;
using Devart.SytaTor.SqlServer.Trace.Data.Sql;
using TraceFilterModels;
using TraceFilterSources;

namespace ExtendedEventsCatalog
{
  class ExtendedEventsRepository
  {
    /// <summary>
    /// Source of the connections every instance method locks and releases; the constructor rejects
    /// null, so the methods never check it again.
    /// </summary>
    readonly IDataConnectionSupport connectionSupport;
    public ExtendedEventsRepository(IDataConnectionSupport connectionSupport)
    {
      Guard.ArgumentNotNull(connectionSupport, "connectionSupport");
      this.connectionSupport = connectionSupport;
    }
    public IEnumerable<Enums.EventKey> GetEvents()
    {
      // The lock is released in the finally block, so the connection is returned even when the
      // query or the package lookup throws.
      var connection = connectionSupport.LockIDbConnection(null);
      try
      {
        // Packages are read first on the same locked connection, because each event row only
        // carries a package guid.
        var packageDescriptions = GetPackages(connection);
        var events = new List<Enums.EventKey>();
        using (var command = connection.CreateCommand())
        {
          // Only events whose object and package both have bit 1 of capabilities clear are
          // returned, and the keyword join is a LEFT JOIN, so events without a keyword still
          // appear.
          command.CommandText = @"SELECT
  p.guid,
  c.event,
  k.keyword,
  c.channel,
  c.description
FROM (SELECT
  event_package = o.package_guid,
  o.description,
  event = c.object_name,
  channel = v.map_value
FROM sys.dm_xe_objects o
LEFT JOIN sys.dm_xe_object_columns c
  ON o.name = c.object_name
INNER JOIN sys.dm_xe_map_values v
  ON c.type_name = v.name
  AND c.type_package_guid = v.object_package_guid
  AND c.column_value = CAST(v.map_key AS NVARCHAR)
WHERE object_type = 'event'
AND c.name = 'CHANNEL'
AND (o.capabilities & 1 = 0
OR o.capabilities IS NULL)) c
LEFT JOIN (SELECT
  event_package = c.object_package_guid,
  event = c.object_name,
  keyword = v.map_value
FROM sys.dm_xe_object_columns c
INNER JOIN sys.dm_xe_map_values v
  ON c.type_name = v.name
  AND c.column_value = v.map_key
  AND c.type_package_guid = v.object_package_guid
INNER JOIN sys.dm_xe_objects o
  ON o.name = c.object_name
  AND o.package_guid = c.object_package_guid
WHERE object_type = 'event'
AND c.name = 'keyword') k
  ON k.event_package = c.event_package
  AND k.event = c.event
INNER JOIN sys.dm_xe_packages p
  ON p.guid = c.event_package
WHERE (p.capabilities IS NULL
OR p.capabilities & 1 = 0)";
          using (var reader = (SqlDataReader)command.ExecuteReader())
          {
            while (reader.Read())
            {
              var packageId = reader.GetGuid("guid");
              // First throws InvalidOperationException if a row's guid matches no loaded package;
              // both queries apply the same package capabilities filter.
              events.Add(new Enums.EventKey(packageDescriptions.First(p => p.Guid == packageId), reader));
            }
          }
        }
        // Flags every event that shares its package name and event name, compared ordinally, with
        // some other entry; ReferenceEquals keeps an entry from matching itself. With two "x"
        // events in packages both named "p", both are flagged, while a lone one stays unflagged.
        // The scan is quadratic in the number of events.
        foreach (var info in events)
        {
          if (events.Exists(a => string.Equals(a.GetPackage().Name, info.GetPackage().Name, StringComparison.Ordinal)
            && string.Equals(a.Name, info.Name, StringComparison.Ordinal) && !ReferenceEquals(a, info)))
          {
            info.IsDuplicated = true;
          }
        }
        return events;
      }
      finally
      {
        if (connection != null)
          connectionSupport.UnlockIDbConnection(connection);
      }
    }
    public IEnumerable<ActionDefinition> GetActions()
    {
      var connection = connectionSupport.LockIDbConnection(null);
      try
      {
        var result = new List<ActionDefinition>();
        using (var command = connection.CreateCommand())
        {
          // The INNER JOIN to type or map objects means an action whose type cannot be resolved is
          // left out of the result.
          command.CommandText = @"SELECT
  actions.module_guid,
  actions.package,
  actions.name,
  actions.description,
  xtypes.package AS type_package,
  xtypes.name AS type_name,
  xtypes.description AS type_description
FROM (SELECT
  p.module_guid,
  p.name AS package,
  o.name,
  o.description,
  o.type_package_guid,
  o.type_name
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = 'action'
AND (o.capabilities IS NULL
OR o.capabilities & 1 = 0)
AND (p.capabilities IS NULL
OR p.capabilities & 1 = 0)) actions
INNER JOIN (SELECT
  o.name,
  p.name AS package,
  o.package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = 'type'
OR o.object_type = 'map') xtypes
  ON actions.type_package_guid = xtypes.package_guid
  AND actions.type_name = xtypes.name";
          using (var reader = (SqlDataReader)command.ExecuteReader())
          {
            while (reader.Read())
              result.Add(new ActionDefinition(reader));
          }
        }
        // Same duplicate pass as for events, keyed on GetPackageName() and Name, setting
        // IsDuplicated on both members of each clashing pair.
        foreach (var info in result)
        {
          if (result.Exists(a => string.Equals(a.GetPackageName(), info.GetPackageName(), StringComparison.Ordinal)
            && string.Equals(a.Name, info.Name, StringComparison.Ordinal) && !ReferenceEquals(a, info)))
          {
            info.IsDuplicated = true;
          }
        }
        return result;
      }
      finally
      {
        if (connection != null)
          connectionSupport.UnlockIDbConnection(connection);
      }
    }
    public IEnumerable<ColumnDefinition> GetColumns(Guid packageId, string eventName)
    {
      var connection = connectionSupport.LockIDbConnection(null);
      try
      {
        List<ColumnDefinition> result = new List<ColumnDefinition>();
        using (var command = connection.CreateCommand())
        {
          // The package guid is formatted into the text in its default hyphenated form inside
          // quotes, while the event name goes in as the @objectName parameter.
          command.CommandText = string.Format(@"SELECT
  columns.name,
  columns.object_name,
  columns.object_package_guid,
  columns.column_type,
  columns.description,
  types.package AS type_package,
  types.name AS type_name,
  types.description AS type_description
FROM (SELECT
  name,
  object_name,
  object_package_guid,
  column_type,
  description,
  type_name,
  type_package_guid
FROM sys.dm_xe_object_columns
WHERE object_package_guid = '{0}'
AND object_name = @objectName) columns
INNER JOIN (SELECT
  o.name,
  p.name AS package,
  o.package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = 'type' OR o.object_type = 'map') types
  ON columns.type_package_guid = types.package_guid
  AND columns.type_name = types.name", packageId);
          var objectNameParameter = command.CreateParameter();
          objectNameParameter.ParameterName = "@objectName";
          // A null event name is sent as DBNull rather than leaving the parameter without a value.
          objectNameParameter.Value = (object)eventName ?? DBNull.Value;
          command.Parameters.Add(objectNameParameter);
          using (var reader = (SqlDataReader)command.ExecuteReader())
          {
            while (reader.Read())
              result.Add(new ColumnDefinition(reader));
          }
        }
        // Columns are returned in reader order with no duplicate pass, unlike events and actions.
        return result;
      }
      finally
      {
        if (connection != null)
          connectionSupport.UnlockIDbConnection(connection);
      }
    }
    public IEnumerable<ComparisonPredicate> GetComparisonOperators()
    {
      // Seven fixed textual operators come first; server rows of the pred_compare object type are
      // appended after them.
      List<ComparisonPredicate> result = new List<ComparisonPredicate> {
          new ComparisonPredicate("=", "Equal to"),
          new ComparisonPredicate("<>", "Not equal to"),
          new ComparisonPredicate("!=", "Not equal to"),
          new ComparisonPredicate(">", "Greater than"),
          new ComparisonPredicate(">=", "Greater than or equal to"),
          new ComparisonPredicate("<", "Less than"),
          new ComparisonPredicate("<=", "Less than or equal to")
      };
      var connection = connectionSupport.LockIDbConnection(null);
      try
      {
        using (var command = connection.CreateCommand())
        {
          // The object type is inserted through string.Format from a constant, so the same query
          // text serves both predicate kinds; GetTypes uses it with "pred_source".
          command.CommandText = string.Format(@"SELECT
  objects.module_guid,
  objects.package,
  objects.name,
  objects.description,
  types.package AS type_package,
  types.name AS type_name,
  types.description AS type_description
FROM (SELECT
  p.name AS package,
  p.module_guid,
  o.name,
  o.type_name,
  o.type_package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = '{0}'
AND (p.capabilities IS NULL
OR p.capabilities & 1 = 0)) objects
INNER JOIN (SELECT
  o.name,
  p.name AS package,
  o.package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = 'type') types
  ON objects.type_package_guid = types.package_guid
  AND objects.type_name = types.name", "pred_compare");
          using (var reader = (SqlDataReader)command.ExecuteReader())
          {
            while (reader.Read())
              result.Add(new ComparisonPredicate(reader));
          }
        }
        // The duplicate scan covers the whole list, fixed operators included, and marks clashes by
        // setting HasModule rather than IsDuplicated.
        foreach (var info in result)
        {
          if (result.Exists(a => string.Equals(a.PackageName, info.PackageName, StringComparison.Ordinal)
            && string.Equals(a.Name, info.Name, StringComparison.Ordinal) && !ReferenceEquals(a, info)))
          {
            info.HasModule = true;
          }
        }
        return result;
      }
      finally
      {
        if (connection != null)
          connectionSupport.UnlockIDbConnection(connection);
      }
    }
    public IEnumerable<SourcePredicate> GetTypes()
    {
      var connection = connectionSupport.LockIDbConnection(null);
      try
      {
        var sources = new List<SourcePredicate>();
        using (var command = connection.CreateCommand())
        {
          // Same query as in GetComparisonOperators, here selecting objects of type pred_source.
          command.CommandText = string.Format(@"SELECT
  objects.module_guid,
  objects.package,
  objects.name,
  objects.description,
  types.package AS type_package,
  types.name AS type_name,
  types.description AS type_description
FROM (SELECT
  p.name AS package,
  p.module_guid,
  o.name,
  o.type_name,
  o.type_package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = '{0}'
AND (p.capabilities IS NULL
OR p.capabilities & 1 = 0)) objects
INNER JOIN (SELECT
  o.name,
  p.name AS package,
  o.package_guid,
  o.description
FROM sys.dm_xe_objects o
INNER JOIN sys.dm_xe_packages p
  ON o.package_guid = p.guid
WHERE o.object_type = 'type') types
  ON objects.type_package_guid = types.package_guid
  AND objects.type_name = types.name", "pred_source");
          using (SqlDataReader reader = (SqlDataReader)command.ExecuteReader())
          {
            while (reader.Read())
              sources.Add(new SourcePredicate(reader));
          }
        }
        // Marks HasModule on every source predicate whose package name and name match another
        // entry ordinally.
        foreach (var info in sources)
        {
          if (sources.Exists(a => string.Equals(a.PackageName, info.PackageName, StringComparison.Ordinal)
            && string.Equals(a.Name, info.Name, StringComparison.Ordinal) && !ReferenceEquals(a, info)))
          {
            info.HasModule = true;
          }
        }
        return sources;
      }
      finally
      {
        if (connection != null)
          connectionSupport.UnlockIDbConnection(connection);
      }
    }
    /// <summary>
    /// Static and given an open SqlConnection, so it neither locks nor unlocks a connection; only
    /// the two file targets named in the query are looked up.
    /// </summary>
    internal static IEnumerable<EventTarget> GetTargets(SqlConnection connection)
    {
      List<EventTarget> result = new List<EventTarget>();
      SqlExecutor.ExecuteReader(connection, @"SELECT
  packages.module_guid,
  packages.name AS package,
  objects.name
FROM sys.dm_xe_objects objects
INNER JOIN sys.dm_xe_packages packages
  ON objects.package_guid = packages.guid
WHERE objects.object_type = 'target'
AND (objects.name = 'asynchronous_file_target'
OR objects.name = 'event_file')", (reader) =>
{
  // The callback calls Read once, so each call adds at most the one row the reader moves to.
  if (reader.Read())
    result.Add(new EventTarget((SqlDataReader)reader));
});
      return result;
    }
    /// <summary>
    /// Asks the server for its error log file name and keeps only the directory part, so a value of
    /// C:\Logs\ERRORLOG yields C:\Logs.
    /// </summary>
    internal static string GetErrorLogPath(SqlConnection connection)
    {
      // Stays empty when the query returns no row.
      string path = string.Empty;
      SqlExecutor.ExecuteReader(connection, "SELECT SERVERPROPERTY('ErrorLogFileName')", (reader) =>
      {
        if (reader.Read())
          path = Path.GetDirectoryName(reader.GetString(0));
      });
      return path;
    }
    /// <summary>
    /// Runs on the connection the caller has already locked and does not release it; the caller's
    /// finally block does.
    /// </summary>
    IEnumerable<ExtendedEventPackage> GetPackages(IDbConnectionExtension connection)
    {
      List<ExtendedEventPackage> result = new List<ExtendedEventPackage>();
      using (var command = connection.CreateCommand())
      {
        // Uses the same capabilities filter as the event query, so every package an event row can
        // reference is present in the list.
        command.CommandText = @"SELECT
  name,
  guid,
  module_guid,
  description
FROM sys.dm_xe_packages
WHERE (capabilities IS NULL
OR capabilities & 1 = 0)";
        using (SqlDataReader reader = (SqlDataReader)command.ExecuteReader())
        {
          while (reader.Read())
            result.Add(new ExtendedEventPackage(reader));
        }
      }
      return result;
    }
  }
}

namespace SharedModels
{
  /// <summary>
  /// The debugger shows only the name, and the sequence field is hidden from its variable view.
  /// </summary>
  [DebuggerDisplay("{Name}")]
  class ConfigurationItem
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long sequence;
    private string name;
    private long? limit;
    private bool hasChanged;
    private bool isEnabled;
    public string Name
    {
      get { return name; }
      set { name = value; }
    }
    public long? GetLimit()
    {
      return limit;
    }
    public void SetLimit(long? value)
    {
      limit = value;
    }
    public long GetSequence()
    {
      return sequence;
    }
    public void SetSequence(long value)
    {
      // hasChanged reflects only the latest SetSequence call: with sequence 5, SetSequence(7) sets
      // it to true, and a second SetSequence(7) sets it back to false.
      if (sequence != value)
      {
        SetHasChanged(true);
        sequence = value;
      }
      else
        SetHasChanged(false);
    }
    public bool GetHasChanged()
    {
      return hasChanged;
    }
    private void SetHasChanged(bool value)
    {
      hasChanged = value;
    }
    public bool GetIsEnabled()
    {
      return isEnabled;
    }
    public void SetIsEnabled(bool value)
    {
      isEnabled = value;
    }
    /// <summary>
    /// Clears name and limit and sets sequence to 0, which marks the item changed only if the
    /// sequence was not already 0; the enabled flag is left as it was.
    /// </summary>
    public void Reset()
    {
      Name = null;
      SetLimit(null);
      SetSequence(0);
    }
  }
}

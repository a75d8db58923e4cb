using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor
{
  /// <summary>
  /// Base of the providers that find database objects. A search runs SearchOperation in the
  /// background: the provider lists the objects of the chosen types in each database, and the
  /// base checks their source text or data and reports each match on the UI thread.
  /// </summary>
  internal abstract class DbObjectFindProvider : IDbObjectFindProvider
  {
    protected FindObjectOperation operation;
    /// <summary>The pattern the names of found objects match (IsMatch); empty matches every name.</summary>
    protected string objectSearchPattern;
    /// <summary>The text to find as a LIKE pattern that escapes with '\'.</summary>
    protected string dataSearchPatternConverted;
    private ITextCache cache;

    public IDataConnectionSupport ConnectionSupport { get; set; }
    public string FindWhat { get; set; }
    public FindOptions FindOptions { get; } = new FindOptions();
    public IEnumerable<string> OwnerObjects { get; set; }
    /// <summary>The object types looked for; set when the search runs.</summary>
    public List<string> FindTypes { get; private set; }
    /// <summary>When not empty, the only objects looked at: by type, their names as "database.schema.name".</summary>
    public Dictionary<string, ICollection<string>> FindObjects { get; } = new Dictionary<string, ICollection<string>>();

    public event EventHandler<EventArgs<IFindObjectResult>> ObjectFound;

    public abstract bool IsSystemDatabase(string database);
    public abstract bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views);
    public abstract List<string> GetSearchObjectTypes(ObjectSearchMode mode);
    public abstract string[] GetAvailableDatabases();
    /// <summary>The display name of a group of object types.</summary>
    public abstract string GetDisplayGroupNameByType(string groupType);
    /// <summary>The group an object type is shown in.</summary>
    public abstract string GetTypeGroupName(string typeName);
    /// <summary>A query that returns the columns of the table and no rows.</summary>
    protected abstract string GetSchemaTableQuery(string tableName);

    /// <summary>The search of FindWhat in OwnerObjects, not started; its Completed tells its end.</summary>
    public FindObjectOperation CreateSearchOperation(ObjectSearchMode mode)
    {
      cache = new TextCache();
      objectSearchPattern = mode == ObjectSearchMode.ByName ? FindWhat : string.Empty;
      dataSearchPatternConverted = ToLikePattern(FindWhat ?? string.Empty);
      operation = new FindObjectOperation(SearchOperation, mode) { ConnectionSupport = ConnectionSupport };
      return operation;
    }

    protected virtual void SearchOperation()
    {
      FindTypes = GetSearchObjectTypes(operation.SearchMode);
    }

    /// <summary>The condition of a column of the data search: {0} is the column, {1} the pattern (upper case unless the case matches).</summary>
    protected virtual string GetSubCondition(int typeId)
    {
      return FindOptions.MatchCase ? "{0} LIKE '{1}'" : "UPPER({0}) LIKE '{1}'";
    }

    protected bool IsMatch(string text, string pattern, bool ignoreCase)
    {
      return text != null && Regex.IsMatch(text, MiscUtils.GetRegexpPattern(pattern, FindOptions.UseWildCards, FindOptions.MatchWholeWord, false),
        ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
    }

    protected void AddResult(DbObjectInfo info, string matchData)
    {
      Report(() => new FindObjectResult(ConnectionSupport, info, matchData, cache));
    }

    /// <summary>Reports the objects whose script has lines with the text, with those lines.</summary>
    protected void FullTextSearch(List<DbObjectInfo> objects)
    {
      foreach (DbObjectInfo info in objects)
      {
        if (operation.CancelRequested)
          return;
        IDbObject dbObject = ConnectionSupport.CreateObjectByType(info.FullName, true, false, false, info.OwnerObjectType, info.DbType);
        string ddl = dbObject.GetDdlText(null);
        List<Tuple<int, string>> lines = ddl.Split('\n').Select((line, i) => Tuple.Create(i + 1, line.TrimEnd('\r')))
          .Where(line => IsMatch(line.Item2, FindWhat, !FindOptions.MatchCase)).ToList();
        operation.StatusBarText(info.Schema, info.Name, lines.Count > 0);
        if (lines.Count > 0)
        {
          cache.AddObject(dbObject.GetObjectId(), ddl);
          Report(() => new FindObjectResult(ConnectionSupport, info, lines, cache));
        }
      }
    }

    /// <summary>
    /// Reports a table or view whose text columns hold the text, with the number of rows that do;
    /// the rows are kept in the cache (as XML) for the preview.
    /// </summary>
    protected void LookForData(DbObjectInfo info)
    {
      IDbCommand command = operation.Command;
      var converter = ServiceManager.GetContainer(ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
      string pattern = FindOptions.MatchCase ? dataSearchPatternConverted : dataSearchPatternConverted.ToUpperInvariant();
      var sqlPatterns = new Dictionary<string, string>();
      command.CommandText = GetSchemaTableQuery(info.FullName);
      using (IDataReader reader = command.ExecuteReader())
        foreach (DataRow column in reader.GetSchemaTable().Rows)
          if ((Type)column["DataType"] == typeof(string) || (Type)column["DataType"] == typeof(object))
            sqlPatterns[(string)column["ColumnName"]] = string.Format(GetSubCondition((int)column["ProviderType"]),
              converter.Validate((string)column["ColumnName"], ValidateOptions.ObjectName), pattern);
      var rows = new DataTable("CacheTable");
      if (sqlPatterns.Count > 0)
      {
        command.CommandText = "SELECT * FROM " + info.FullName + " WHERE " + string.Join(" OR ", sqlPatterns.Values);
        using (IDataReader reader = command.ExecuteReader())
        {
          for (int i = 0; i < reader.FieldCount; i++)
            rows.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
          while (reader.Read())
          {
            var values = new object[reader.FieldCount];
            reader.GetValues(values);
            rows.Rows.Add(values);
          }
        }
      }
      operation.StatusBarText(info.Schema, info.Name, rows.Rows.Count > 0);
      if (rows.Rows.Count == 0)
        return;
      var xml = new StringWriter();
      using (var writer = new XmlTextWriter(xml))
      {
        writer.WriteStartElement(rows.TableName);
        ((IXmlSerializable)rows).WriteXml(writer);
        writer.WriteEndElement();
      }
      cache.AddObject(ConnectionSupport.CreateObjectByType(info.FullName, true, false, false, info.OwnerObjectType, info.DbType).GetObjectId(), xml.ToString());
      Report(() => new FindObjectResult(ConnectionSupport, info, rows.Rows.Count, sqlPatterns, cache));
    }

    /// <summary>Makes the result and raises ObjectFound on the UI thread, without waiting for it.</summary>
    private void Report(Func<FindObjectResult> result)
    {
      Action found = () => ObjectFound?.Invoke(this, new EventArgs<IFindObjectResult>(result()));
      if (ServiceManager.SyncInvoke != null && ServiceManager.SyncInvoke.InvokeRequired)
        ServiceManager.SyncInvoke.BeginInvoke(found, null);
      else
        found();
    }

    /// <summary>"%text%" with %, _, [ and \ escaped by \, and * and ? as % and _ when wildcards are on.</summary>
    private string ToLikePattern(string text)
    {
      var pattern = new StringBuilder("%");
      foreach (char c in text)
      {
        if (FindOptions.UseWildCards && (c == '*' || c == '?'))
          pattern.Append(c == '*' ? '%' : '_');
        else
          pattern.Append(c == '%' || c == '_' || c == '[' || c == '\\' ? "\\" + c : c.ToString());
      }
      return pattern.Append('%').ToString();
    }
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Common;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
  /// <summary>
  /// Writes the scripts that make a target schema object like a source one.
  /// </summary>
  public interface IComparisonService
  {
    IIocContainer Container { get; }
    /// <summary>The script that makes the target like the source; with no target, the script that creates the source.</summary>
    string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeHeader, bool useTransaction, bool separateBatches);
    /// <summary>
    /// The script that makes the target objects (as the server holds them) like the source objects: a source object
    /// without its target is created, a target object without its source is dropped, a pair is altered.
    /// </summary>
    string GetAlterScript(IList<IDbObject> source, IList<IDbObject> target, IOptionGroup options, bool includeHeader, bool useTransaction, bool separateBatches);
  }

  /// <summary>Named options of the comparisons and of the scripts they write.</summary>
  public interface ISchemaComparisonOptions : IOptionGroup
  {
    bool IsOptionSupported(string name);
  }

  /// <summary>Sets the options of a provider's scripts.</summary>
  public interface IDbObjectScriptGenerationHelper
  {
    void TuneSynchronizationOptions(ISchemaComparisonOptions options);
  }

  /// <summary>
  /// The plainest comparison: objects are paired by kind, owner and id (name while they have none); the creation
  /// script of an object is its script from the catalog, and security objects (logins, users, roles, schemas)
  /// write their own CREATE, ALTER and DROP statements. Other objects can't be altered (NotSupportedException).
  /// </summary>
  internal sealed class ComparisonService : IComparisonService
  {
    public IIocContainer Container => ServiceManager.Container;

    public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeHeader, bool useTransaction, bool separateBatches)
    {
      if (target == null)
        return source.GetDdlText(options);
      return GetAlterScript(new[] { source }, new[] { target }, options, includeHeader, useTransaction, separateBatches);
    }

    public string GetAlterScript(IList<IDbObject> source, IList<IDbObject> target, IOptionGroup options, bool includeHeader, bool useTransaction, bool separateBatches)
    {
      var scriptOptions = new ScriptOptions(options);
      string script = Script(source, target, scriptOptions, separateBatches);
      if (script.Length == 0)
        return script;
      var head = new List<string>();
      if (includeHeader && scriptOptions.GenerateScriptHeader)
        head.Add("-- Synchronization script" + Environment.NewLine);
      if (scriptOptions.AddTransactionIsolationLevel)
        head.Add(Batch("SET TRANSACTION ISOLATION LEVEL " + scriptOptions.IsolationLevelText, separateBatches));
      if (useTransaction)
        head.Add(Batch("BEGIN TRANSACTION", separateBatches));
      return string.Concat(head) + script + (useTransaction ? Batch("COMMIT TRANSACTION", separateBatches) : string.Empty);
    }

    /// <summary>The statements of a comparison, in the database each runs in (USE when it changes).</summary>
    internal static string Script(IEnumerable<IDbObject> source, IEnumerable<IDbObject> target, ScriptOptions options, bool separateBatches)
    {
      options = options ?? new ScriptOptions(null);
      var targets = (target ?? Enumerable.Empty<IDbObject>()).OfType<DbObject>().Where(t => !t.IsNotCreated && options.Includes(t)).ToList();
      var statements = new List<KeyValuePair<string, string>>();
      foreach (DbObject s in (source ?? Enumerable.Empty<IDbObject>()).OfType<DbObject>().Where(options.Includes))
      {
        DbObject t = targets.FirstOrDefault(x => x.ComparisonKey == s.ComparisonKey);
        targets.Remove(t);
        statements.AddRange((t == null ? s.ScriptCreate(options) : s.ScriptAlter(t, options)).Select(x => new KeyValuePair<string, string>(s.ScriptDatabase, x)));
      }
      foreach (DbObject t in targets)
        statements.AddRange(t.ScriptDrop(options).Select(x => new KeyValuePair<string, string>(t.ScriptDatabase, x)));
      string database = null;
      var script = new System.Text.StringBuilder();
      foreach (var statement in statements.Where(x => !string.IsNullOrEmpty(x.Value)))
      {
        if (statement.Key != null && statement.Key != database)
          script.Append(Batch("USE " + Quote(database = statement.Key), separateBatches));
        script.Append(Batch(statement.Value, separateBatches));
      }
      return script.ToString();
    }

    private static string Batch(string statement, bool separateBatches)
    {
      return statement + (separateBatches ? Environment.NewLine + "GO" + Environment.NewLine : ";" + Environment.NewLine);
    }

    internal static string Quote(string name)
    {
      return "[" + name.Replace("]", "]]") + "]";
    }
  }

  /// <summary>The options a comparison's statements follow; with no option group, everything is compared.</summary>
  internal sealed class ScriptOptions
  {
    private readonly IOptionGroup options;

    public ScriptOptions(IOptionGroup options)
    {
      this.options = options;
    }

    public bool GenerateScriptHeader => Value("GenerateScriptHeader", false);
    public bool AddTransactionIsolationLevel => Value("AddTransactionIsolationLevel", false);
    /// <summary>GRANT, DENY and REVOKE of the principals' permissions.</summary>
    public bool CompareSecurityObjectPrivileges => Value("CompareSecurityObjectPrivileges", true);
    /// <summary>Logins and server roles.</summary>
    public bool CompareServerObjects => Value("CompareServerObjects", true);

    public string IsolationLevelText
    {
      get
      {
        object level = options == null ? null : options.GetValue("TransactionIsolationLevel");
        switch (level is SyncTransactionIsolationLevel ? (SyncTransactionIsolationLevel)level : SyncTransactionIsolationLevel.ReadCommitted)
        {
          case SyncTransactionIsolationLevel.ReadUncommitted: return "READ UNCOMMITTED";
          case SyncTransactionIsolationLevel.RepeatableRead: return "REPEATABLE READ";
          case SyncTransactionIsolationLevel.Snapshot: return "SNAPSHOT";
          case SyncTransactionIsolationLevel.Serializable: return "SERIALIZABLE";
          default: return "READ COMMITTED";
        }
      }
    }

    /// <summary>False for a server's object when server objects are not compared.</summary>
    public bool Includes(DbObject dbObject)
    {
      return !dbObject.IsServerObject || CompareServerObjects;
    }

    private bool Value(string name, bool none)
    {
      object value = options == null ? null : options.GetValue(name);
      return value is bool ? (bool)value : none;
    }
  }

  /// <summary>
  /// The options of the comparison scripts, and those of the comparisons (what they ignore, what
  /// they compare) and of the synchronizations.
  /// </summary>
  internal sealed class SchemaComparisonOptions : OptionGroup, ISchemaComparisonOptions
  {
    public SchemaComparisonOptions()
      : base("SchemaComparison")
    {
      AddOption("GenerateScriptHeader", true);
      AddOption("AddTransactionIsolationLevel", false);
      AddOption("TransactionIsolationLevel", SyncTransactionIsolationLevel.ReadCommitted);
      AddOption("OmitIgnoreOptions", false);
      AddOption("CompareSecurityObjectPrivileges", false);
      AddOption("CompareServerObjects", false);
      AddOption("SynchronizeType", SynchronizeType.Schema);
      AddOption("CanSqlExecutorAddError", true);
      AddOption("IgnoreComments", false);
      AddOption("IgnoreCase", false);
      AddOption("QuoteObjectNames", true);
      AddOption("BackupDatabase", false);
      AddOption("IgnoreObjectTypeFilter", false);
    }

    public bool IsOptionSupported(string name)
    {
      return Names.Contains(name);
    }
  }

  /// <summary>The catalog scripts have no options to tune.</summary>
  internal sealed class DbObjectScriptGenerationHelper : IDbObjectScriptGenerationHelper
  {
    public void TuneSynchronizationOptions(ISchemaComparisonOptions options)
    {
    }
  }
}

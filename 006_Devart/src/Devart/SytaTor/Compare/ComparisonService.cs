using System;
using System.Linq;
using Devart.Shell;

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
  /// The plainest comparison: the creation script of an object is its script from the catalog,
  /// which has no header, transaction or batches to shape; altering one object into another isn't
  /// done (NotSupportedException).
  /// </summary>
  internal sealed class ComparisonService : IComparisonService
  {
    public IIocContainer Container => ServiceManager.Container;

    public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeHeader, bool useTransaction, bool separateBatches)
    {
      if (target != null)
        throw new NotSupportedException();
      return source.GetDdlText(options);
    }
  }

  /// <summary>
  /// The options of the comparisons (what they ignore, what they compare) and of the
  /// synchronizations; the catalog scripts have none of their own.
  /// </summary>
  internal sealed class SchemaComparisonOptions : OptionGroup, ISchemaComparisonOptions
  {
    public SchemaComparisonOptions()
      : base("SchemaComparison")
    {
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

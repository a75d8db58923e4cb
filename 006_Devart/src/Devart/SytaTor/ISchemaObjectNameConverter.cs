using System;

namespace Devart.SytaTor
{
  /// <summary>
  /// What a name is made fit for.
  /// </summary>
  [Flags]
  public enum ValidateOptions
  {
    None = 0,
    /// <summary>The name of an object: quoted as an identifier.</summary>
    ObjectName = 1,
    TableQualifier = 2,
    Level2Qualifier = 4,
    All = ObjectName | TableQualifier | Level2Qualifier
  }

  /// <summary>
  /// Quotes names and joins them into qualified names, as the provider writes them.
  /// </summary>
  public interface ISchemaObjectNameConverter
  {
    string Validate(string name, ValidateOptions options = ValidateOptions.ObjectName);
    string Build(params string[] names);
    /// <summary>Compares names as the server does.</summary>
    int Compare(string name1, string name2);
  }

  /// <summary>
  /// SQL Server names: [name] with ] doubled, parts joined by dots.
  /// </summary>
  internal sealed class SchemaObjectNameConverter : ISchemaObjectNameConverter
  {
    public string Validate(string name, ValidateOptions options)
    {
      return (options & ValidateOptions.ObjectName) != 0 ? "[" + name.Replace("]", "]]") + "]" : name;
    }

    public string Build(params string[] names)
    {
      return string.Join(".", names);
    }

    /// <summary>Without case, as the server's default collation.</summary>
    public int Compare(string name1, string name2)
    {
      return string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase);
    }
  }
}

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
    /// <summary>The name trimmed of white space.</summary>
    Normalize = 8,
    /// <summary>The name without its quotes ([name] or "name").</summary>
    Unquote = 16,
    /// <summary>Names compared ignoring case.</summary>
    IgnoreCase = 32,
    /// <summary>Quoted names compared by what they quote.</summary>
    AllowQuotedId = 64,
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
    /// <summary>Compares two names as the options say: less than, equal to or greater than 0.</summary>
    int Compare(string first, string second, ValidateOptions options);
  }

  /// <summary>
  /// SQL Server names: [name] with ] doubled, parts joined by dots.
  /// </summary>
  internal sealed class SchemaObjectNameConverter : ISchemaObjectNameConverter
  {
    public string Validate(string name, ValidateOptions options)
    {
      if ((options & ValidateOptions.Normalize) != 0)
        name = name.Trim();
      if ((options & ValidateOptions.Unquote) != 0)
        name = Unquote(name);
      return (options & ValidateOptions.ObjectName) != 0 ? Devart.SytaTor.Compare.ComparisonService.Quote(name) : name;
    }

    /// <summary>Without case, as the server's default collation.</summary>
    public int Compare(string name1, string name2)
    {
      return string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase);
    }

    public int Compare(string first, string second, ValidateOptions options)
    {
      if ((options & ValidateOptions.AllowQuotedId) != 0)
      {
        first = Unquote(first);
        second = Unquote(second);
      }
      return string.Compare(first, second, (options & ValidateOptions.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
    }

    /// <summary>The name without the quotes around it ([name] or "name"); a name without them as it is.</summary>
    internal static string Unquote(string name)
    {
      if (name.Length > 1 && name[0] == '[' && name[name.Length - 1] == ']')
        return name.Substring(1, name.Length - 2).Replace("]]", "]");
      if (name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"')
        return name.Substring(1, name.Length - 2);
      return name;
    }

    public string Build(params string[] names)
    {
      return string.Join(".", names);
    }
  }
}

/*
 * Holds a name, a package, a category, a value and a text as plain strings, with no validation or
 * derived values. Package and category are reached through getter and setter methods rather than
 * properties, and the category is kept in the field named typeName.
 */
namespace PackageReferences
{
  [System.Diagnostics.DebuggerDisplay("{Package}.{Name}")]
  internal class QualifiedName
  {
    #region Fields
    private string name;
    private string package;
    private string typeName;
    private string value;
    private string text;
    #endregion

    #region Properties
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string GetPackage()
    {
      return package;
    }

    public void SetPackage(string value)
    {
      package = value;
    }

    public string GetCategory()
    {
      return typeName;
    }

    public void SetCategory(string value)
    {
      typeName = value;
    }

    public string Value
    {
      get { return value; }
      set { this.value = value; }
    }

    public string Text
    {
      get { return text; }
      set { this.text = value; }
    }
    #endregion
  }
}

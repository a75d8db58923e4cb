/*
 * Holds a name, a key, a value and a display text as plain strings, with no validation. The key is
 * reached through GetKey and SetKey rather than a property, and the debugger display shows the
 * name.
 */
namespace KeyedValues
{
  [System.Diagnostics.DebuggerDisplay("{Name}")]
  internal class KeyedText
  {
    #region Fields
    private string name;
    private string key;
    private string value;
    private string text;
    #endregion

    #region Properties
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string GetKey()
    {
      return key;
    }

    public void SetKey(string value)
    {
      key = value;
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

/*
 * Holds the connection details saved in a profiler document: a name, a connection string and a
 * category Guid. Create copies these from an IDataConnection when a document is built.
 * XmlSerializer reads and writes the three properties as attributes on the connection element.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class XmlConnectionSettings {
    private string fieldConnectionName;
    private string fieldConnectionString;
    private Guid fieldCategory;

    /// <summary>
    /// Takes DisplayConnectionString rather than any other string the connection may hold, so a
    /// later load gets back exactly that text. A null dataConnection throws NullReferenceException
    /// on the first property read.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static XmlConnectionSettings Create(IDataConnection dataConnection) {
      return new XmlConnectionSettings {
        ConnectionName = dataConnection.Name,
        ConnectionString = dataConnection.DisplayConnectionString,
        Category = dataConnection.CategoryId
      };
    }

    [XmlAttribute("name")]
    public string ConnectionName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldConnectionName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldConnectionName = value; }
    }

    [XmlAttribute("string")]
    public string ConnectionString {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldConnectionString; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldConnectionString = value; }
    }

    /// <summary>
    /// XmlSerializer writes the Guid in its standard hyphenated text form and parses the same form
    /// back.
    /// </summary>
    [XmlAttribute("category")]
    public Guid Category {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldCategory; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldCategory = value; }
    }
  }
}

/*
 * Describes one trace column as a name plus a type recorded as text, so the column list can be
 * written to and read from XML attributes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class XmlColumn {
    private string fieldName;
    private string fieldTypeName;

    /// <summary>
    /// Keeps only type.FullName, so the Type object itself is not kept; a null type throws
    /// NullReferenceException when FullName is read.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static XmlColumn Create(string name, Type type) {
      return new XmlColumn { Name = name, TypeName = type.FullName };
    }

    [XmlAttribute("name")]
    public string Name {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldName = value; }
    }

    [XmlAttribute("type")]
    public string TypeName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldTypeName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldTypeName = value; }
    }
  }
}

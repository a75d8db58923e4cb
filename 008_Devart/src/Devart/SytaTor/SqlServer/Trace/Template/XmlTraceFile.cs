/*
 * Pairs a trace file name with a Guid and stores both as attributes of the traceFile element.
 * Create only copies its two arguments. A null FileName is left out of the output, and no check is
 * made on either value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class XmlTraceFile {
    private string fieldFileName;
    private Guid fieldID;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static XmlTraceFile Create(string fileName, Guid id) {
      return new XmlTraceFile {
        FileName = fileName,
        ID = id
      };
    }

    [XmlAttribute("filename")]
    public string FileName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldFileName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldFileName = value; }
    }

    [XmlAttribute("id")]
    public Guid ID {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldID = value; }
    }
  }
}

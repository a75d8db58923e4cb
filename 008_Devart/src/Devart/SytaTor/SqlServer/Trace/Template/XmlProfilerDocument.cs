/*
 * Defines the root XML document of a saved profiler template and reads or writes it with
 * XmlSerializer. A document is built either empty, for deserialization, or from a connection plus
 * launch arguments. The second path fills the connection, session, settings, stop rule and columns
 * by calling each part's Create factory. Load and Save share the same root type and element names,
 * so a saved file reads back into the same object graph. Any element missing on load leaves its
 * property null, and the List-typed Columns stays null if no columns element is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [XmlRoot("document")]
  [Serializable]
  public class XmlProfilerDocument {
    private XmlConnectionSettings fieldConnection;
    private XmlSession fieldSession;
    private List<XmlColumn> fieldColumns;
    private XmlSessionSettings fieldSessionSettings;
    private XmlStopSessionSettings fieldStopSessionSettings;
    private XmlTraceFile fieldTraceFile;
    private XmlProfilerControlLayout fieldDocumentLayout;


    [XmlElement("connection")]
    public XmlConnectionSettings Connection {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldConnection; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldConnection = value; }
    }

    /// <summary>
    /// With IsNullable false, a null Session is omitted from the output rather than written as an
    /// explicit nil element.
    /// </summary>
    [XmlElement("session", IsNullable = false)]
    public XmlSession Session {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldSession; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldSession = value; }
    }

    /// <summary>
    /// Serialized as a columns wrapper with one column child per entry, in list order.
    /// </summary>
    [XmlArray("columns")]
    [XmlArrayItem("column")]
    public List<XmlColumn> Columns {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldColumns; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldColumns = value; }
    }
    [XmlElement("settings")]
    public XmlSessionSettings SessionSettings {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldSessionSettings; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldSessionSettings = value; }
    }

    [XmlElement("stopSession")]
    public XmlStopSessionSettings StopSessionSettings {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldStopSessionSettings; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldStopSessionSettings = value; }
    }

    [XmlElement("traceFile")]
    public XmlTraceFile TraceFile {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldTraceFile; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldTraceFile = value; }
    }

    [XmlElement("layout")]
    public XmlProfilerControlLayout DocumentLayout {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldDocumentLayout; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldDocumentLayout = value; }
    }

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create the object before filling its
    /// properties on load.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public XmlProfilerDocument() {
    }

    /// <summary>
    /// TraceFile and DocumentLayout are not set here, so a document built this way saves without
    /// traceFile and layout elements. A later load leaves those properties null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal XmlProfilerDocument(IDataConnection connection, ProfilerLaunchArgs viewModel) {
      this.Connection = XmlConnectionSettings.Create(connection);
      this.Session = XmlSession.Create(viewModel.GetSession());
      this.SessionSettings = XmlSessionSettings.Create(viewModel.SessionSettings);
      this.StopSessionSettings = XmlStopSessionSettings.Create(viewModel.StopTraceEnabled, viewModel.StopTraceAt);
      // The list is created even when GetColumns yields nothing, so an empty columns wrapper is
      // still written.
      this.Columns = new List<XmlColumn> {  };
      // Each key becomes the column name and each value the column type, added in the order
      // GetColumns enumerates them.
      foreach (var a in viewModel.GetColumns()) {
        this.Columns.Add(XmlColumn.Create(a.Key, a.Value));
      }
    }

    /// <summary>
    /// Passes the stream to Guard.ArgumentNotNull before parsing. The root element must be named
    /// document, or Deserialize throws InvalidOperationException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static XmlProfilerDocument Load(Stream stream) {
      Guard.ArgumentNotNull(stream, "stream");
      // A serializer for this type is built on every call, and Save does the same.
      XmlSerializer serializer = new XmlSerializer(typeof(XmlProfilerDocument));
      XmlProfilerDocument result = (XmlProfilerDocument)serializer.Deserialize(XmlReader.Create(stream, CreateReaderSettings()));
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void Save(Stream stream) {
      Guard.ArgumentNotNull(stream, "stream");
      XmlSerializer serializer = new XmlSerializer(typeof(XmlProfilerDocument));
      // The XML is written through an XmlWriter that uses the shared writer settings, so the
      // output has no XML declaration and is indented.
      serializer.Serialize(XmlWriter.Create(stream, CreateWriterSettings()), this);
    }

    /// <summary>
    /// The reader skips comments and whitespace, so hand-edited or indented files parse the same.
    /// Document conformance requires one root element.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static XmlReaderSettings CreateReaderSettings() {
      return new XmlReaderSettings {
        IgnoreComments = true,
        IgnoreWhitespace = true,
        ConformanceLevel = ConformanceLevel.Document
      };
    }

    /// <summary>
    /// Omitting the declaration and indenting keeps the saved file readable, and Load accepts this
    /// format.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static XmlWriterSettings CreateWriterSettings() {
      return new XmlWriterSettings {
        OmitXmlDeclaration = true,
        Indent = true,
        ConformanceLevel = ConformanceLevel.Document
      };
    }
  }
}

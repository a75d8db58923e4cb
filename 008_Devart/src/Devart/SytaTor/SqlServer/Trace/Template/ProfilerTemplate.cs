/*
 * Converts profiler templates to and from XML with XmlSerializer. A template keeps its name, group
 * and server version as attributes, a nullable description element, a session and a list of
 * checked columns. Save writes the current instance to a caller-supplied stream, and Load builds a
 * new instance from one. XmlAction holds an action reference whose text form joins package and
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  #region Classes for XML serialization

  [Serializable]
  public class XmlAction
  {
    [XmlAttribute("module")]
    public string ModuleId { get; set; }

    [XmlAttribute("package")]
    public string PackageName { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    public override string ToString()
    {
      // Without a package only the name is returned; package "p" and name "x" give "p.x".
      if (PackageName == null)
        return Name;
      return String.Format("{0}.{1}", PackageName, Name);
    }
  }

  #endregion

  #region Classes for storing profiler templates

  [Serializable]
  [XmlRoot("template")]
  public class ProfilerTemplate
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("group")]
    public string GroupName { get; set; }

    [XmlAttribute("server")]
    public int ServerVersion { get; set; }

    [XmlElement("description", IsNullable = true)]
    public string Description { get; set; }

    [XmlElement("session")]
    public XmlSession Session { get; set; }

    [XmlArray("columns"), XmlArrayItem("column")]
    public List<XmlCheckedColumn> Columns { get; set; }

    #region XML load and save methods

    internal void Save(Stream stream)
    {
      Guard.ArgumentNotNull(stream, "stream");

      XmlSerializer serializer = new XmlSerializer(typeof(ProfilerTemplate));
      serializer.Serialize(XmlWriter.Create(stream, CreateWriterSettings()), this);
    }

    internal static ProfilerTemplate Load(Stream stream)
    {
      Guard.ArgumentNotNull(stream, "stream");

      XmlSerializer serializer = new XmlSerializer(typeof(ProfilerTemplate));
      // The XML must have the root element "template", set by XmlRoot on the class.
      ProfilerTemplate profile = (ProfilerTemplate)serializer.Deserialize(XmlReader.Create(stream, CreateReaderSettings()));
      return profile;
    }

    private static XmlReaderSettings CreateReaderSettings()
    {
      // Comments and whitespace are skipped while reading, and the input must be a whole document
      // with a single root.
      return new XmlReaderSettings() { IgnoreComments = true, IgnoreWhitespace = true, ConformanceLevel = ConformanceLevel.Document };
    }

    private static XmlWriterSettings CreateWriterSettings()
    {
      // No XML declaration is written, so the output starts at the root element.
      return new XmlWriterSettings() { OmitXmlDeclaration = true, Indent = true, ConformanceLevel = ConformanceLevel.Document };
    }

    #endregion
  }

  #endregion  
}

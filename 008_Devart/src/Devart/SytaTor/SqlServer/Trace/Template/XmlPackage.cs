/*
 * Holds a package's id, module and name, which XmlSerializer reads from and writes to XML
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  [Serializable]
  public class XmlPackage
  {
    [XmlAttribute("id")]
    public Guid Id { get; set; }

    [XmlAttribute("module")]
    public string ModuleId { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}

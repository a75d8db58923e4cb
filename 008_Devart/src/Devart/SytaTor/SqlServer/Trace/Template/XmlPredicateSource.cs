/*
 * Describes a predicate source through XML attributes and a nested "type" element, and renders the
 * source as a package-qualified name.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  [Serializable]
  public class XmlPredicateSource : XmlBase
  {
    [XmlAttribute("module")]
    public string ModuleId { get; set; }

    [XmlAttribute("package")]
    public string PackageName { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("type")]
    public XmlType Type { get; set; }

    public override string ToString()
    {
      // Only a null package gives the bare name; otherwise package "p" and name "n" give "p.n",
      // and an empty package gives ".n".
      if (PackageName == null)
        return Name;
      return string.Format("{0}.{1}", PackageName, Name);
    }
  }
}

using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  /// <summary>
  /// One condition of an event's filter: a source (a global predicate source or a column of the
  /// event), a comparator and the pattern compared with.
  /// </summary>
  [Serializable]
  public class XmlPredicate : XmlBase
  {
    [XmlElement("source", typeof(XmlPredicateSource))]
    [XmlElement("column", typeof(XmlEventColumn))]
    public XmlBase Source { get; set; }

    [XmlElement("comparator")]
    public XmlPredicateComparator Comparator { get; set; }

    [XmlElement("pattern")]
    public string Pattern { get; set; }

    public override string ToString()
    {
      return string.Format("{0} {1} {2}", Source, Comparator, Pattern);
    }
  }

  /// <summary>
  /// The comparator of a condition, written as a predicate source is: module, package, name and
  /// type. The plain operators such as "=" have a name only.
  /// </summary>
  [Serializable]
  public class XmlPredicateComparator : XmlPredicateSource
  {
  }

  /// <summary>
  /// A column of the event itself used as the source of a predicate.
  /// </summary>
  [Serializable]
  public class XmlEventColumn : XmlBase
  {
    [XmlAttribute("package")]
    public Guid PackageId { get; set; }

    [XmlAttribute("event")]
    public string EventName { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// How the server uses the column: "data", "customizable" or "readonly".
    /// </summary>
    [XmlAttribute("usage")]
    public string UsageMethod { get; set; }

    [XmlElement("type")]
    public XmlType Type { get; set; }

    public override string ToString()
    {
      return Name;
    }
  }

  [Serializable]
  public class XmlType
  {
    [XmlAttribute("package")]
    public string PackageName { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }
  }

  /// <summary>
  /// A column a template groups the trace by.
  /// </summary>
  [Serializable]
  public class XmlCheckedColumn
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("type")]
    public XmlType Type { get; set; }
  }
}

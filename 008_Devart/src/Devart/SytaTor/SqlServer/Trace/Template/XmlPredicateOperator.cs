/*
 * Holds a predicate operator's name, taken from the XML "value" attribute; ToString returns that
 * name unchanged.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  [Serializable]
  public class XmlPredicateOperator : XmlBase
  {
    [XmlAttribute("value")]
    public string Name { get; set; }

    public override string ToString()
    {
      return Name;
    }
  }
}

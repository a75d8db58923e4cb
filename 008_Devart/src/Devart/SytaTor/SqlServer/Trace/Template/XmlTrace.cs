/*
 * Describes the XML shape of a trace event for XmlSerializer: a name attribute, an optional
 * package element, and a filter list mixing predicate and operator items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
	[Serializable]
	public class XmlBase
	{
	}

	[Serializable]
	public class XmlEvent
	{
		[XmlElement("package", IsNullable = false)]
		public XmlPackage Package { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// The filter list is typed as XmlBase so predicates and operators can stay interleaved in
		/// document order.
		/// </summary>
		[XmlArray("filter", IsNullable = true)]
		[XmlArrayItem("predicate", typeof (XmlPredicate))]
		[XmlArrayItem("operator", typeof (XmlPredicateOperator))]
		public List<XmlBase> Predicates { get; set; }

		public override string ToString()
		{
			// Falls back to the bare Name when the package or its name is null; otherwise "pkg"
			// and "evt" give "pkg.evt".
			return (Package == null || Package.Name == null) ? Name : string.Format("{0}.{1}", Package.Name, Name);
		}
	}
}

/*
 * Builds an event record from the XML text of one event. Parse requires the first node to be an
 * 'event' element and copies its name, package, id, version and timestamp attributes. It then
 * either walks the child 'data' and 'action' elements into lists or, when loadData is false, keeps
 * the raw XML text instead. The private constructor and setters mean only Parse fills an instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Devart.SytaTor.SqlServer.Trace;
using KeyedValues;
using PackageReferences;

namespace XEventTraces
{
	[DebuggerDisplay("{Package}.{Name}")]
	internal class TraceEvent {
		private string _timestamp;

		private TraceEvent() {
		}

		public string Timestamp {
			get { return _timestamp; }
			private set { _timestamp = value; }
		}

		private string _version;

		public string GetVersion() {
			return _version;
		}

		private void SetVersion(string value) {
			_version = value;
		}

		private string _package;

		public string GetPackage() {
			return _package;
		}

		private void SetPackage(string value) {
			_package = value;
		}

		private string _name;

		public string Name {
			get { return _name; }
			private set { _name = value; }
		}

		private string _id;

		public string GetId() {
			return _id;
		}

		private void SetId(string value) {
			_id = value;
		}

		private string _xml;

		public string GetXml() {
			return _xml;
		}

		private void SetXml(string value) {
			_xml = value;
		}

		private IEnumerable<KeyedText> _data;

		public IEnumerable<KeyedText> GetData() {
			return _data;
		}

		private void SetData(IEnumerable<KeyedText> value) {
			_data = value;
		}

		private IEnumerable<QualifiedName> _action;

		public IEnumerable<QualifiedName> GetActions() {
			return _action;
		}

		private void SetActions(IEnumerable<QualifiedName> value) {
			_action = value;
		}

		public static TraceEvent Parse(string xmlText, bool loadData = true) {
			// Skipping whitespace stops indentation from showing up as nodes, so the first Read is
			// expected to land on the root element.
			XmlReader xmlR = XmlReader.Create(new StringReader(xmlText), new XmlReaderSettings() { IgnoreWhitespace = true});
			if (!xmlR.Read())
				throw new XEventException("Can not deserialize the data of event. There is no xml nodes.");
			if (!string.Equals(xmlR.Name, "event", StringComparison.Ordinal))
				throw new XEventException("Can not deserialize the data of event. There is no xml element 'event'.");

			TraceEvent eData = new TraceEvent();
			List<KeyedText> tmpData = new List<KeyedText>();
			List<QualifiedName> tmpAction = new List<QualifiedName>();
			// The lists are attached before they are filled, so GetData and GetActions return
			// empty lists, not null, when loadData is false or there are no children.
			eData.SetData(tmpData);
			eData.SetActions(tmpAction);

			// Other attributes are ignored, and a missing attribute leaves its field null.
			while (xmlR.MoveToNextAttribute()) {
				if (string.Equals(xmlR.Name, "name", StringComparison.Ordinal))
					eData.Name = xmlR.Value;
				else if (string.Equals(xmlR.Name, "package", StringComparison.Ordinal))
					eData.SetPackage(xmlR.Value);
				else if (string.Equals(xmlR.Name, "id", StringComparison.Ordinal))
					eData.SetId(xmlR.Value);
				else if (string.Equals(xmlR.Name, "version", StringComparison.Ordinal))
					eData.SetVersion(xmlR.Value);
				else if (string.Equals(xmlR.Name, "timestamp", StringComparison.Ordinal))
					eData.Timestamp = xmlR.Value;
			}

			if (loadData) {
				while (xmlR.Read()) {
					if (string.Equals(xmlR.Name, "data", StringComparison.Ordinal)) {
						KeyedText data = new KeyedText();
						// The first attribute is taken as the name, whatever that attribute is
						// called.
						if (xmlR.MoveToFirstAttribute())
							data.Name = xmlR.Value;
						tmpData.Add(data);
						// Consumes children up to this element's own closing tag; other end tags
						// are skipped, so only start elements are matched below.
						while (xmlR.Read()) {
							if (xmlR.NodeType == XmlNodeType.EndElement && xmlR.Name == "data")
								break;
							if (xmlR.NodeType == XmlNodeType.EndElement) continue;
							if (string.Equals(xmlR.Name, "type", StringComparison.Ordinal)) {
								string name = null, package = null;
								while (xmlR.MoveToNextAttribute()) {
									if (string.Equals(xmlR.Name, "name", StringComparison.Ordinal))
										name = xmlR.Value;
									else if (string.Equals(xmlR.Name, "package", StringComparison.Ordinal))
										package = xmlR.Value;
								}
								// The key is the type name, prefixed by its package when there is
								// one: package "p" and name "n" give "p.n", and a type with no
								// package gives just "n".
								data.SetKey(package == null ? name : string.Format("{0}.{1}", package, name));
							}
							else if (string.Equals(xmlR.Name, "value", StringComparison.Ordinal))
								data.Value = GetXmlElementContent(xmlR);
							else if (string.Equals(xmlR.Name, "text", StringComparison.Ordinal))
								data.Text = GetXmlElementContent(xmlR);
						}
					}
					else if (string.Equals(xmlR.Name, "action", StringComparison.Ordinal)) {
						QualifiedName data = new QualifiedName();
						while (xmlR.MoveToNextAttribute()) {
							if (string.Equals(xmlR.Name, "name", StringComparison.Ordinal))
								data.Name = xmlR.Value;
							else if (string.Equals(xmlR.Name, "package", StringComparison.Ordinal))
								data.SetPackage(xmlR.Value);
						}
						tmpAction.Add(data);
						while (xmlR.Read()) {
							if (xmlR.NodeType == XmlNodeType.EndElement && xmlR.Name == "action")
								break;
							if (xmlR.NodeType == XmlNodeType.EndElement) continue;
							if (string.Equals(xmlR.Name, "type", StringComparison.Ordinal)) {
								string name = null, package = null;
								while (xmlR.MoveToNextAttribute()) {
									if (string.Equals(xmlR.Name, "name", StringComparison.Ordinal))
										name = xmlR.Value;
									else if (string.Equals(xmlR.Name, "package", StringComparison.Ordinal))
										package = xmlR.Value;
								}
								// Uses the same package-prefix rule as the data type, but the
								// result is stored as the action's category.
								data.SetCategory(package == null ? name : string.Format("{0}.{1}", package, name));
							}
							else if (string.Equals(xmlR.Name, "value", StringComparison.Ordinal))
								data.Value = GetXmlElementContent(xmlR);
							else if (string.Equals(xmlR.Name, "text", StringComparison.Ordinal))
								data.Text = GetXmlElementContent(xmlR);
						}
					}
				}
			}
			else {
				// The raw text is kept only in this mode, so GetXml returns null for fully parsed
				// events.
				eData.SetXml(xmlText);
			}
			return eData;
		}

		/// <summary>
		/// Returns the element's text, or the markup of its first child, leaving the reader where
		/// the caller's loop can continue.
		/// </summary>
		private static string GetXmlElementContent(XmlReader reader) {
			if (reader.IsEmptyElement)
				// <col/>
				return string.Empty;
			// Jump the the content/end tag
			reader.ReadStartElement();
			// In element <col></col>
			if (reader.NodeType == XmlNodeType.EndElement) {
				return string.Empty;
			}
			// For text or CDATA content the reader stays on that node; the caller's next Read
			// reaches the closing tag, which its loop skips.
			if (reader.HasValue) {
				return reader.Value;
			}
			// The content is markup, so the first child's outer XML is returned and the reader
			// moves past it.
			return reader.ReadOuterXml();
		}
	}
}

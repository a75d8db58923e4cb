using System;
using Devart;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;
using ExtendedEventsCatalog;

namespace Enums
{
	/// <summary>
	/// An extended event of a package, as the server lists it or a template names it, with the
	/// predicate a trace session puts on it.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{Name}")]
	internal class EventKey
	{
		private readonly ExtendedEventPackage package;
		private DefaultEventFilter filter;

		/// <summary>
		/// Reads the event, keyword, channel and description columns.
		/// </summary>
		public EventKey(ExtendedEventPackage package, SqlDataReader reader)
		{
			Guard.ArgumentNotNull(package, "package");
			this.package = package;
			Name = reader.GetString("event");
			Keyword = reader.GetString("keyword");
			Channel = reader.GetString("channel");
			Description = reader.GetString("description");
		}

		/// <summary>
		/// A template's event; its package and name are required.
		/// </summary>
		public EventKey(XmlEvent xmlEvent)
		{
			Guard.ArgumentNotNull(xmlEvent, "xmlEvent");
			Guard.ArgumentNotNullOrEmpty(xmlEvent.Name, "xmlEvent.Name");
			package = new ExtendedEventPackage(xmlEvent.Package);
			Name = xmlEvent.Name;
		}

		public string Name { get; private set; }

		public string Keyword { get; private set; }

		public string Channel { get; private set; }

		public string Description { get; private set; }

		/// <summary>
		/// Set when another package of the server has an event of the same name.
		/// </summary>
		public bool IsDuplicated { get; set; }

		public ExtendedEventPackage GetPackage()
		{
			return package;
		}

		/// <summary>
		/// The predicate of the event in a session; null when the event is not filtered.
		/// </summary>
		public DefaultEventFilter GetPredicates()
		{
			return filter;
		}

		public void SetFilter(DefaultEventFilter value)
		{
			filter = value;
		}

		/// <summary>
		/// Two keys are the same event when their package names and event names match ordinally.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as EventKey;
			return other != null && string.Equals(package.Name, other.package.Name, StringComparison.Ordinal)
				&& string.Equals(Name, other.Name, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}
	}
}

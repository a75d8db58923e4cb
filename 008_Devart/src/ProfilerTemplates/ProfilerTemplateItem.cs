/*
 * Wraps a profiler template as a list item: the constructor copies the template's name, group name
 * and description, and ToString returns the name for display. The implicit conversion hands back
 * the wrapped template. The server version and the Has* checks read the wrapped template on each
 * call instead of using copied values.
 */
using System.Linq;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer.Trace.Template;

namespace ProfilerTemplates
{
	internal class ProfilerTemplateItem
	{
		private ProfilerTemplate _template;

		private string _name;

		private string _ngroup;

		private string _description;

		public ProfilerTemplateItem(ProfilerTemplate template) {
			Guard.ArgumentNotNull(template, "template");
			_template = template;
			_name = template.Name;
			SetGroupName(template.GroupName);
			_description = template.Description;
		}

		public static implicit operator ProfilerTemplate(ProfilerTemplateItem template) {
			// ReferenceEquals bypasses any overloaded equality, so a null item converts to a null
			// template instead of throwing.
			return (ReferenceEquals(template, null)) ? null : template._template;
		}

		public string Name
		{
			get { return _name; }
			private set { _name = value; }
		}

		public string GetGroupName()
		{
			return _ngroup;
		}

		private void SetGroupName(string value)
		{
			_ngroup = value;
		}

		public string Description
		{
			get { return _description ; }
			private set { _description = value; }
		}

		public int GetServerVersion()
		{
			return _template.ServerVersion;
		}

		public override string ToString() {
			return Name;
		}

		internal bool HasEvents()
		{
			return _template.Session.Events.Count > 0;
		}

		internal bool HasActions()
		{
			return _template.Session.Actions.Count > 0;
		}

		internal bool HasPredicates()
		{
			// True when at least one event has a non-empty predicate list; events whose Predicates
			// is null are skipped, and a session with no events gives false.
			return _template.Session.Events.Any( e => e.Predicates != null && e.Predicates.Count > 0);
		}

		internal bool HasColumns()
		{
			return _template.Columns.Count > 0;
		}
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell): option groups, the options service
// and the shell's own option group.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	public interface IOptionGroup
	{
		string Id { get; }
		IEnumerable<string> Names { get; }
		object GetValue(string name);
		void SetValue(string name, object value);
		object GetDefaultValue(string name);
		void SetDefaults();
	}

	/// <summary>A page of the options dialog.</summary>
	public interface IOptionPage
	{
	}

	/// <summary>A module that creates option groups and pages by id.</summary>
	public interface IOptionProvider
	{
		IOptionGroup CreateOptionGroup(string id);
		IOptionPage CreateOptionPage(string id);
	}

	/// <summary>Named options with default values.</summary>
	public class OptionGroup : IOptionGroup
	{
		private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public OptionGroup(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }

		public IEnumerable<string> Names
		{
			get { return defaults.Keys; }
		}

		protected void AddOption(string name, object defaultValue)
		{
			defaults[name] = defaultValue;
			values[name] = defaultValue;
		}

		protected void ChangeDefaultValue(string name, object defaultValue)
		{
			if (!defaults.ContainsKey(name))
				throw new ArgumentException(string.Format("The option '{0}' does not exist in the group '{1}'.", name, Id), "name");
			AddOption(name, defaultValue);
		}

		public object GetValue(string name)
		{
			object value;
			return values.TryGetValue(name, out value) ? value : null;
		}

		public void SetValue(string name, object value)
		{
			if (!defaults.ContainsKey(name))
				throw new ArgumentException(string.Format("The option '{0}' does not exist in the group '{1}'.", name, Id), "name");
			values[name] = value;
		}

		public object GetDefaultValue(string name)
		{
			object value;
			return defaults.TryGetValue(name, out value) ? value : null;
		}

		public virtual void SetDefaults()
		{
			foreach (var pair in defaults)
				values[pair.Key] = pair.Value;
		}
	}

	public interface IOptionService
	{
		IOptionGroup GetOptionGroup(string id);
		object GetValue(string group, string name);
		IEnumerable<IOptionGroup> Groups { get; }
	}

	/// <summary>The groups the shell holds, and those that option providers create on request.</summary>
	internal sealed class OptionService : IOptionService
	{
		private readonly Dictionary<string, IOptionGroup> groups = new Dictionary<string, IOptionGroup>(StringComparer.OrdinalIgnoreCase);
		private readonly Func<IEnumerable<IOptionProvider>> providers;

		public OptionService(Func<IEnumerable<IOptionProvider>> providers)
		{
			this.providers = providers;
		}

		public IEnumerable<IOptionGroup> Groups
		{
			get { return groups.Values; }
		}

		internal void Add(IOptionGroup group)
		{
			groups[group.Id] = group;
		}

		public IOptionGroup GetOptionGroup(string id)
		{
			IOptionGroup group;
			if (!groups.TryGetValue(id, out group))
			{
				group = providers().Select(p => p.CreateOptionGroup(id)).FirstOrDefault(g => g != null);
				if (group != null)
					groups[id] = group;
			}
			return group;
		}

		public object GetValue(string group, string name)
		{
			IOptionGroup optionGroup = GetOptionGroup(group);
			return optionGroup == null ? null : optionGroup.GetValue(name);
		}
	}
}

namespace Devart.Shell.Studio
{
	/// <summary>What the studio does when it starts.</summary>
	public enum StartupAction
	{
		None,
		ShowStartPage
	}

	/// <summary>The shell's own options, group "Shell"; a product derives from it to add its own.</summary>
	public class StudioShellOptionGroup : OptionGroup
	{
		public StudioShellOptionGroup()
			: base("Shell")
		{
			AddOption("StartupAction", StartupAction.None);
			AddOption("CheckUpdatesOnStartup", false);
			AddOption("EnableFormSkins", false);
			AddOption("UseEncodingFileDialog", false);
		}
	}
}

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

	/// <summary>
	/// Named options with default values: those added by name, or (for a group made without an id)
	/// the group's [Persistent] properties, whose defaults are their [DefaultValue] or the values
	/// they start with.
	/// </summary>
	public class OptionGroup : IOptionGroup
	{
		private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private readonly Dictionary<string, System.Reflection.PropertyInfo> properties;

		public OptionGroup(string id)
		{
			Id = id;
		}

		protected OptionGroup()
		{
			Id = GetType().Name;
			properties = GetType().GetProperties().Where(p => p.IsDefined(typeof(PersistentAttribute), true)).ToDictionary(p => p.Name);
			foreach (var property in properties.Values)
			{
				var value = (System.ComponentModel.DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.DefaultValueAttribute));
				defaults[property.Name] = value != null ? value.Value : property.GetValue(this, null);
			}
		}

		public string Id { get; private set; }

		public IEnumerable<string> Names
		{
			get { return defaults.Keys; }
		}

		public object GetDefaultValue(string name)
		{
			object value;
			return defaults.TryGetValue(name, out value) ? value : null;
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
			if (properties != null)
				return properties.ContainsKey(name) ? properties[name].GetValue(this, null) : null;
			object value;
			return values.TryGetValue(name, out value) ? value : null;
		}

		public void SetValue(string name, object value)
		{
			if (!defaults.ContainsKey(name))
				throw new ArgumentException(string.Format("The option '{0}' does not exist in the group '{1}'.", name, Id), "name");
			if (properties != null)
				properties[name].SetValue(this, value, null);
			else
				values[name] = value;
		}

		public virtual void SetDefaults()
		{
			foreach (var pair in defaults)
				if (properties != null)
					properties[pair.Key].SetValue(this, pair.Value, null);
				else
					values[pair.Key] = pair.Value;
		}
	}

	public interface IOptionService
	{
		IOptionGroup GetOptionGroup(string id);
		object GetValue(string group, string name);
		/// <summary>The group, whose values FinishEditGroup keeps or puts back.</summary>
		IOptionGroup StartEditGroup(string id);
		void FinishEditGroup(string id, bool apply);
	}

	/// <summary>The groups the shell holds, and those that option providers create on request.</summary>
	internal sealed class OptionService : IOptionService
	{
		private readonly Dictionary<string, IOptionGroup> groups = new Dictionary<string, IOptionGroup>(StringComparer.OrdinalIgnoreCase);
		private readonly Func<IEnumerable<IOptionProvider>> providers;
		private readonly Dictionary<string, Dictionary<string, object>> edited = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The provider that made each group it made, by the id the group is held under.</summary>
		private readonly Dictionary<string, IOptionProvider> makers = new Dictionary<string, IOptionProvider>(StringComparer.OrdinalIgnoreCase);

		public OptionService(Func<IEnumerable<IOptionProvider>> providers)
		{
			this.providers = providers;
		}

		internal void Add(IOptionGroup group)
		{
			groups[group.Id] = group;
		}

		/// <summary>The ids of the groups held that have options, but for those that one of the providers made.</summary>
		internal IEnumerable<string> GroupIdsNotMadeBy(ICollection<IOptionProvider> providers)
		{
			return groups.Keys.Where(id => groups[id].Names.Any() && !(makers.TryGetValue(id, out IOptionProvider maker) && providers.Contains(maker)));
		}

		public IOptionGroup GetOptionGroup(string id)
		{
			IOptionGroup group;
			if (!groups.TryGetValue(id, out group))
			{
				foreach (IOptionProvider provider in providers())
					if ((group = Create(provider, id)) != null)
					{
						group.SetDefaults();
						groups[id] = group;
						makers[id] = provider;
						break;
					}
			}
			return group;
		}

		/// <summary>The provider's group of the id; a provider refuses an id it doesn't serve with ArgumentException.</summary>
		private static IOptionGroup Create(IOptionProvider provider, string id)
		{
			try
			{
				return provider.CreateOptionGroup(id);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		public IOptionGroup StartEditGroup(string id)
		{
			IOptionGroup group = GetOptionGroup(id);
			edited[id] = group.Names.ToDictionary(n => n, n => group.GetValue(n));
			return group;
		}

		public void FinishEditGroup(string id, bool apply)
		{
			Dictionary<string, object> saved;
			if (!edited.TryGetValue(id, out saved))
				return;
			edited.Remove(id);
			if (!apply)
				foreach (var pair in saved)
					GetOptionGroup(id).SetValue(pair.Key, pair.Value);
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

// Stand-in for the maker's IDE shell framework (Devart.Shell): option profiles (an option group
// that holds named sets of options, one of them active), the description of an option member,
// the base of a profile's edit dialog, and the option pages that a module offers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell.Controls;
using DevExpress.XtraTreeList;

namespace Devart.Shell
{
	/// <summary>What the standard attributes of an option member tell of it.</summary>
	public class OptionInfo
	{
		public OptionInfo(MemberInfo member)
		{
			Name = member.Name;
			var displayName = member.GetCustomAttribute<DisplayNameAttribute>(true);
			DisplayName = displayName == null ? member.Name : displayName.DisplayName;
			var description = member.GetCustomAttribute<DescriptionAttribute>(true);
			Description = description == null ? string.Empty : description.Description;
			var browsable = member.GetCustomAttribute<BrowsableAttribute>(true);
			Browsable = browsable == null || browsable.Browsable;
		}

		public string Name { get; private set; }
		public string DisplayName { get; private set; }
		public string Description { get; private set; }
		public bool Browsable { get; private set; }
	}

	/// <summary>An option group of profiles; it has no named values of its own.</summary>
	public abstract class ProfileOptionGroup : IOptionGroup
	{
		protected ProfileOptionGroup(string id)
		{
			Id = id;
			Profiles = new List<object>();
		}

		public string Id { get; private set; }
		public List<object> Profiles { get; private set; }
		public object ActiveProfile { get; set; }

		public IEnumerable<string> Names
		{
			get { return Enumerable.Empty<string>(); }
		}

		public object GetValue(string name)
		{
			return null;
		}

		public object GetDefaultValue(string name)
		{
			return null;
		}

		public void SetValue(string name, object value)
		{
			throw new ArgumentException(string.Format("The option '{0}' does not exist in the group '{1}'.", name, Id), "name");
		}

		public abstract void SetDefaults();
	}

	/// <summary>An option page that a module creates by id (IOptionProvider.CreateOptionPage); the caption is a text of the resource class.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class OptionPageAttribute : Attribute
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public Type Resource { get; set; }
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>The base of the dialogs that edit a profile: the caption names the feature and the profile.</summary>
	public abstract class OptionsProfileEditDialog<T> : Form where T : class
	{
		protected T profile;

		protected OptionsProfileEditDialog()
		{
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
		}

		public T Profile
		{
			get { return profile; }
			set
			{
				profile = value;
				OnProfileChanged();
			}
		}

		public string HelpKeyword { get; set; }

		/// <summary>Where the dialog's size would be kept; this shell keeps none.</summary>
		protected abstract string RegistryBranch { get; }

		protected abstract string Feature { get; }

		protected virtual void OnProfileChanged()
		{
			UpdateFormTitle();
		}

		protected void UpdateFormTitle()
		{
			Text = string.Format("{0} - {1}", Feature, profile);
		}

		/// <summary>Shows the nodes of the tree whose text has the filter's text, and counts them.</summary>
		protected void ApplyFilterHandler(TreeList treeList, ApplyFilterEventArgs e)
		{
			e.FilteredCount = treeList.ApplyFindFilter(e.Value);
		}
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell): how option groups describe their
// options (attributes, controllers that give captions, state and editors) and the controls that
// edit a group (the options page base and the grid of a group's options), the shell's border line
// and folder dialog.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell
{
	/// <summary>Marks an option that the group keeps.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PersistentAttribute : Attribute
	{
	}

	/// <summary>The caption of an option: a text of a resource class.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class StringResourceAttribute : Attribute
	{
		public StringResourceAttribute(Type resource, string name)
		{
			Resource = resource;
			Name = name;
		}

		public Type Resource { get; private set; }
		public string Name { get; private set; }
	}

	/// <summary>The description of an option: a text of a resource class.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FullDescriptionAttribute : Attribute
	{
		public FullDescriptionAttribute(Type resource, string name)
		{
			Resource = resource;
			Name = name;
		}

		public Type Resource { get; private set; }
		public string Name { get; private set; }
	}

	/// <summary>A category of a group's options, with its caption and order.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class CategoryInfoAttribute : Attribute
	{
		public CategoryInfoAttribute(string category, Type resource, string name, int order)
		{
			Category = category;
			Resource = resource;
			Name = name;
			Order = order;
		}

		public string Category { get; private set; }
		public Type Resource { get; private set; }
		public string Name { get; private set; }
		public int Order { get; private set; }
	}

	/// <summary>The controller of a group's options.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class OptionGroupControllerAttribute : Attribute
	{
		public OptionGroupControllerAttribute(Type controller)
		{
			Controller = controller;
		}

		public Type Controller { get; private set; }
	}

	/// <summary>What a group's options show: their captions, state and values.</summary>
	public interface IOptionGroupController
	{
		string GetName(object context, IOptionGroup group, string name);
		string GetDisplayText(object context, IOptionGroup group, string name);
		string GetDescription(object context, IOptionGroup group, string name);
		bool IsEnabled(object context, IOptionGroup group, string name);
		bool IsVisible(object context, IOptionGroup group, string name);
		bool HasSpecialEditor(object context, IOptionGroup group, string name);
		object GetDefaultValue(object context, IOptionGroup group, string name);
		object GetValue(object context, IOptionGroup group, string name);
		bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh);
		bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh);
		bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh);
	}

	/// <summary>The editors of a group's options; null leaves an option to the default editor.</summary>
	public interface IOptionGroupEditorController
	{
		RepositoryItem GetEditor(object context, IOptionGroup group, string name);
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>A page of the options dialog.</summary>
	public class BaseOptionsControl : UserControl, IOptionPage
	{
		public virtual string HelpKeyword
		{
			get { return null; }
		}

		/// <summary>Shows the values of the page's options.</summary>
		public virtual void LoadToControls()
		{
		}

		public virtual void ApplyChanges()
		{
		}

		public virtual void DiscardChanges()
		{
		}
	}

	/// <summary>
	/// Lists the options of a group that its controller shows, with their captions and values; an
	/// edited value is set through the controller (or the group, without one).
	/// </summary>
	public class OptionsEditControl : UserControl
	{
		public enum DefaultButtons
		{
			None,
			Reset
		}

		private readonly DataGridView grid = new DataGridView
		{
			Name = "options", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
		};
		private IOptionGroup group;
		private IOptionGroupController controller;
		private object context;

		public OptionsEditControl()
		{
			grid.Columns.Add("Option", "Option");
			grid.Columns.Add("Value", "Value");
			grid.Columns[0].ReadOnly = true;
			grid.CellEndEdit += (s, e) => Store(e.RowIndex);
			Controls.Add(grid);
		}

		/// <summary>Held only: the options are edited in the grid's cells.</summary>
		public GridView GridView { get; } = new GridView();
		public int DescriptionHeight { get; set; }
		public bool EnableDefaultButtons { get; set; }
		public bool HideSingleCategory { get; set; }
		public string OptionsId { get; set; }
		public bool ShowDescription { get; set; }
		public DefaultButtons VisibleButtons { get; set; }

		/// <summary>The group shown.</summary>
		public IOptionGroup Group
		{
			get { return group; }
		}

		public void LoadOptionsGroup(IOptionGroup optionGroup, object optionContext)
		{
			group = optionGroup;
			context = optionContext;
			var attribute = (OptionGroupControllerAttribute)Attribute.GetCustomAttribute(optionGroup.GetType(), typeof(OptionGroupControllerAttribute), true);
			controller = attribute == null ? null : (IOptionGroupController)Activator.CreateInstance(attribute.Controller);
			grid.Rows.Clear();
			foreach (string name in optionGroup.Names)
			{
				if (controller != null && !controller.IsVisible(context, group, name))
					continue;
				string caption = controller == null ? null : controller.GetDisplayText(context, group, name);
				object value = controller == null ? group.GetValue(name) : controller.GetValue(context, group, name);
				int index = grid.Rows.Add(caption ?? name, Convert.ToString(value));
				grid.Rows[index].Tag = name;
				grid.Rows[index].Cells[1].ReadOnly = controller != null && !controller.IsEnabled(context, group, name);
			}
		}

		private void Store(int row)
		{
			var name = (string)grid.Rows[row].Tag;
			object old = group.GetValue(name);
			var text = (string)grid.Rows[row].Cells[1].Value;
			object value = old == null ? text : TypeDescriptor.GetConverter(old.GetType()).ConvertFromString(text);
			if (controller == null)
				group.SetValue(name, value);
			else if (controller.OnValueChanging(context, group, name, value, new List<string>()))
				controller.SetValue(context, group, name, value, new List<string>());
		}
	}

	/// <summary>A thin line, drawn in the control's colour.</summary>
	public class BorderControl : Control
	{
		public BorderControl()
		{
			BackColor = SystemColors.ControlDark;
		}
	}

	/// <summary>The folder dialog of the shell.</summary>
	public class FolderBrowserDialogExtended
	{
		public string DirectoryPath { get; set; }

		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (var dialog = new FolderBrowserDialog { SelectedPath = DirectoryPath })
			{
				DialogResult result = dialog.ShowDialog(owner);
				if (result == DialogResult.OK)
					DirectoryPath = dialog.SelectedPath;
				return result;
			}
		}
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Utils): context menus of commands. A
// provider places commands by name and group at an order, in the popup of another command when a
// parent is named; the provider's own handlers decide first, the shell's routing the rest.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Devart.Shell.Utils
{
	public class PopupProvider : CommandTargetHelper
	{
		private sealed class Entry
		{
			public string Name, Group, Parent;
			public int Order;
			public CommandBarControlType Type;
		}

		private readonly List<Entry> entries = new List<Entry>();

		/// <param name="owner">The object the commands are for, if any; held only, as the menu is shown for an instance.</param>
		public PopupProvider(object owner, string groupName, string displayGroupName)
		{
			Initialize(groupName, displayGroupName);
		}

		protected virtual void Initialize(string groupName, string displayGroupName)
		{
		}

		protected void RegisterCommandInfo(string name, string group, int order, CommandBarControlType type)
		{
			RegisterCommandInfo(name, group, null, null, order, type);
		}

		/// <param name="parentName">The command whose popup holds this one; null for the menu itself.</param>
		protected void RegisterCommandInfo(string name, string group, string parentName, string parentGroup, int order, CommandBarControlType type)
		{
			entries.Add(new Entry { Name = name, Group = group, Parent = parentName, Order = order, Type = type });
		}

		/// <summary>The menu of the commands that are visible for the instance, in order.</summary>
		public ContextMenuStrip CreateMenu(object instance)
		{
			var menu = new ContextMenuStrip();
			Fill(menu.Items, null, instance);
			return menu;
		}

		/// <summary>Shows the menu at the point of the control.</summary>
		public void ShowPopup(Control control, Point point, object instance)
		{
			ContextMenuStrip menu = CreateMenu(instance);
			menu.Closed += (s, e) => menu.BeginInvoke((System.Action)menu.Dispose);
			menu.Show(control, point);
		}

		private void Fill(ToolStripItemCollection items, string parent, object instance)
		{
			var commands = (CommandService)ServiceManager.Commands;
			foreach (Entry entry in entries.Where(e => e.Parent == parent).OrderBy(e => e.Order))
			{
				ICommand command = commands.GetOrAdd(entry.Name, entry.Group);
				if (UpdateCommand(command, instance) == CommandStatus.Unsupported)
					commands.UpdateCommand(command, instance);
				if (!command.Visible)
					continue;
				var item = new ToolStripMenuItem(command.Text) { Name = command.Name, Enabled = command.Enabled, Checked = command.Checked };
				if (entry.Type == CommandBarControlType.Popup)
					Fill(item.DropDownItems, entry.Name, instance);
				else
					item.Click += (s, e) =>
					{
						if (InvokeCommand(command, instance) == CommandStatus.Unsupported)
							commands.InvokeCommand(command, instance);
					};
				items.Add(item);
			}
		}
	}
}

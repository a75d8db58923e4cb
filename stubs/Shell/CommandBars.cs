// Stand-in for the maker's IDE shell framework (Devart.Shell): the command bars (menus, popups and
// toolbars) that the modules fill; the main form builds its menus and toolbars from them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Devart.Shell
{
	public enum CommandBarControlType
	{
		Command,
		Button,
		Menu,
		Popup
	}

	public enum CommandBarType
	{
		Menu,
		ToolBar,
		Popup
	}

	[Flags]
	public enum CommandBarItemFlags
	{
		None = 0,
		BeginGroup = 1,
		AllowInMenu = 2
	}

	/// <summary>One entry of a bar: a command placed at an order.</summary>
	public sealed class CommandBarControl
	{
		public CommandBarControlType Type { get; internal set; }
		public ICommand Command { get; internal set; }
		public int Order { get; internal set; }
		public string Caption { get; internal set; }
		public int ImageIndex { get; internal set; }
		public CommandBarItemFlags Flags { get; internal set; }
	}

	/// <summary>A menu, popup or toolbar; a bar with a parent is a submenu of that bar.</summary>
	public sealed class CommandBar
	{
		internal CommandBar(string name, CommandBarType type)
		{
			Name = name;
			Caption = name;
			Type = type;
			Visible = true;
			Controls = new List<CommandBarControl>();
		}

		public string Name { get; private set; }
		public string Caption { get; internal set; }
		public CommandBarType Type { get; internal set; }
		public string Parent { get; internal set; }
		public int Order { get; internal set; }
		public bool Visible { get; internal set; }
		/// <summary>The command whose state shows or hides a submenu, if any.</summary>
		public ICommand Command { get; internal set; }
		/// <summary>The UI context the bar is bound to; a bound bar shows only in that context.</summary>
		public string Context { get; internal set; }
		public List<CommandBarControl> Controls { get; private set; }
	}

	public interface ICommandBarService
	{
		void AddCommandBar(CommandBarType type, string name, string caption, string parent, int order, bool visible = true, string commandName = null, string commandGroup = null, Guid id = default(Guid));
		void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order);
		void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, string caption, CommandBarItemFlags flags = CommandBarItemFlags.None);
		void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, int imageIndex, CommandBarItemFlags flags = CommandBarItemFlags.None);
		void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, CommandBarItemFlags flags);
		CommandBar FindCommandBar(string name);
		/// <summary>Shows at the screen point a popup of the commands the target handles, run on the instance.</summary>
		void ShowPopup(Point point, object instance, ICommandTarget target);
		IEnumerable<CommandBar> Bars { get; }
		event EventHandler Changed;
	}

	public interface IUIContextsService
	{
		/// <summary>Names a context by the id that documents give as theirs; a document's context is active while its window is.</summary>
		void RegisterUIContext(string context, Guid id);
		void BindCommandBar(string bar, string context);
		/// <summary>The bar shows only while the context is active.</summary>
		void SetCommandBarAutoVisibility(string bar, string context);
		void SetContextActive(string context, bool active);
		bool IsContextActive(string context);
	}

	internal sealed class CommandBarService : ICommandBarService, IUIContextsService
	{
		private readonly Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>();
		private readonly HashSet<string> activeContexts = new HashSet<string>();
		private readonly Dictionary<Guid, string> contextIds = new Dictionary<Guid, string>();
		private readonly CommandService commands;

		public CommandBarService(CommandService commands)
		{
			this.commands = commands;
		}

		public event EventHandler Changed;

		public IEnumerable<CommandBar> Bars
		{
			get { return bars.Values; }
		}

		public CommandBar FindCommandBar(string name)
		{
			CommandBar bar;
			return name != null && bars.TryGetValue(name, out bar) ? bar : null;
		}

		private CommandBar GetOrAdd(string name, CommandBarType type)
		{
			CommandBar bar = FindCommandBar(name);
			if (bar == null)
				bars.Add(name, bar = new CommandBar(name, type));
			return bar;
		}

		public void AddCommandBar(CommandBarType type, string name, string caption, string parent, int order, bool visible, string commandName, string commandGroup, Guid id)
		{
			CommandBar bar = GetOrAdd(name, type);
			bar.Type = type;
			bar.Caption = caption ?? name;
			bar.Parent = parent;
			bar.Order = order;
			bar.Visible = visible || parent == null;
			if (commandName != null)
				bar.Command = commands.GetOrAdd(commandName, commandGroup);
			if (parent != null)
				GetOrAdd(parent, CommandBarType.Popup);
			OnChanged();
		}

		public void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order)
		{
			AddBarControl(type, commandName, commandGroup, bar, order, null);
		}

		public void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, int imageIndex, CommandBarItemFlags flags = CommandBarItemFlags.None)
		{
			Add(type, commandName, commandGroup, bar, order, null, imageIndex, flags);
		}

		public void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, string caption, CommandBarItemFlags flags = CommandBarItemFlags.None)
		{
			Add(type, commandName, commandGroup, bar, order, caption, -1, flags);
		}

		public void AddBarControl(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, CommandBarItemFlags flags)
		{
			Add(type, commandName, commandGroup, bar, order, null, -1, flags);
		}

		private void Add(CommandBarControlType type, string commandName, string commandGroup, string bar, int order, string caption, int imageIndex, CommandBarItemFlags flags)
		{
			// A bar that nothing created yet is made a popup; a command that no module added yet
			// is known by name and group until one adds it. A bar holds a command once: placing
			// it there again keeps the first placement.
			CommandBar commandBar = GetOrAdd(bar, CommandBarType.Popup);
			Command command = commands.GetOrAdd(commandName, commandGroup);
			if (commandBar.Controls.Any(c => c.Command == command))
				return;
			commandBar.Controls.Add(new CommandBarControl
			{
				Type = type,
				Command = command,
				Order = order,
				Caption = caption,
				ImageIndex = imageIndex,
				Flags = flags
			});
			OnChanged();
		}

		public void ShowPopup(Point point, object instance, ICommandTarget target)
		{
			var helper = target as CommandTargetHelper;
			if (helper == null)
				return;
			var menu = new ContextMenuStrip();
			foreach (var handled in helper.Handled)
			{
				ICommand command = commands.GetOrAdd(handled.Name, handled.Group);
				target.UpdateCommand(command, instance);
				if (command.Visible)
					menu.Items.Add(new ToolStripMenuItem(command.Text, null, (s, e) => target.InvokeCommand(command, instance)) { Name = command.Name, Enabled = command.Enabled });
			}
			menu.Closed += (s, e) => menu.BeginInvoke((Action)menu.Dispose);
			menu.Show(point);
		}

		public void RegisterUIContext(string context, Guid id)
		{
			contextIds[id] = context;
		}

		public void SetCommandBarAutoVisibility(string bar, string context)
		{
			BindCommandBar(bar, context);
		}

		/// <summary>Makes the context of the active document's id the only active document context.</summary>
		internal void SetDocumentContext(Guid id)
		{
			foreach (var pair in contextIds)
				if (pair.Key != id)
					SetContextActive(pair.Value, false);
			string context;
			if (contextIds.TryGetValue(id, out context))
				SetContextActive(context, true);
		}

		public void BindCommandBar(string bar, string context)
		{
			GetOrAdd(bar, CommandBarType.Popup).Context = context;
			OnChanged();
		}

		public void SetContextActive(string context, bool active)
		{
			if (active ? activeContexts.Add(context) : activeContexts.Remove(context))
				OnChanged();
		}

		public bool IsContextActive(string context)
		{
			return context == null || activeContexts.Contains(context);
		}

		/// <summary>The entries of a bar in order: its controls and its child bars.</summary>
		internal IEnumerable<object> Entries(CommandBar bar)
		{
			return bar.Controls.Select(c => new KeyValuePair<int, object>(c.Order, c))
				.Concat(bars.Values.Where(b => b.Parent == bar.Name).Select(b => new KeyValuePair<int, object>(b.Order, b)))
				.OrderBy(p => p.Key).Select(p => p.Value);
		}

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}

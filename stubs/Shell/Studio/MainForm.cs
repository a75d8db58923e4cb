// Stand-in for the maker's IDE shell framework (Devart.Shell.Studio): the main window. Its menus
// and toolbars are built from the command bars; a click runs the command through the routing,
// and the routing's update decides which entries are enabled and visible.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Devart.Shell.Studio
{
	internal sealed class MainForm : Form, IWindowHost, ISynchronizeInvokeEx
	{
		private readonly CommandBarService bars;
		private readonly CommandService commands;
		private readonly MenuStrip menu = new MenuStrip();
		private readonly ToolStripPanel toolbars = new ToolStripPanel { Dock = DockStyle.Top };
		private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

		public MainForm(CommandBarService bars, CommandService commands, string caption, Icon icon)
		{
			this.bars = bars;
			this.commands = commands;
			Text = caption;
			if (icon != null)
				Icon = icon;
			Size = new Size(1024, 720);
			Controls.Add(tabs);
			Controls.Add(toolbars);
			Controls.Add(menu);
			Controls.Add(((StatusBarService)ServiceManager.StatusBar).Strip);
			MainMenuStrip = menu;
			tabs.SelectedIndexChanged += (s, e) => UpdateContext();
			BuildBars();
			bars.Changed += (s, e) => { if (IsHandleCreated) BeginInvoke((Action)BuildBars); };
			ServiceManager.GetService<IShortcutService>().Changed += (s, e) => BuildBars();
		}

		IWin32Window IWindowHost.Owner
		{
			get { return this; }
		}

		/// <summary>The control that the active tab shows, if any.</summary>
		private Control SelectedControl
		{
			get { return tabs.SelectedTab == null || tabs.SelectedTab.Controls.Count == 0 ? null : tabs.SelectedTab.Controls[0]; }
		}

		public IWindow ActiveWindow
		{
			get { return SelectedControl as IWindow; }
		}

		/// <summary>The document of the active tab, if it shows one.</summary>
		public IDocument ActiveDocument
		{
			get { var window = SelectedControl as IDocumentWindow; return window == null ? null : window.Document; }
		}

		/// <summary>The UI context of the active document is the active document context.</summary>
		private void UpdateContext()
		{
			var part = ActiveDocument as Document;
			bars.SetDocumentContext(part == null ? Guid.Empty : part.UIContextId);
		}

		/// <summary>The control of the active tab when it handles commands.</summary>
		public ICommandTarget ActiveTarget
		{
			get { return SelectedControl as ICommandTarget; }
		}

		private void BuildBars()
		{
			menu.Items.Clear();
			CommandBar main = bars.FindCommandBar("CRMainMenu");
			if (main != null)
				Fill(menu.Items, main);
			toolbars.Controls.Clear();
			foreach (CommandBar bar in bars.Bars.Where(b => b.Type == CommandBarType.ToolBar && b.Visible && bars.IsContextActive(b.Context)).OrderBy(b => b.Order))
			{
				var strip = new ToolStrip { Name = bar.Name, Text = bar.Caption };
				Fill(strip.Items, bar);
				toolbars.Join(strip);
			}
		}

		/// <summary>The toolbars' buttons show the state their commands have now.</summary>
		private void UpdateToolbars()
		{
			foreach (ToolStrip strip in toolbars.Controls.OfType<ToolStrip>())
				foreach (ToolStripItem item in strip.Items)
					Update(item);
		}

		/// <summary>Fills a menu or toolbar with the entries of a bar, submenus included.</summary>
		private void Fill(ToolStripItemCollection items, CommandBar bar)
		{
			foreach (object entry in bars.Entries(bar))
			{
				var control = entry as CommandBarControl;
				ToolStripMenuItem item;
				if (control != null)
				{
					if ((control.Flags & CommandBarItemFlags.BeginGroup) != 0 && items.Count > 0)
						items.Add(new ToolStripSeparator());
					ICommand command = control.Command;
					item = new ToolStripMenuItem(control.Caption ?? command.Text) { Name = command.Name, Tag = command, ToolTipText = command.ToolTip };
					item.Click += (s, e) =>
					{
						Invoke(command);
						UpdateToolbars();
					};
					Keys keys = ServiceManager.GetService<IShortcutService>().GetShortcut(command.Group, command.Name);
					if (ToolStripManager.IsValidShortcut(keys))
						item.ShortcutKeys = keys;
					Update(item);
				}
				else
				{
					var child = (CommandBar)entry;
					if (!bars.IsContextActive(child.Context))
						continue;
					item = new ToolStripMenuItem(child.Caption) { Name = child.Name, Tag = child.Command };
					Fill(item.DropDownItems, child);
					item.DropDownOpening += (s, e) => { foreach (ToolStripItem sub in ((ToolStripMenuItem)s).DropDownItems) Update(sub); };
					if (child.Command != null)
						Update(item);
				}
				items.Add(item);
			}
		}

		/// <summary>Asks the routing for the state of an entry's command.</summary>
		private void Update(ToolStripItem item)
		{
			var command = item.Tag as ICommand;
			var menuItem = item as ToolStripMenuItem;
			if (command == null || (menuItem != null && menuItem.HasDropDownItems && !(command is Command && ((Command)command).Defined)))
				return;
			commands.UpdateCommand(command, null);
			item.Enabled = command.Enabled;
			item.Visible = command.Visible;
			if (menuItem != null)
				menuItem.Checked = command.Checked;
		}

		private void Invoke(ICommand command)
		{
			try
			{
				commands.InvokeCommand(command, null);
			}
			catch (Exception e)
			{
				ServiceManager.Messages.ShowError(this, e);
			}
		}

		public void ShowWindow(IToolWindow window, bool activate)
		{
			Control control = window.Control.Control;
			TabPage page = control.Parent as TabPage;
			if (page == null)
			{
				page = new TabPage(window.Caption) { Name = window.Id.ToString() };
				control.Dock = DockStyle.Fill;
				page.Controls.Add(control);
			}
			if (!tabs.TabPages.Contains(page))
				tabs.TabPages.Add(page);
			if (window is ToolWindow)
				((ToolWindow)window).Visible = true;
			if (activate)
				tabs.SelectedTab = page;
			UpdateContext();
		}

		public void HideWindow(IToolWindow window)
		{
			var page = window.Control.Control.Parent as TabPage;
			if (page != null)
			{
				// Mono's tab control fails to move the focus off a page as it is removed.
				if (page.Contains(ActiveControl))
					ActiveControl = tabs;
				tabs.TabPages.Remove(page);
			}
			UpdateContext();
			if (window is ToolWindow)
				((ToolWindow)window).Visible = false;
		}
	}
}

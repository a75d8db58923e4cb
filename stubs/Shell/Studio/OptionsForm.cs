// Stand-in for the maker's IDE shell framework (Devart.Shell.Studio): the options dialog. A page
// lists an option group's values, which can be edited or reset to the group's defaults; the pages
// that modules offer ([OptionPage] on the module) are created by the module; the Keyboard page
// applies a shortcut scheme. A module's page of options is loaded as it is first shown, and keeps
// its changes when the dialog closes with OK (Close), drops them otherwise.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell.Studio
{
	internal sealed class OptionsForm : Form
	{
		public const string KeyboardPage = "Keyboard";

		private readonly ListBox pages = new ListBox { Name = "pages", Dock = DockStyle.Left, Width = 160 };
		private readonly DataGridView values = new DataGridView { Name = "values", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		private readonly Panel keyboard = new Panel { Name = "keyboard", Dock = DockStyle.Fill, Visible = false };
		private readonly Panel page = new Panel { Name = "page", Dock = DockStyle.Fill, Visible = false };
		private readonly ComboBox schemes = new ComboBox { Name = "schemes", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 8), Width = 240 };

		public OptionsForm()
		{
			Text = "Options";
			ClientSize = new Size(640, 400);
			StartPosition = FormStartPosition.CenterParent;
			values.Columns.Add("Name", "Name");
			values.Columns.Add("Value", "Value");
			values.Columns[0].ReadOnly = true;
			values.CellEndEdit += (s, e) => Store(e.RowIndex);
			var shortcuts = ServiceManager.GetService<IShortcutService>();
			schemes.Items.AddRange(shortcuts.Schemes.Cast<object>().ToArray());
			schemes.SelectedItem = shortcuts.CurrentScheme;
			var apply = new Button { Name = "applyScheme", Text = "Apply", Location = new Point(256, 7) };
			apply.Click += (s, e) => { if (schemes.SelectedItem != null) shortcuts.ApplyScheme((string)schemes.SelectedItem); };
			keyboard.Controls.AddRange(new Control[] { schemes, apply });
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			var close = new Button { Name = "close", Text = "Close", DialogResult = DialogResult.OK };
			var reset = new Button { Name = "reset", Text = "Reset" };
			reset.Click += (s, e) => { if (Group != null) { Group.SetDefaults(); ShowGroup(); } };
			buttons.Controls.AddRange(new Control[] { close, reset });
			Controls.AddRange(new Control[] { values, keyboard, page, pages, buttons });
			AcceptButton = close;
			// A group that a module with a page made is shown on that page.
			ModulePage[] modulePages = ModulePages().ToArray();
			pages.Items.AddRange(((OptionService)ServiceManager.Options).GroupIdsNotMadeBy(modulePages.Select(p => p.Provider).ToList()).Cast<object>().ToArray());
			pages.Items.AddRange(modulePages);
			pages.Items.Add(KeyboardPage);
			pages.SelectedIndexChanged += (s, e) => ShowGroup();
			pages.SelectedIndex = 0;
		}

		/// <summary>The option group of the selected page; null on the Keyboard page.</summary>
		public IOptionGroup Group
		{
			get { return ServiceManager.Options.GetOptionGroup(pages.SelectedItem as string ?? string.Empty); }
		}

		private static IEnumerable<ModulePage> ModulePages()
		{
			foreach (Type type in AssemblyTypes.Of(ServiceManager.Shell.GetType().Assembly))
				foreach (OptionPageAttribute attribute in type.GetCustomAttributes(typeof(OptionPageAttribute), false))
				{
					var provider = ServiceManager.Modules.LoadModule(type.GUID) as IOptionProvider;
					if (provider != null)
						yield return new ModulePage { Id = attribute.Id, Caption = WindowService.ResourceText(attribute.Resource, attribute.Name), Provider = provider };
				}
		}

		private void ShowGroup()
		{
			IOptionGroup group = Group;
			var modulePage = pages.SelectedItem as ModulePage;
			page.Visible = modulePage != null;
			page.Controls.Clear();
			if (modulePage != null)
			{
				if (modulePage.Control == null)
				{
					modulePage.Control = (Control)modulePage.Provider.CreateOptionPage(modulePage.Id);
					modulePage.Control.Dock = DockStyle.Fill;
					(modulePage.Control as BaseOptionsControl)?.LoadToControls();
				}
				page.Controls.Add(modulePage.Control);
			}
			keyboard.Visible = group == null && modulePage == null;
			values.Visible = group != null;
			values.Rows.Clear();
			if (group != null)
				foreach (string name in group.Names)
					values.Rows.Add(name, Convert.ToString(group.GetValue(name)));
		}

		private void Store(int row)
		{
			var name = (string)values.Rows[row].Cells[0].Value;
			object old = Group.GetValue(name);
			var text = (string)values.Rows[row].Cells[1].Value;
			Group.SetValue(name, old == null ? text : TypeDescriptor.GetConverter(old.GetType()).ConvertFromString(text));
		}

		/// <summary>The pages shown keep their changes when the dialog closes with OK, and drop them otherwise.</summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			foreach (var shown in pages.Items.OfType<ModulePage>().Select(p => p.Control).OfType<BaseOptionsControl>())
				if (DialogResult == DialogResult.OK)
					shown.ApplyChanges();
				else
					shown.DiscardChanges();
			base.OnFormClosed(e);
		}

		private sealed class ModulePage
		{
			public string Id;
			public string Caption;
			public IOptionProvider Provider;
			/// <summary>The page's control, made when it is first shown.</summary>
			public Control Control;

			public override string ToString()
			{
				return Caption;
			}
		}
	}
}

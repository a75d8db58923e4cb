// Stand-in for the DevExpress WinForms suite: XtraBars' popup menu, a ContextMenuStrip whose items
// are the links of its bar items; a click raises the item's ItemClick with the link on the menu.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class PopupMenu : Component, ISupportInitialize
	{
		private readonly List<LinkPersistInfo> infos = new List<LinkPersistInfo>();

		public PopupMenu() { }

		public PopupMenu(IContainer container) { container.Add(this); }

		public string Name { get; set; }
		public BarManager Manager { get; set; }
		public PopupLinkInfoCollection LinksPersistInfo { get { return new PopupLinkInfoCollection(infos); } }

		/// <summary>The menu's items, as a context menu (made each time it shows).</summary>
		public ContextMenuStrip CreateMenu()
		{
			var menu = new ContextMenuStrip();
			foreach (LinkPersistInfo info in infos)
			{
				if (info.BeginGroup && menu.Items.Count > 0)
					menu.Items.Add(new ToolStripSeparator());
				BarItem item = info.Item;
				var link = new BarItemLink(null, item, this);
				var entry = new ToolStripMenuItem(item.Caption) { Name = item.Name, Enabled = item.Enabled, Available = item.Visibility != BarItemVisibility.Never };
				entry.Click += (s, e) => item.RaiseItemClick(link);
				menu.Items.Add(entry);
			}
			return menu;
		}

		public void ShowPopup(Point screenPoint)
		{
			CreateMenu().Show(screenPoint);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class PopupLinkInfoCollection
	{
		private readonly List<LinkPersistInfo> infos;

		internal PopupLinkInfoCollection(List<LinkPersistInfo> infos) { this.infos = infos; }

		public void AddRange(LinkPersistInfo[] items) { infos.AddRange(items); }
	}
}

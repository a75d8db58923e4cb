// Stand-in for the DevExpress WinForms suite: XtraBars' popup menu, a ContextMenuStrip whose entries
// are its items (by caption) and raise their ItemClick.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class PopupMenu : Component, ISupportInitialize
	{
		private readonly ContextMenuStrip menu = new ContextMenuStrip();

		public PopupMenu() : this(null) { }

		public PopupMenu(IContainer container)
		{
			container?.Add(this);
			LinksPersistInfo = new LinkPersistInfoCollection(item => ItemLinks.Add(item));
		}

		public string Name { get; set; }
		public BarManager Manager { get; set; }
		public System.Collections.Generic.List<BarItem> ItemLinks { get; } = new System.Collections.Generic.List<BarItem>();
		public LinkPersistInfoCollection LinksPersistInfo { get; private set; }

		public void AddItem(BarItem item) { ItemLinks.Add(item); }

		public void ClearLinks() { ItemLinks.Clear(); }

		/// <summary>Shows the items under the control at the point.</summary>
		public void ShowPopup(Control control, Point point)
		{
			menu.Items.Clear();
			menu.ImageList = Manager?.Images as ImageList;
			foreach (BarItem item in ItemLinks)
			{
				BarItem clicked = item;
				var entry = new ToolStripMenuItem(item.Caption) { ToolTipText = item.Hint, Enabled = item.Enabled, ImageIndex = item.ImageIndex };
				// The link tells the handler which menu the item was clicked on.
				entry.Click += (s, e) => clicked.OnLinkClick(new BarItemLink(null, clicked, this));
				menu.Items.Add(entry);
			}
			if (control == null)
				menu.Show(point);
			else
				menu.Show(control, point);
		}

		/// <summary>Shows the items at the point of the screen.</summary>
		public void ShowPopup(Point screenPoint)
		{
			ShowPopup((Control)null, screenPoint);
		}

		/// <summary>Shows the items at the point of the screen.</summary>
		public void ShowPopup(BarManager manager, Point point)
		{
			ShowPopup((Control)null, point);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}

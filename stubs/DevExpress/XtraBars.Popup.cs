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

		/// <summary>Shows the items under the control at the point.</summary>
		/// <summary>Shows the items at the point of the screen.</summary>
		public void ShowPopup(Point screenPoint)
		{
			Fill();
			menu.Show(screenPoint);
		}

		public void ShowPopup(Control control, Point point)
		{
			Fill();
			menu.Show(control, point);
		}

		/// <summary>The menu's entries: each raises its item's ItemClick with a link on this menu.</summary>
		private void Fill()
		{
			menu.Items.Clear();
			menu.ImageList = Manager?.Images as ImageList;
			foreach (BarItem item in ItemLinks)
			{
				BarItem clicked = item;
				var entry = new ToolStripMenuItem(item.Caption) { ToolTipText = item.Hint, Enabled = item.Enabled, ImageIndex = item.ImageIndex };
				entry.Click += (s, e) => clicked.RaiseItemClick(new BarItemLink(null, clicked, this));
				menu.Items.Add(entry);
			}
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}

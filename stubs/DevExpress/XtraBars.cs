// Stand-in for the DevExpress WinForms suite: XtraBars. A Bar is a ToolStrip shown in its bar dock
// control; each link of a bar is a ToolStripButton that raises its item's ItemClick when clicked.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }

	public enum BarItemPaintStyle { Standard, CaptionGlyph, CaptionInMenu }

	public enum BarDockStyle { None, Standalone }

	public enum AnimationType { System, UnfoldAndSlideStandard }

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ItemClickEventArgs : System.EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link)
		{
			Item = item;
			Link = link;
		}

		public BarItem Item { get; private set; }
		public BarItemLink Link { get; private set; }
	}

	/// <summary>Holds the bars and items of a form and the image list their buttons draw from.</summary>
	public class BarManager : Component, ISupportInitialize, DevExpress.Utils.Menu.IDXMenuManager
	{
		private object images;

		public BarManager() { }

		public BarManager(IContainer container) { container.Add(this); }

		public bool AllowCustomization { get; set; }
		public bool AllowQuickCustomization { get; set; }
		public bool AllowShowToolbarsPopup { get; set; }
		public List<Bar> Bars { get; } = new List<Bar>();
		public List<BarItem> Items { get; } = new List<BarItem>();
		public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
		public BarAndDockingController Controller { get; set; }
		public Control Form { get; set; }
		public int MaxItemId { get; set; }

		/// <summary>An ImageList that the bars' buttons take their ImageIndex images from.</summary>
		public object Images
		{
			get { return images; }
			set
			{
				images = value;
				foreach (var bar in Bars) bar.Strip.ImageList = value as ImageList;
			}
		}

		public void BeginInit() { }

		public void EndInit() { Images = images; }
	}

	public class BarManagerProperties
	{
		public bool AllowLinkLighting { get; set; }
		public Size DefaultGlyphSize { get; set; }
		public Size DefaultLargeGlyphSize { get; set; }
		public AnimationType MenuAnimationType { get; set; }
		public bool ScaleIcons { get; set; }
	}

	/// <summary>The look shared by bar managers; held only, the tool strips draw in the system style.</summary>
	public class BarAndDockingController : Component, ISupportInitialize
	{
		public BarAndDockingController() { }

		public BarAndDockingController(IContainer container) { container.Add(this); }

		public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();

		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>The area a bar is shown in.</summary>
	public class BarDockControl : Panel
	{
	}

	public class StandaloneBarDockControl : BarDockControl
	{
	}

	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; }
		public bool DisableClose { get; set; }
		public bool DisableCustomization { get; set; }
		public bool DrawBorder { get; set; }
		public bool DrawDragBorder { get; set; }
		public bool UseWholeRow { get; set; }
	}

	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) { Item = item; }

		public BarItem Item { get; private set; }
	}

	public class LinkPersistInfoCollection
	{
		private readonly System.Action<BarItem> add;

		internal LinkPersistInfoCollection(Bar bar) { add = item => bar.ItemLinks.Add(item); }

		internal LinkPersistInfoCollection(System.Action<BarItem> add) { this.add = add; }

		public void AddRange(LinkPersistInfo[] infos)
		{
			foreach (var info in infos) add(info.Item);
		}
	}

	/// <summary>A toolbar: its links are the buttons of a ToolStrip.</summary>
	public class Bar
	{
		private BarDockControl standaloneBarDockControl;
		internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Top };

		public Bar()
		{
			ItemLinks = new BarItemLinkCollection(this);
			LinksPersistInfo = new LinkPersistInfoCollection(this);
		}

		public string BarName { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public BarOptions OptionsBar { get; } = new BarOptions();
		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinkPersistInfoCollection LinksPersistInfo { get; private set; }
		public string Text { get { return Strip.Text; } set { Strip.Text = value; } }

		public BarDockControl StandaloneBarDockControl
		{
			get { return standaloneBarDockControl; }
			set
			{
				standaloneBarDockControl = value;
				value?.Controls.Add(Strip);
			}
		}

		/// <summary>Lays the links out on the tool strip, with a separator before each link that begins a group.</summary>
		internal void Sync()
		{
			Strip.Items.Clear();
			foreach (var link in ItemLinks)
			{
				if (link.BeginGroup && Strip.Items.Count > 0) Strip.Items.Add(new ToolStripSeparator());
				Strip.Items.Add(link.Button);
			}
		}
	}

	public class BarItemLinkCollection : Collection<BarItemLink>
	{
		private readonly Bar bar;

		internal BarItemLinkCollection(Bar bar) { this.bar = bar; }

		public BarItemLink Add(BarItem item)
		{
			var link = new BarItemLink(bar, item);
			Add(link);
			return link;
		}

		public void AddRange(BarItem[] items)
		{
			foreach (var item in items) Add(item);
		}

		protected override void InsertItem(int index, BarItemLink item)
		{
			base.InsertItem(index, item);
			bar.Sync();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Item.Links.Remove(this[index]);
			base.RemoveItem(index);
			bar.Sync();
		}
	}

	/// <summary>An item shown on a bar.</summary>
	public class BarItemLink
	{
		private readonly Bar bar;
		private bool beginGroup;
		internal readonly ToolStripButton Button = new ToolStripButton();

		internal BarItemLink(Bar bar, BarItem item)
		{
			this.bar = bar;
			Item = item;
			item.Links.Add(this);
			item.Update(this);
			Button.Click += (s, e) => item.RaiseItemClick(this);
		}

		public BarItem Item { get; private set; }

		public bool BeginGroup
		{
			get { return beginGroup; }
			set
			{
				beginGroup = value;
				bar.Sync();
			}
		}
	}

	/// <summary>A command of a bar; its state shows on every link of it.</summary>
	public class BarItem
	{
		private bool enabled = true;
		private string hint;
		private BarItemVisibility visibility;
		private int imageIndex = -1;
		private BarItemPaintStyle paintStyle;
		internal readonly List<BarItemLink> Links = new List<BarItemLink>();

		public event ItemClickEventHandler ItemClick;

		public int Id { get; set; }
		public string Name { get; set; }
		public string Caption { get; set; }
		public bool Enabled { get { return enabled; } set { enabled = value; UpdateLinks(); } }
		public string Hint { get { return hint; } set { hint = value; UpdateLinks(); } }
		public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; UpdateLinks(); } }
		public int ImageIndex { get { return imageIndex; } set { imageIndex = value; UpdateLinks(); } }
		public BarItemPaintStyle PaintStyle { get { return paintStyle; } set { paintStyle = value; UpdateLinks(); } }

		internal virtual void Update(BarItemLink link)
		{
			var button = link.Button;
			button.Enabled = enabled;
			button.ToolTipText = hint;
			button.Available = visibility != BarItemVisibility.Never;
			button.ImageIndex = imageIndex;
			button.DisplayStyle = paintStyle == BarItemPaintStyle.CaptionGlyph ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
		}

		internal virtual void RaiseItemClick(BarItemLink link) { ItemClick?.Invoke(this, new ItemClickEventArgs(this, link)); }

		/// <summary>Clicks the item as a click on its link does.</summary>
		public void PerformClick() { RaiseItemClick(Links.Count > 0 ? Links[0] : null); }

		protected void UpdateLinks()
		{
			foreach (var link in Links) Update(link);
		}
	}

	public class BarButtonItem : BarItem
	{
	}
}

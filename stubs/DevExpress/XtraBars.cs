// Stand-in for the DevExpress WinForms suite: XtraBars. A Bar is a ToolStrip shown in its bar dock
// control; each link of a bar is a ToolStripButton that raises its item's ItemClick when clicked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }

	public enum BarItemPaintStyle { Standard, CaptionGlyph, CaptionInMenu }

	public enum BarDockStyle { None, Standalone, Top }

	public enum BarCanDockStyle { All, Top }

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

		public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
		/// <summary>The editors of the bars' edit items.</summary>
		public List<DevExpress.XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<DevExpress.XtraEditors.Repository.RepositoryItem>();

		public void BeginInit() { }

		/// <summary>Shows each bar docked at the top in the manager's top dock control.</summary>
		public void EndInit()
		{
			Images = images;
			BarDockControl top = DockControls.Find(d => d.Dock == System.Windows.Forms.DockStyle.Top);
			foreach (var bar in Bars)
				if (bar.DockStyle == BarDockStyle.Top && top != null && bar.Strip.Parent == null)
					top.Controls.Add(bar.Strip);
		}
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

		public LinkPersistInfo(BarItem item, bool beginGroup) : this(item) { BeginGroup = beginGroup; }

		public BarItem Item { get; private set; }
		public bool BeginGroup { get; private set; }
	}

	public class LinkPersistInfoCollection
	{
		private readonly BarItemLinkCollection links;
		private readonly System.Action<BarItem> add;

		internal LinkPersistInfoCollection(BarItemLinkCollection links) { this.links = links; }

		internal LinkPersistInfoCollection(System.Action<BarItem> add) { this.add = add; }

		public void AddRange(LinkPersistInfo[] infos)
		{
			foreach (var info in infos)
			{
				if (add != null) add(info.Item);
				else Insert(links.Count, info);
			}
		}

		/// <summary>Puts the item's link at the index of a bar's links.</summary>
		public void Insert(int index, LinkPersistInfo info)
		{
			var link = links.Insert(Math.Min(index, links.Count), info.Item);
			if (info.BeginGroup) link.BeginGroup = true;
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
			LinksPersistInfo = new LinkPersistInfoCollection(ItemLinks);
		}

		public string BarName { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; }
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
			return Insert(Count, item);
		}

		public BarItemLink Insert(int index, BarItem item)
		{
			var link = new BarItemLink(bar, item);
			Insert(index, link);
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

		protected override void ClearItems()
		{
			foreach (var link in this) link.Item.Links.Remove(link);
			base.ClearItems();
			bar.Sync();
		}
	}

	/// <summary>An item shown on a bar.</summary>
	public class BarItemLink
	{
		private readonly Bar bar;
		private bool beginGroup;
		internal readonly ToolStripItem Button;

		internal BarItemLink(Bar bar, BarItem item)
			: this(bar, item, bar)
		{
		}

		/// <summary>A link of the item on a bar or a popup menu (the linked object).</summary>
		internal BarItemLink(Bar bar, BarItem item, object linkedObject)
		{
			this.bar = bar;
			LinkedObject = linkedObject;
			Item = item;
			if (bar == null)
				return;
			Button = item.CreateButton();
			item.Links.Add(this);
			item.Update(this);
			Button.Click += (s, e) => item.OnLinkClick(this);
		}

		public BarItem Item { get; private set; }

		/// <summary>The bar or popup menu the link is on.</summary>
		public object LinkedObject { get; private set; }

		public bool BeginGroup
		{
			get { return beginGroup; }
			set
			{
				beginGroup = value;
				bar?.Sync();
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
		private string caption;
		internal readonly List<BarItemLink> Links = new List<BarItemLink>();

		public event ItemClickEventHandler ItemClick;
		/// <summary>Raised as the item is pressed, before ItemClick.</summary>
		public event ItemClickEventHandler ItemPress;
		/// <summary>Held only: the tool strips show the hint.</summary>
		public string Description { get; set; }
		public string ShortcutKeyDisplayString { get; set; }
		public DevExpress.Utils.SuperToolTip SuperTip { get; set; }

		public string Caption { get { return caption; } set { caption = value; UpdateLinks(); } }

		public int Id { get; set; }
		public string Name { get; set; }
		public bool Enabled { get { return enabled; } set { enabled = value; UpdateLinks(); } }
		public string Hint { get { return hint; } set { hint = value; UpdateLinks(); } }
		public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; UpdateLinks(); } }
		public int ImageIndex { get { return imageIndex; } set { imageIndex = value; UpdateLinks(); } }
		public BarItemPaintStyle PaintStyle { get { return paintStyle; } set { paintStyle = value; UpdateLinks(); } }

		/// <summary>Clicks the item as a user does.</summary>
		public void PerformClick() { OnLinkClick(Links.Count > 0 ? Links[0] : null); }

		internal virtual void OnLinkClick(BarItemLink link) { RaiseItemClick(link); }

		internal virtual void Update(BarItemLink link)
		{
			var button = link.Button;
			button.Text = caption;
			button.Enabled = enabled;
			button.ToolTipText = hint;
			button.Available = visibility != BarItemVisibility.Never;
			button.ImageIndex = imageIndex;
			// The stand-in's images are blank, so an item with a caption shows it whatever its paint style.
			button.DisplayStyle = paintStyle == BarItemPaintStyle.CaptionGlyph || !string.IsNullOrEmpty(caption) ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
		}

		internal void RaiseItemClick(BarItemLink link)
		{
			ItemPress?.Invoke(this, new ItemClickEventArgs(this, link));
			ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
		}

		internal virtual ToolStripItem CreateButton() { return new ToolStripButton(); }

		protected void UpdateLinks()
		{
			foreach (var link in Links) Update(link);
		}
	}

	public class BarButtonItem : BarItem
	{
	}

	public enum CheckBoxVisibility { None, BeforeText, AfterText }

	/// <summary>A bar item that stays down (checked) until it is clicked again; with a check box, its button shows its caption.</summary>
	public class BarCheckItem : BarItem
	{
		private bool down;

		/// <summary>Raised when the item is checked or unchecked, by a click or by the program.</summary>
		public event ItemClickEventHandler CheckedChanged;

		public bool Down { get { return Checked; } set { Checked = value; } }

		public bool Checked
		{
			get { return down; }
			set
			{
				if (down == value) return;
				down = value;
				UpdateLinks();
				CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}

		public CheckBoxVisibility CheckBoxVisibility { get; set; }

		public void Refresh() { UpdateLinks(); }

		internal override void OnLinkClick(BarItemLink link)
		{
			Down = !Down;
			base.OnLinkClick(link);
		}

		internal override void Update(BarItemLink link)
		{
			base.Update(link);
			((ToolStripButton)link.Button).Checked = down;
			if (CheckBoxVisibility != CheckBoxVisibility.None)
			{
				link.Button.Text = Caption;
				link.Button.DisplayStyle = ToolStripItemDisplayStyle.Text;
			}
		}
	}

	/// <summary>An editor on a bar; a progress bar editor shows EditValue as a progress bar's value.</summary>
	public class BarEditItem : BarItem
	{
		private object editValue;

		public DevExpress.XtraEditors.Repository.RepositoryItem Edit { get; set; }
		public int Width { get; set; }

		public object EditValue
		{
			get { return editValue; }
			set
			{
				editValue = value;
				UpdateLinks();
			}
		}

		internal override ToolStripItem CreateButton()
		{
			return Edit is DevExpress.XtraEditors.Repository.RepositoryItemProgressBar ? (ToolStripItem)new ToolStripProgressBar() : new ToolStripLabel();
		}

		internal override void Update(BarItemLink link)
		{
			base.Update(link);
			var progress = link.Button as ToolStripProgressBar;
			var properties = Edit as DevExpress.XtraEditors.Repository.RepositoryItemProgressBar;
			if (progress == null || properties == null)
				return;
			progress.Minimum = properties.Minimum;
			progress.Maximum = properties.Maximum;
			progress.Value = System.Math.Max(properties.Minimum, System.Math.Min(properties.Maximum, System.Convert.ToInt32(editValue ?? 0)));
			if (Width > 0)
				progress.Width = Width;
		}
	}
}

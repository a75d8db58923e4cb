// Stand-in for the DevExpress WinForms suite: DevExpress.Utils' tooltips (a super tooltip is the
// text of its items, shown by a WinForms ToolTip), menus of popup items, the hyperlink event of
// labels and small enums; DevExpress.Data's sort order.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { Default, True, False }

	public enum EditorShowMode { Default, MouseDown, MouseUp, Click }

	public abstract class BaseToolTipItem
	{
		public string Text { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public int LeftIndent { get; set; }
	}

	public class ToolTipTitleItem : BaseToolTipItem
	{
	}

	public class ToolTipItem : BaseToolTipItem
	{
	}

	/// <summary>A tooltip of several items; its text is theirs, line after line.</summary>
	public class SuperToolTip
	{
		public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();
		public DefaultBoolean AllowHtmlText { get; set; }
		public int MaxWidth { get; set; }

		public override string ToString()
		{
			return string.Join(Environment.NewLine, Items.Select(i => i.Text));
		}
	}

	/// <summary>Shows the tooltips of the controls that use it.</summary>
	public class ToolTipController : System.ComponentModel.Component
	{
		private readonly ToolTip toolTip = new ToolTip();

		public ToolTipController() { }

		public ToolTipController(System.ComponentModel.IContainer container) { container.Add(this); }

		public void SetSuperTip(Control control, SuperToolTip tip)
		{
			toolTip.SetToolTip(control, tip == null ? null : tip.ToString());
		}
	}

	public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

	public class HyperlinkClickEventArgs : EventArgs
	{
		public string Link { get; set; }
		public string Text { get; set; }
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>An item of a popup menu.</summary>
	public class DXMenuItem
	{
		private readonly EventHandler click;

		public DXMenuItem(string caption, EventHandler click, Image image)
		{
			Caption = caption;
			this.click = click;
			Image = image;
			Visible = true;
		}

		public string Caption { get; set; }
		public Image Image { get; set; }
		public bool Visible { get; set; }

		public void PerformClick()
		{
			if (click != null)
				click(this, EventArgs.Empty);
		}
	}

	public class DXPopupMenu
	{
		public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
	}
}

namespace DevExpress.Data
{
	public enum ColumnSortOrder { None, Ascending, Descending }
}

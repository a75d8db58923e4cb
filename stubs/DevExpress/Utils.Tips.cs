// Stand-in for the DevExpress WinForms suite: DevExpress.Utils' super tooltips (a super tooltip is
// the text of its items, shown by a label's tooltip controller), menus of popup items and small
// enums; DevExpress.Data's sort order.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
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

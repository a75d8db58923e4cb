// Stand-in for the DevExpress WinForms suite: DevExpress.Utils' menus of popup items.
using System;
using System.Collections.Generic;
using System.Drawing;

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

// Stand-in for the DevExpress WinForms suite: DevExpress.Utils' tooltip controller and super
// tooltips. A control that takes a controller asks it, through GetActiveObjectInfo, for the tooltip
// of the point under the mouse; a super tooltip is the text of its items.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum ToolTipIconType { None, Information, Warning, Error }

	public enum ToolTipType { Default, Standard, SuperTip }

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

	/// <summary>A tooltip of several items; its text is theirs, line after line (the tool strips show the items' hints).</summary>
	public class SuperToolTip
	{
		public System.Collections.Generic.List<BaseToolTipItem> Items { get; } = new System.Collections.Generic.List<BaseToolTipItem>();
		public DefaultBoolean AllowHtmlText { get; set; }
		public int MaxWidth { get; set; }

		public override string ToString()
		{
			return string.Join(Environment.NewLine, System.Linq.Enumerable.Select(Items, i => i.Text));
		}
	}

	public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

	/// <summary>The tooltip of an object: its text, title and icon.</summary>
	public class ToolTipControlInfo
	{
		public ToolTipControlInfo(object obj, string text) : this(obj, text, null, ToolTipIconType.None) { }

		public ToolTipControlInfo(object obj, string text, string title, ToolTipIconType iconType)
		{
			Object = obj;
			Text = text;
			Title = title;
			IconType = iconType;
		}

		public object Object { get; private set; }
		public string Text { get; private set; }
		public string Title { get; private set; }
		public ToolTipIconType IconType { get; private set; }
	}

	public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
	{
		public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
		{
			SelectedControl = selectedControl;
			ControlMousePosition = controlMousePosition;
		}

		public Control SelectedControl { get; private set; }
		public Point ControlMousePosition { get; private set; }
		/// <summary>Set by a handler to the tooltip to show; null shows none.</summary>
		public ToolTipControlInfo Info { get; set; }
	}

	public class ToolTipController : Component
	{
		public ToolTipController() { }

		public ToolTipController(IContainer container) { container.Add(this); }

		private readonly ToolTip superTips = new ToolTip();

		/// <summary>Shows the super tooltip (its items' text) over the control.</summary>
		public void SetSuperTip(Control control, SuperToolTip tip)
		{
			superTips.SetToolTip(control, tip == null ? null : tip.ToString());
		}

		public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

		/// <summary>Held only: the stand-in shows plain tooltips.</summary>
		public ToolTipType ToolTipType { get; set; }

		/// <summary>The tooltip that the handlers give for the point of the control, or null.</summary>
		public ToolTipControlInfo GetInfo(Control control, Point point)
		{
			var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
			GetActiveObjectInfo?.Invoke(this, e);
			return e.Info;
		}
	}
}

// Stand-in for the DevExpress WinForms suite: XtraEditors (the label control and the button
// enums that the shell's buttons take).
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

	public enum ImageLocation { Default, MiddleCenter, MiddleLeft }

	/// <summary>A label; it sizes itself to its text unless AutoSizeMode is None.</summary>
	public class LabelControl : Label
	{
		private LabelAutoSizeMode autoSizeMode;
		private string markup;

		public LabelControl() { AutoSize = true; }

		/// <summary>With HTML allowed, the text is shown without its tags (e.g. &lt;b&gt;); its links still work.</summary>
		public bool AllowHtmlString { get; set; }

		/// <summary>Held only: the label keeps its own font and layout, and shows no tooltips.</summary>
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public bool ShowToolTips { get; set; }
		/// <summary>What shows the label's super tooltip.</summary>
		public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
		private DevExpress.Utils.SuperToolTip superTip;

		public DevExpress.Utils.SuperToolTip SuperTip
		{
			get { return superTip; }
			set
			{
				superTip = value;
				if (ToolTipController != null)
					ToolTipController.SetSuperTip(this, value);
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				markup = value;
				base.Text = AllowHtmlString && value != null ? Regex.Replace(value, "<[^>]*>", string.Empty) : value;
			}
		}

		/// <summary>Raised by a click on a label whose text has a link, &lt;href=target&gt;text&lt;/href&gt; (or &lt;href&gt;text&lt;/href&gt;, whose target is its text).</summary>
		public event DevExpress.Utils.HyperlinkClickEventHandler HyperlinkClick;

		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			var link = System.Text.RegularExpressions.Regex.Match(markup ?? string.Empty, "<href(?:=([^>]*))?>(.*?)</href>");
			if (link.Success && HyperlinkClick != null)
				HyperlinkClick(this, new DevExpress.Utils.HyperlinkClickEventArgs(link.Groups[1].Success ? link.Groups[1].Value : link.Groups[2].Value));
		}

		public LabelAutoSizeMode AutoSizeMode
		{
			get { return autoSizeMode; }
			set
			{
				autoSizeMode = value;
				AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
			}
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Combo, Close, Up, Down, Right, DropDown, Plus, Ellipsis }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType { None, MaxMin }
}

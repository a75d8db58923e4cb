// Stand-in for the DevExpress WinForms suite: XtraEditors (the label control and the button
// enums that the shell's buttons take).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

	public enum ImageLocation { Default, MiddleCenter, MiddleLeft }

	/// <summary>A label; it sizes itself to its text unless AutoSizeMode is None.</summary>
	public class LabelControl : Label
	{
		private LabelAutoSizeMode autoSizeMode;

		public LabelControl() { AutoSize = true; }

		/// <summary>
		/// A text with a &lt;href&gt; link shows without its tags, and a click on the label raises
		/// HyperlinkClick with the link's text.
		/// </summary>
		public bool AllowHtmlString { get; set; }
		public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
		public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
		public event DevExpress.Utils.HyperlinkClickEventHandler HyperlinkClick;

		/// <summary>The tooltip of the label, shown by its ToolTipController.</summary>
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

		private DevExpress.Utils.SuperToolTip superTip;

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value == null ? null : System.Text.RegularExpressions.Regex.Replace(value, "</?href[^>]*>", string.Empty); linkText = value == null ? null : System.Text.RegularExpressions.Regex.Match(value, "<href[^>]*>(.*?)</href>").Groups[1].Value; }
		}

		private string linkText;

		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			if (!string.IsNullOrEmpty(linkText) && HyperlinkClick != null)
				HyperlinkClick(this, new DevExpress.Utils.HyperlinkClickEventArgs { Link = linkText, Text = linkText });
		}

		public LabelAutoSizeMode AutoSizeMode
		{
			get { return autoSizeMode; }
			set
			{
				autoSizeMode = value;
				AutoSize = value != LabelAutoSizeMode.None;
			}
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Down, Right, Combo, DropDown, Plus, Ellipsis, Close }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType { None, MaxMin }
}

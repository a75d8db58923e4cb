// Stand-in for the DevExpress WinForms suite: XtraEditors (the label control and the button
// enums that the shell's buttons take).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

	public enum ImageLocation { Default, MiddleCenter }

	/// <summary>A label; it sizes itself to its text unless AutoSizeMode is None.</summary>
	public class LabelControl : Label
	{
		private LabelAutoSizeMode autoSizeMode;

		public LabelControl() { AutoSize = true; }

		/// <summary>Held only: the text is shown as it is given.</summary>
		public bool AllowHtmlString { get; set; }

		/// <summary>Raised by a click on a label whose text has a link, &lt;href=target&gt;text&lt;/href&gt;.</summary>
		public event DevExpress.Utils.HyperlinkClickEventHandler HyperlinkClick;

		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			var link = System.Text.RegularExpressions.Regex.Match(Text ?? string.Empty, "<href=([^>]*)>");
			if (link.Success && HyperlinkClick != null)
				HyperlinkClick(this, new DevExpress.Utils.HyperlinkClickEventArgs(link.Groups[1].Value));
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
	public enum ButtonPredefines { Glyph, Combo }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType { None, MaxMin }
}

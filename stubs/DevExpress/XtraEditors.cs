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

		public LabelControl() { AutoSize = true; }

		/// <summary>With HTML allowed, the text is shown without its tags (e.g. &lt;b&gt;).</summary>
		public bool AllowHtmlString { get; set; }

		/// <summary>Held only: the label keeps its own font and layout, and shows no tooltips.</summary>
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public bool ShowToolTips { get; set; }

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = AllowHtmlString && value != null ? Regex.Replace(value, "<[^>]*>", string.Empty) : value; }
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
	public enum ButtonPredefines { Glyph, Close, Up, Down }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType { None, MaxMin }
}

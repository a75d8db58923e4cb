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
	public enum ButtonPredefines { Glyph, Combo, Down }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType { None, MaxMin }
}

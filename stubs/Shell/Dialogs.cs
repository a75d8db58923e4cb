// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's resizable dialog.
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>What of a dialog's layout the shell keeps between showings.</summary>
	public enum LayoutInfo
	{
		None,
		Size,
		SizeAndLocation,
		AsGrid
	}

	/// <summary>A dialog the user can resize; its help keyword names its help topic.</summary>
	public class SizeableDialog : Form
	{
		public SizeableDialog()
		{
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = MaximizeBox = false;
		}

		/// <summary>Held only: the stand-in keeps no layouts, every dialog opens at its designed size.</summary>
		public LayoutInfo LayoutInfo { get; set; }

		protected virtual string HelpKeyword
		{
			get { return null; }
		}
	}
}

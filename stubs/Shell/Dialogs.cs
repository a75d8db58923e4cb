// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's resizable dialog.
using System;
using System.Drawing;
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
		private Size designedSize;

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

		protected override void OnLoad(EventArgs e)
		{
			designedSize = ClientSize;
			base.OnLoad(e);
		}

		/// <summary>Once loaded, the dialog keeps at least its designed client size: under Mono a layout panel's
		/// PreferredSize, which a dialog may fit itself to, can report less than its contents take.</summary>
		protected override void SetClientSizeCore(int x, int y)
		{
			base.SetClientSizeCore(Math.Max(x, designedSize.Width), Math.Max(y, designedSize.Height));
		}
	}
}

// Stand-in for the DevExpress WinForms suite: XtraEditors, continued. A split container (two panels
// and a splitter between them) over the WinForms one, and what a grid does with an invalid row.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public enum SplitFixedPanel { None, Panel1, Panel2 }

	/// <summary>A panel of a split container; MinSize is the least the splitter leaves it.</summary>
	public class SplitGroupPanel : Panel
	{
		internal System.Action<int> SetMinSize;
		private int minSize;

		public int MinSize
		{
			get { return minSize; }
			set
			{
				minSize = value;
				SetMinSize?.Invoke(value);
			}
		}
	}

	public class SplitContainerControl : Control, System.ComponentModel.ISupportInitialize
	{
		private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
		private SplitFixedPanel fixedPanel;
		private int splitterPosition;

		public SplitContainerControl()
		{
			Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill, SetMinSize = size => split.Panel1MinSize = size };
			Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill, SetMinSize = size => split.Panel2MinSize = size };
			split.Panel1.Controls.Add(Panel1);
			split.Panel2.Controls.Add(Panel2);
			Controls.Add(split);
		}

		public SplitGroupPanel Panel1 { get; private set; }
		public SplitGroupPanel Panel2 { get; private set; }

		/// <summary>True for the panels side by side, false for one over the other.</summary>
		public bool Horizontal
		{
			get { return split.Orientation == Orientation.Vertical; }
			set { split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
		}

		public SplitFixedPanel FixedPanel
		{
			get { return fixedPanel; }
			set
			{
				fixedPanel = value;
				split.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None;
				SplitterPosition = splitterPosition;
			}
		}

		/// <summary>The size of the fixed panel (of the first when none is fixed).</summary>
		public int SplitterPosition
		{
			get { return splitterPosition; }
			set
			{
				splitterPosition = value;
				int length = Horizontal ? split.Width : split.Height;
				int position = fixedPanel == SplitFixedPanel.Panel2 ? length - value - split.SplitterWidth : value;
				if (position > split.Panel1MinSize && position < length - split.Panel2MinSize)
					split.SplitterDistance = position;
			}
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			SplitterPosition = splitterPosition;
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	/// <summary>What a grid does with a row that fails validation.</summary>
	public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the progress dialog that a
// long operation shows; Cancel closes it with DialogResult.Cancel.
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	public class ProgressDialog : Form
	{
		private readonly Label title = new Label { Name = "title", Dock = DockStyle.Top, Height = 24 };
		private readonly ProgressBar bar = new ProgressBar { Name = "progress", Dock = DockStyle.Top, Maximum = 100 };

		public ProgressDialog()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ControlBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 96);
			Padding = new Padding(8);
			var cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			Controls.AddRange(new Control[] { cancel, bar, title });
			CancelButton = cancel;
		}

		public string Title
		{
			get { return title.Text; }
			set { title.Text = Text = value; }
		}

		public ProgressBarStyle Style
		{
			get { return bar.Style; }
			set { bar.Style = value; }
		}

		/// <summary>The progress, in percent.</summary>
		public int Progress
		{
			get { return bar.Value; }
			set { bar.Value = System.Math.Max(0, System.Math.Min(100, value)); }
		}
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the filter box that asks
// its owner to filter a list by its text and shows how many items match, the shell's tree list,
// and the shell's fonts.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Devart.Shell
{
	public static class VisualStyleConstants
	{
		public static readonly Font FontUI = SystemFonts.MessageBoxFont;
		public static readonly Font FontUIBold = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>The text to filter by; the handler sets how many items there are and how many it leaves.</summary>
	public class ApplyFilterEventArgs : EventArgs
	{
		public ApplyFilterEventArgs(string value)
		{
			Value = value;
		}

		public string Value { get; private set; }
		public int TotalCount { get; set; }
		public int FilteredCount { get; set; }
	}

	public class FilterControl : UserControl
	{
		private readonly TextBox text = new TextBox { Name = "filter", Dock = DockStyle.Fill };
		private readonly Label count = new Label { Name = "count", Dock = DockStyle.Right, AutoSize = true, TextAlign = ContentAlignment.MiddleRight };

		public FilterControl()
		{
			Height = text.Height;
			Controls.Add(text);
			Controls.Add(count);
			text.TextChanged += (s, e) => UpdateFilter();
		}

		public event EventHandler<ApplyFilterEventArgs> ApplyFilter;

		public bool ShowCount { get; set; }

		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
			set { base.DoubleBuffered = value; }
		}

		/// <summary>Filters again by the text that is there.</summary>
		public void UpdateFilter()
		{
			var args = new ApplyFilterEventArgs(text.Text);
			ApplyFilter?.Invoke(this, args);
			count.Text = ShowCount && text.Text.Length > 0 ? args.FilteredCount.ToString() : string.Empty;
		}

		public void ClearFilter()
		{
			text.Text = string.Empty;
		}

		public BorderStyles EditorBorderStyle
		{
			get { return text.BorderStyle == BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
			set { text.BorderStyle = value == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D; }
		}
	}

	/// <summary>The shell's tree list.</summary>
	public class CustomTreeList : DevExpress.XtraTreeList.TreeList
	{
	}
}

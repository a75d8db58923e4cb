// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the search box over a grid.
// Its text filters the rows of the grid's view: by the criteria its handler makes of the text, or
// else by every shown column but the excluded ones holding the text.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>Makes the criteria of the view's filter from the box's text.</summary>
	public delegate string FilterEventHandler();

	public class FilterGridControl : ScalableControl
	{
		private readonly TextBox textBox = new TextBox { Name = "filterText", Dock = DockStyle.Fill };
		private readonly Label countLabel = new Label { Name = "filterCount", Dock = DockStyle.Right, AutoSize = true, TextAlign = ContentAlignment.MiddleRight };

		public FilterGridControl()
		{
			Controls.Add(textBox);
			Controls.Add(countLabel);
			textBox.TextChanged += (s, e) => ApplyFilter();
		}

		public event FilterEventHandler CustomFilterString;

		public GridView View { get; set; }
		public string[] ExcludeColumnNames { get; set; }
		public bool ShowCount { get; set; }
		/// <summary>Held only: the box draws the system's way.</summary>
		public Size CellImageSize { get; set; }
		public bool DrawEntrances { get; set; }
		public bool NavigateToFirstItemAfterFiltering { get; set; }

		/// <summary>The text typed in the box.</summary>
		public string FilterString
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		private void ApplyFilter()
		{
			if (View == null)
				return;
			string text = textBox.Text.Replace("'", "''");
			string criteria = CustomFilterString != null ? CustomFilterString()
				: text.Length == 0 ? null
				: string.Join(" Or ", View.Columns.Where(c => c.Visible && !(ExcludeColumnNames ?? new string[0]).Contains(c.FieldName)).Select(c => "[" + c.FieldName + "] Like '%" + text + "%'"));
			View.ActiveFilterString = criteria;
			countLabel.Text = ShowCount && textBox.Text.Length > 0 ? View.RowCount.ToString() : string.Empty;
		}
	}
}

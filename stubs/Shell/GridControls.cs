// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's grid controls
// (a grid control and a grid view with a check column), its filter box, wait control, line label and
// the image text editor of grid cells.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>The shell's grid control.</summary>
	public class CustomGridControl : GridControl
	{
		/// <summary>Held only: the grid pages, edits and paints itself the plain way.</summary>
		public int CurrentPageOffset { get; set; }
		public bool EditImmediatelly { get; set; }
		public PopupMenu PopupMenu { get; set; }
		public bool UseDisabledStatePainter { get; set; }
	}

	public class CheckChangedEventArgs : EventArgs
	{
		public CheckChangedEventArgs(int rowHandle, bool check)
		{
			RowHandle = rowHandle;
			Check = check;
		}

		public int RowHandle { get; private set; }
		public bool Check { get; private set; }
	}

	public class HeaderCheckToggledEventArgs : EventArgs
	{
		public HeaderCheckToggledEventArgs(bool check)
		{
			Check = check;
		}

		public bool Check { get; private set; }
	}

	/// <summary>
	/// A grid view with a check column: a click on a row's check cell toggles it (CheckChanged). The
	/// column header has no check box of its own here, so its toggle events are never raised.
	/// </summary>
	public class CheckColumnGridView : GridView
	{
		private GridColumn checkColumn;

		public event EventHandler<CheckChangedEventArgs> CheckChanged;
		public event EventHandler<HeaderCheckToggledEventArgs> BeforeHeaderCheckToggle;
		public event EventHandler<HeaderCheckToggledEventArgs> HeaderCheckToggled;

		/// <summary>Held only: the view's look and behaviour are the stand-in grid's own.</summary>
		public bool SimulateMultiCheck { get; set; }
		public bool AllowEditorNullInput { get; set; }
		public bool AllowReorderingDuringCustomization { get; set; }
		public bool AlwaysShowHint { get; set; }
		public ushort BestFitMaxColumnsCount { get; set; }
		public string CustomizationHelpKeyword { get; set; }
		public bool DoubleClickSupressesClick { get; set; }
		public bool KeepSelection { get; set; }
		public bool UseGdiPlusPainter { get; set; }

		/// <summary>Makes the column (of bool values) the check column, its cells toggled by a click.</summary>
		public void AddCheckColumn(GridColumn column)
		{
			checkColumn = column;
			if (column.ColumnEdit == null)
				column.ColumnEdit = new RepositoryItemCheckEdit();
		}

		public void SetCellCheckState(GridColumn column, int rowHandle, CheckState state)
		{
			SetRowCellValue(rowHandle, column, state == CheckState.Checked);
		}

		/// <summary>Shows the check states of the rows as their values now are.</summary>
		public void UpdateAllCheckStates()
		{
			Rebuild();
		}

		protected override void OnCellValueChanged(int rowHandle, GridColumn column, object value)
		{
			if (column == checkColumn)
				CheckChanged?.Invoke(this, new CheckChangedEventArgs(rowHandle, Equals(value, true)));
		}
	}

	public class ApplyFilterEventArgs : EventArgs
	{
		public ApplyFilterEventArgs(string value)
		{
			Value = value;
		}

		/// <summary>The text to filter by.</summary>
		public string Value { get; private set; }
		/// <summary>Set by the handler: how many items there are, and how many the filter keeps.</summary>
		public int TotalCount { get; set; }
		public int FilteredCount { get; set; }
	}

	/// <summary>A search box: each change of its text asks the handler to filter, and it shows the counts it reports.</summary>
	public class FilterControl : UserControl
	{
		private readonly TextBox textBox = new TextBox { Name = "filterText", Dock = DockStyle.Fill };
		private readonly Label countLabel = new Label { Name = "filterCount", Dock = DockStyle.Right, AutoSize = true, TextAlign = ContentAlignment.MiddleRight };

		public FilterControl()
		{
			Controls.Add(textBox);
			Controls.Add(countLabel);
			textBox.TextChanged += (s, e) => UpdateFilter();
		}

		public event EventHandler<ApplyFilterEventArgs> ApplyFilter;

		public bool ShowCount { get; set; }
		/// <summary>Held only: the box has the system's border.</summary>
		public BorderStyles EditorBorderStyle { get; set; }

		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
			set { base.DoubleBuffered = value; }
		}

		public string FilterText
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		/// <summary>Filters again by the text that is there.</summary>
		public void UpdateFilter()
		{
			var e = new ApplyFilterEventArgs(textBox.Text);
			ApplyFilter?.Invoke(this, e);
			countLabel.Text = ShowCount && textBox.Text.Length > 0 ? e.FilteredCount + "/" + e.TotalCount : string.Empty;
		}

		public void ClearFilter()
		{
			textBox.Text = string.Empty;
		}
	}

	/// <summary>A box that says the shell is busy: its caption and description.</summary>
	public class WaitControl : Label
	{
		public WaitControl()
		{
			TextAlign = ContentAlignment.MiddleCenter;
			BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>A hidden box with the text in the middle of the control, shown while the control waits.</summary>
		public static WaitControl PlaceStandardWaitControl(Control parent, string text)
		{
			var wait = new WaitControl { Name = "waitControl", Text = text, Caption = text, Size = new Size(200, 40), Visible = false, Anchor = AnchorStyles.None };
			wait.Location = new Point((parent.ClientSize.Width - wait.Width) / 2, (parent.ClientSize.Height - wait.Height) / 2);
			parent.Controls.Add(wait);
			return wait;
		}

		/// <summary>Held only: nothing animates.</summary>
		public bool Active { get; set; }
		public string Caption { get; set; }
		public string Description { get; set; }
		public AutoSizeMode AutoSizeMode { get; set; }

		public bool DrawBorder
		{
			get { return BorderStyle != BorderStyle.None; }
			set { BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
		}
	}

	/// <summary>A label drawn as a line.</summary>
	public class LineControl : LabelControl
	{
		public LineControl()
		{
			AutoSize = false;
			Height = 2;
			BorderStyle = BorderStyle.Fixed3D;
		}

		public LineLocation LineLocation { get; set; }

		public bool LineVisible
		{
			get { return BorderStyle != BorderStyle.None; }
			set { BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None; }
		}
	}

	public delegate void IconSelectionEventHandler(object sender, IconSelectionEventArgs e);

	/// <summary>Asks for the image of a cell that the editor draws.</summary>
	public class IconSelectionEventArgs : EventArgs
	{
		public IconSelectionEventArgs(Control viewInfo)
		{
			ViewInfo = viewInfo;
		}

		/// <summary>What is drawn; its Tag is the cell (a GridCellInfo).</summary>
		public Control ViewInfo { get; private set; }
		public int ImageIndex { get; set; }
	}

	/// <summary>
	/// The editor of grid cells that show an image before their text. The stand-in grid draws cells
	/// as text, so it never asks for an image.
	/// </summary>
	public class RepositoryItemImageTextEdit : RepositoryItem
	{
		public ImageList ImageList { get; set; }

		public event IconSelectionEventHandler IconSelection;
	}
}

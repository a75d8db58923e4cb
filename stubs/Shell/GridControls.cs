// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's grid controls
// (a grid control and a grid view with check columns), its wait control, line label and the image
// text editor of grid cells.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
		/// <summary>A right click on the rows shows the popup menu.</summary>
		public CustomGridControl()
		{
			MultiSelect = true;
			MouseUp += (s, e) =>
			{
				if (e.Button == MouseButtons.Right && PopupMenu != null)
					PopupMenu.ShowPopup(this, e.Location);
			};
		}

		/// <summary>Held only: the grid pages, edits and paints itself the plain way.</summary>
		public int CurrentPageOffset { get; set; }
		public bool EditImmediatelly { get; set; }
		public PopupMenu PopupMenu { get; set; }
		public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }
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

		public HeaderCheckToggledEventArgs(GridColumn column, bool check)
			: this(check)
		{
			Column = column;
		}

		public bool Check { get; private set; }
		/// <summary>The column whose header check was toggled.</summary>
		public GridColumn Column { get; private set; }
	}

	/// <summary>
	/// A grid view with check columns: a click on a row's check cell toggles it (CheckChanged), and a check box in
	/// the column's header, checked when every row is checked and mixed when some are, checks (or, when all are
	/// checked, clears) every row (BeforeHeaderCheckToggle, then HeaderCheckToggled).
	/// </summary>
	public class CheckColumnGridView : CustomGridView
	{
		private readonly List<GridColumn> checkColumns = new List<GridColumn>();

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

		/// <summary>Makes the column a check column (of bool values unless it has its own check editor), with a header check.</summary>
		public void AddCheckColumn(GridColumn column)
		{
			if (!checkColumns.Contains(column))
				checkColumns.Add(column);
			if (column.ColumnEdit == null)
				column.ColumnEdit = new RepositoryItemCheckEdit();
			UpdateCheckStates(column);
		}

		public bool IsCheckColumn(GridColumn column)
		{
			return column != null && checkColumns.Contains(column);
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

		/// <summary>Shows the column's header check as the rows now are.</summary>
		public void UpdateCheckStates(GridColumn column)
		{
			if (GridControl != null && column.Index >= 0)
				GridControl.InvalidateCell(column.Index, -1);
		}

		/// <summary>The check state of the header: that of all the rows shown.</summary>
		public CheckState GetHeaderCheckState(GridColumn column)
		{
			var edit = (RepositoryItemCheckEdit)column.ColumnEdit;
			var states = Handles().Select(h => edit.GetCheckState(GetRowCellValue(h, column))).Distinct().ToList();
			return states.Count == 1 ? states[0] : states.Count == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
		}

		/// <summary>Checks every row of the column, or clears them all when all are checked, as a click on the header does.</summary>
		public void ToggleHeaderCheck(GridColumn column)
		{
			var edit = (RepositoryItemCheckEdit)column.ColumnEdit;
			CheckState target = GetHeaderCheckState(column) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
			var args = new HeaderCheckToggledEventArgs(column, target == CheckState.Checked);
			BeforeHeaderCheckToggle?.Invoke(this, args);
			foreach (int handle in Handles().ToList())
			{
				object value = GetRowCellValue(handle, column);
				if (edit.GetCheckState(value) == target)
					continue;
				var checkable = value as ICheckable;
				if (checkable != null)
					checkable.CheckState = target;
				else
					SetRowCellValue(handle, column, edit.GetValue(target));
			}
			GridControl.Invalidate();
			HeaderCheckToggled?.Invoke(this, args);
		}

		private IEnumerable<int> Handles()
		{
			return GridControl == null ? Enumerable.Empty<int>() : GridControl.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Tag).Where(h => h >= 0);
		}

		protected override void OnCellValueChanged(int rowHandle, GridColumn column, object value)
		{
			if (checkColumns.Contains(column))
				CheckChanged?.Invoke(this, new CheckChangedEventArgs(rowHandle, Equals(value, true)));
		}

		protected override void Attach(GridControl grid)
		{
			base.Attach(grid);
			grid.CellPainting += (s, e) =>
			{
				if (e.RowIndex != -1 || e.ColumnIndex < 0 || !checkColumns.Contains(grid.Columns[e.ColumnIndex]))
					return;
				e.PaintBackground(e.CellBounds, false);
				e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
				var column = (GridColumn)grid.Columns[e.ColumnIndex];
				var box = new Rectangle(e.CellBounds.Left + 3, e.CellBounds.Top + (e.CellBounds.Height - 13) / 2, 13, 13);
				CheckState state = GetHeaderCheckState(column);
				if (state == CheckState.Indeterminate)
					ControlPaint.DrawMixedCheckBox(e.Graphics, box, ButtonState.Checked);
				else
					ControlPaint.DrawCheckBox(e.Graphics, box, state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal);
				TextRenderer.DrawText(e.Graphics, column.OptionsColumn.ShowCaption ? column.Caption : string.Empty, e.CellStyle.Font,
					Rectangle.FromLTRB(box.Right + 3, e.CellBounds.Top, e.CellBounds.Right, e.CellBounds.Bottom), e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
				e.Handled = true;
			};
			grid.ColumnHeaderMouseClick += (s, e) =>
			{
				if (e.Button == MouseButtons.Left && checkColumns.Contains(grid.Columns[e.ColumnIndex]))
					ToggleHeaderCheck((GridColumn)grid.Columns[e.ColumnIndex]);
			};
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

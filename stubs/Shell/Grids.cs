// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's grids, a grid view whose check
// columns have a check box in their header that checks or clears the whole column, and the check editor of cells
// that hold checkable objects.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>A value with a check state, shown as a check box.</summary>
	public interface ICheckable
	{
		CheckState CheckState { get; set; }
	}

	/// <summary>The check editor of cells holding ICheckable objects: a click sets the object's check state.</summary>
	public class RepositoryItemICheckableEdit : RepositoryItemCheckEdit
	{
		public override CheckState GetCheckState(object value)
		{
			var checkable = value as ICheckable;
			return checkable == null ? base.GetCheckState(value) : checkable.CheckState;
		}

		protected internal override object NextValue(object value)
		{
			var checkable = value as ICheckable;
			if (checkable == null)
				return base.NextValue(value);
			checkable.CheckState = checkable.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
			return value;
		}
	}

	public class CustomGridControl : GridControl
	{
	}

	public class CustomGridView : GridView
	{
	}

	public class HeaderCheckToggledEventArgs : EventArgs
	{
		public HeaderCheckToggledEventArgs(GridColumn column)
		{
			Column = column;
		}

		public GridColumn Column { get; private set; }
	}

	/// <summary>
	/// A grid view whose check columns show a check box in their header: checked when every row is checked, mixed
	/// when some are; a click checks (or, when all are checked, clears) every row.
	/// </summary>
	public class CheckColumnGridView : CustomGridView
	{
		private readonly List<GridColumn> checkColumns = new List<GridColumn>();

		public event EventHandler<HeaderCheckToggledEventArgs> HeaderCheckToggled;

		public void AddCheckColumn(GridColumn column)
		{
			if (!checkColumns.Contains(column))
				checkColumns.Add(column);
			UpdateCheckStates(column);
		}

		/// <summary>Shows the column's header check as the rows now are.</summary>
		public void UpdateCheckStates(GridColumn column)
		{
			if (GridControl != null && column.Index >= 0)
				GridControl.InvalidateCell(column.Index, -1);
		}

		/// <summary>The check state of the header: that of all the rows.</summary>
		public CheckState GetHeaderCheckState(GridColumn column)
		{
			var states = Enumerable.Range(0, RowCount).Select(h => ((RepositoryItemCheckEdit)column.ColumnEdit).GetCheckState(Value(h, column))).Distinct().ToList();
			return states.Count == 1 ? states[0] : states.Count == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
		}

		/// <summary>Checks every row of the column, or clears them all when all are checked, as a click on the header does.</summary>
		public void ToggleHeaderCheck(GridColumn column)
		{
			var edit = (RepositoryItemCheckEdit)column.ColumnEdit;
			CheckState target = GetHeaderCheckState(column) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
			for (int handle = 0; handle < RowCount; handle++)
			{
				object value = Value(handle, column);
				if (edit.GetCheckState(value) == target)
					continue;
				var checkable = value as ICheckable;
				if (checkable != null)
					checkable.CheckState = target;
				else if (GetDataRow(handle) != null)
					GetDataRow(handle)[column.FieldName] = edit.GetValue(target);
			}
			GridControl.Invalidate();
			HeaderCheckToggled?.Invoke(this, new HeaderCheckToggledEventArgs(column));
		}

		private object Value(int handle, GridColumn column)
		{
			return GetRowCellValue(handle, column.FieldName);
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
}

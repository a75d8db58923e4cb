// Stand-in for the DevExpress WinForms suite: XtraGrid, continued. The display text of the cells
// (their repository items and the view's CustomColumnDisplayText), check cells that a click toggles
// when the view is editable, the find filter, cell values read and written through the rows, and the
// tooltips of the grid's tooltip controller.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
	/// <summary>The rows of a view's data source.</summary>
	public class DataController
	{
		private readonly Func<int> count;

		internal DataController(Func<int> count) { this.count = count; }

		/// <summary>The number of rows in the data source, whatever the view shows.</summary>
		public int ListSourceRowCount { get { return count(); } }
	}
}

namespace DevExpress.XtraGrid
{
	public partial class GridControl
	{
		/// <summary>The editors the columns use.</summary>
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

		/// <summary>Asked for the tooltip of the cell under the mouse.</summary>
		public ToolTipController ToolTipController { get; set; }

		protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
		{
			base.OnCellToolTipTextNeeded(e);
			ToolTipControlInfo info = ToolTipController?.GetInfo(this, PointToClient(Cursor.Position));
			if (info != null) e.ToolTipText = info.Text;
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumnFilter
	{
		/// <summary>Held only: the grid has no column filters.</summary>
		public bool AllowFilter { get; set; } = true;
		public bool AllowAutoFilter { get; set; } = true;
	}

	public partial class GridColumn
	{
		private int maxWidth;

		/// <summary>The editor of the column's cells: check cells toggle, image combo cells show their item.</summary>
		public RepositoryItem ColumnEdit { get; set; }
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
		public string ToolTip { get { return ToolTipText; } set { ToolTipText = value; } }

		/// <summary>0 for no limit.</summary>
		public int MaxWidth
		{
			get { return maxWidth; }
			set
			{
				maxWidth = value;
				if (value > 0 && base.Width > value) base.Width = value;
			}
		}

		/// <summary>The column's place among the shown columns; -1 hides it.</summary>
		public int VisibleIndex
		{
			get { return Visible ? DisplayIndex : -1; }
			set { Visible = value >= 0; }
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowFilterPanelMode { Default, ShowAlways, Never }

	public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class CustomColumnDisplayTextEventArgs : EventArgs
	{
		public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
		{
			Column = column;
			ListSourceRowIndex = listSourceRowIndex;
			Value = value;
			DisplayText = displayText;
		}

		public GridColumn Column { get; private set; }
		public int ListSourceRowIndex { get; private set; }
		public object Value { get; private set; }
		public string DisplayText { get; set; }
	}

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
		{
			RowHandle = rowHandle;
			Column = column;
			Value = value;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	/// <summary>What is at a point of a view.</summary>
	public class BaseHitInfo
	{
		public bool IsValid { get { return View != null; } }
		public GridView View { get; internal set; }
	}

	public partial class BaseView
	{
		public DataController DataControllerCore { get { return new DataController(() => ListCount); } }

		internal virtual int ListCount { get { return 0; } }

		public BaseHitInfo CalcHitInfo(Point point) { return CalcHitInfoCore(point); }

		protected virtual BaseHitInfo CalcHitInfoCore(Point point) { return null; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsFilter
	{
		/// <summary>Held only: the grid has no filter editor.</summary>
		public bool AllowFilterEditor { get; set; } = true;
	}

	public class GridOptionsFind
	{
		/// <summary>Held only: the find filter looks in every shown column.</summary>
		public string FindFilterColumns { get; set; }
		/// <summary>Held only: FindFilterText filters the rows without a find panel.</summary>
		public bool AllowFindPanel { get; set; } = true;
	}

	public partial class GridView
	{
		private string findFilterText;
		private int updateCount;

		public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
		/// <summary>Raised before a cell is edited (a check cell toggled); cancelling keeps the value.</summary>
		public event CancelEventHandler ShowingEditor;
		public event CellValueChangedEventHandler CellValueChanged;

		public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
		public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
		/// <summary>Held only: rows and headers take the grid's own heights and border.</summary>
		public int RowHeight { get; set; }
		public int ColumnPanelRowHeight { get; set; }
		public BorderStyles BorderStyle { get; set; }

		internal override int ListCount { get { return List.Count; } }

		/// <summary>Shows only the rows with a shown cell whose text holds this text (in any case).</summary>
		public string FindFilterText
		{
			get { return findFilterText; }
			set
			{
				findFilterText = value;
				Rebuild();
			}
		}

		/// <summary>The number of data rows shown.</summary>
		public int RowCount
		{
			get { return DataHandles().Count(); }
		}

		public IEnumerable<GridColumn> VisibleColumns
		{
			get { return Columns.Where(c => c.Visible).OrderBy(c => c.DataGridView == null ? 0 : c.DisplayIndex); }
		}

		public GridColumn FocusedColumn
		{
			get { return GridControl?.CurrentCell?.OwningColumn as GridColumn; }
		}

		public GridViewInfo ViewInfo
		{
			get
			{
				int total = VisibleColumns.Sum(c => c.Width);
				return new GridViewInfo(this, total, GridControl == null ? 0 : GridControl.ClientSize.Width - (GridControl.RowHeadersVisible ? GridControl.RowHeadersWidth : 0));
			}
		}

		public void ClearSelection() { GridControl?.ClearSelection(); }

		/// <summary>The data row of a handle, when the data source is a table.</summary>
		public DataRow GetDataRow(int rowHandle) { return (GetRow(rowHandle) as DataRowView)?.Row; }

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			object row = GetRow(rowHandle);
			if (row is DataRowView view && column != null) return view.Row[column.FieldName];
			return row == null || column?.Property == null ? null : column.Property.GetValue(row);
		}

		public object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns[fieldName]); }

		/// <summary>Writes the value to the row's item and shows the row again, then raises the column editor's EditValueChanged and CellValueChanged.</summary>
		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			if (Post(rowHandle, column, value))
			{
				editedRowHandle = rowHandle;
				RefreshRow(rowHandle);
				// The sender of a check editor's change is a check box with the new state, as an editor in place is.
				column.ColumnEdit?.OnEditValueChanged(column.ColumnEdit is RepositoryItemCheckEdit ? new DevExpress.XtraEditors.CheckEdit { Checked = Equals(value, true) } : (object)this);
			}
			RaiseCellValueChanged(rowHandle, column, value);
		}

		/// <summary>Writes the value to the row's item (a table row's column); false when the row has no such value.</summary>
		private bool Post(int rowHandle, GridColumn column, object value)
		{
			object row = GetRow(rowHandle);
			if (row is DataRowView view && column != null)
			{
				view.Row[column.FieldName] = value ?? DBNull.Value;
				return true;
			}
			if (row == null || column?.Property == null) return false;
			column.Property.SetValue(row, value);
			(row as IEditableObject)?.EndEdit();
			return true;
		}

		private void RaiseCellValueChanged(int rowHandle, GridColumn column, object value)
		{
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
			OnCellValueChanged(rowHandle, column, value);
		}

		protected virtual void OnCellValueChanged(int rowHandle, GridColumn column, object value) { }

		/// <summary>Values are written as a cell is edited, so there is nothing left to post.</summary>
		public void PostEditor() { }

		public void BeginUpdate() { updateCount++; }

		public void EndUpdate()
		{
			if (updateCount > 0 && --updateCount == 0) Rebuild();
		}

		/// <summary>Reads the cells of the row of a list index again.</summary>
		internal void RefreshRow(int listIndex)
		{
			if (!rows.TryGetValue(listIndex, out var row) || updateCount > 0) return;
			object item = GetRow(listIndex);
			foreach (GridColumn column in Columns)
				if (column.Property != null) row.Cells[column.Index].Value = column.Property.GetValue(item);
			GridControl.InvalidateRow(row.Index);
		}

		protected override BaseHitInfo CalcHitInfoCore(Point point) { return CalcHitInfo(point); }

		/// <summary>The text of a value: an image combo item's description (its value when it has none: the stand-in's images are blank), then what CustomColumnDisplayText makes of it.</summary>
		internal string DisplayText(int rowHandle, GridColumn column, object value)
		{
			string text = Convert.ToString(value) ?? string.Empty;
			var item = (column.ColumnEdit as RepositoryItemImageComboBox)?.Items.FirstOrDefault(i => SameValue(i.Value, value));
			if (item != null) text = string.IsNullOrEmpty(item.Description) ? Convert.ToString(item.Value) : item.Description;
			if (column.ColumnEdit is RepositoryItemCheckEdit) text = Equals(value, true) ? "[x]" : "[ ]";
			if (CustomColumnDisplayText == null) return text;
			var e = new CustomColumnDisplayTextEventArgs(column, rowHandle, value, text);
			CustomColumnDisplayText(this, e);
			return e.DisplayText;
		}

		/// <summary>An enum item matches the number a table column of the enum's type holds.</summary>
		private static bool SameValue(object itemValue, object value)
		{
			return Equals(itemValue, value) || itemValue is Enum && value != null && !(value is Enum) && !(value is DBNull) && Convert.ToInt64(itemValue) == Convert.ToInt64(value);
		}

		private bool MatchesFindFilter(int rowHandle)
		{
			return string.IsNullOrEmpty(findFilterText)
				|| VisibleColumns.Any(c => GetRowCellDisplayText(rowHandle, c).IndexOf(findFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
		}

		private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
			int handle = (int)GridControl.Rows[e.RowIndex].Tag;
			if (handle < 0 || !(GridControl.Columns[e.ColumnIndex] is GridColumn column)) return;
			e.Value = DisplayText(handle, column, e.Value);
			e.FormattingApplied = true;
		}

		/// <summary>A click on a check cell of an editable view toggles it, unless ShowingEditor cancels.</summary>
		private void OnCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0) ToggleCheck(e.RowIndex, e.ColumnIndex);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public partial class GridHitInfo
	{
		public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
		public GridColumn Column { get; internal set; }
	}

	/// <summary>A cell of a grid row, as an editor drawing it sees it: where its value is and how its editor draws it.</summary>
	public class GridCellInfo
	{
		public GridColumn Column { get; internal set; }
		public int RowHandle { get; internal set; }
		public Rectangle CellValueRect { get; internal set; }
		public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo ViewInfo { get; internal set; }
	}

	/// <summary>The layout of a view: the widths of its shown columns and of the room for them, and its rows' cells.</summary>
	public partial class GridViewInfo
	{
		internal GridViewInfo(GridView view, int columnTotalWidth, int columnPanelWidth)
		{
			View = view;
			ViewRects = new GridViewRects { ColumnTotalWidth = columnTotalWidth, ColumnPanelWidth = columnPanelWidth };
			RowsInfo = new GridRowInfoCollection(view);
		}

		public GridViewRects ViewRects { get; private set; }
		public GridRowInfoCollection RowsInfo { get; private set; }
	}

	public class GridViewRects
	{
		public int ColumnTotalWidth { get; internal set; }
		public int ColumnPanelWidth { get; internal set; }
	}
}

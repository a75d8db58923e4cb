// Stand-in for the DevExpress WinForms suite: XtraGrid's focus movement, cell values of the focused
// row, data updates, custom column sorting of groups, the view's measurements and its
// focus event; group rows that expand and collapse, rows added at the new item row, rows checked by
// the view's ValidateRow before the focus leaves them, and column errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

	/// <summary>Two rows (or two groups, by their values only) to order; Handled makes Result the order.</summary>
	public class CustomColumnSortEventArgs : EventArgs
	{
		public GridColumn Column { get; set; }
		public object Value1 { get; set; }
		public object Value2 { get; set; }
		public object RowObject1 { get; set; }
		public object RowObject2 { get; set; }
		public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
		public int Result { get; set; }
		public bool Handled { get; set; }
	}

	public partial class BaseView
	{
		/// <summary>The measurements of the view (a grid view's GridViewInfo).</summary>
		public object GetViewInfo() { return ViewInfoObject; }

		internal virtual object ViewInfoObject { get { return null; } }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		public event EventHandler ColumnFilterChanged;
		public event CustomColumnSortEventHandler CustomColumnSort;
		public event EventHandler GotFocus;

		/// <summary>Held only: the grid draws as the DataGridView does.</summary>
		public int GroupRowHeight { get; set; }
		public Base.ScrollVisibility VertScrollVisibility { get; set; }

		public object DataSource { get { return GridControl == null ? null : GridControl.DataSource; } }

		public int DataRowCount { get { return List.Count; } }

		public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

		internal override object ViewInfoObject { get { return ViewInfo; } }

		public bool IsFirstRow { get { return FocusedRowHandle == DataHandles().FirstOrDefault(); } }

		public bool IsLastVisibleRow { get { return FocusedRowHandle == DataHandles().LastOrDefault(); } }

		/// <summary>The index in the list of the row; -1 for no data row.</summary>
		public int GetDataSourceRowIndex(int rowHandle)
		{
			return rowHandle >= 0 && rowHandle < List.Count ? rowHandle : -1;
		}

		public void MoveFirst() { FocusRow(DataHandles().FirstOrDefault()); }

		public void MoveLastVisible() { FocusRow(DataHandles().LastOrDefault()); }

		public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(FocusedRowHandle, column); }

		public void SetFocusedRowCellValue(GridColumn column, object value)
		{
			SetRowCellValue(FocusedRowHandle, column, value);
		}

		public void RefreshData() { Rebuild(); }

		public void BeginDataUpdate() { BeginUpdate(); }

		public void EndDataUpdate() { EndUpdate(); }

		public void LayoutChanged()
		{
			if (GridControl != null)
				GridControl.Invalidate();
		}

		private IEnumerable<int> DataHandles()
		{
			return GridControl == null ? Enumerable.Empty<int>() : GridControl.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Tag).Where(h => h >= 0);
		}
	}
}

namespace DevExpress.Data
{
	public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode { Default, Value, DisplayText, Custom }

	public class GridSummaryItem
	{
		public GridSummaryItem(DevExpress.Data.SummaryItemType type, string fieldName, string format)
		{
			SummaryType = type;
			FieldName = fieldName;
			DisplayFormat = format;
		}

		public DevExpress.Data.SummaryItemType SummaryType { get; private set; }
		public string FieldName { get; private set; }
		public string DisplayFormat { get; private set; }
	}

	/// <summary>A summary of each group, shown after the group's text; the stand-in shows the count, which its groups show anyway.</summary>
	public class GridGroupSummaryItem : GridSummaryItem
	{
		public GridGroupSummaryItem(DevExpress.Data.SummaryItemType type, string fieldName, GridColumn showInColumn, string format)
			: base(type, fieldName, format)
		{
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void RowEventHandler(object sender, RowEventArgs e);
	public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);
	public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

	public class RowEventArgs : EventArgs
	{
		public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }

		public int RowHandle { get; private set; }
	}

	public class ValidateRowEventArgs : RowEventArgs
	{
		public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle) { Row = row; }

		public object Row { get; private set; }
		public bool Valid { get; set; } = true;
		public string ErrorText { get; set; }
	}

	public class InvalidRowExceptionEventArgs : EventArgs
	{
		public InvalidRowExceptionEventArgs(string errorText) { ErrorText = errorText; }

		public string ErrorText { get; set; }
		public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
	}

}

namespace DevExpress.XtraGrid
{
	public partial class GridControl
	{
		/// <summary>Rows are built once EndUpdate comes.</summary>
		public void BeginUpdate() { (MainView as Views.Grid.GridView)?.BeginUpdate(); }

		public void EndUpdate() { (MainView as Views.Grid.GridView)?.EndUpdate(); }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public partial class GridColumn
	{
		/// <summary>0 when the rows are grouped by the column, -1 when not.</summary>
		public int GroupIndex
		{
			get { return Grouped ? 0 : -1; }
			set { if (value >= 0) Group(); else UnGroup(); }
		}

		/// <summary>How the values order: by value, or as the view's CustomColumnSort says.</summary>
		public new ColumnSortMode SortMode { get; set; }

		/// <summary>The order the rows take by the column's values, as the view's sort list holds it.</summary>
		public DevExpress.Data.ColumnSortOrder SortOrder
		{
			get { return View?.SortInfo.FirstOrDefault(s => s.Column == this)?.SortOrder ?? DevExpress.Data.ColumnSortOrder.None; }
			set
			{
				if (View == null) return;
				View.SortInfo.RemoveAll(s => s.Column == this);
				if (value != DevExpress.Data.ColumnSortOrder.None) View.SortInfo.Add(new GridColumnSortInfo(this, value));
				View.Rebuild();
			}
		}

		/// <summary>The width the view measures for the column (its CalcColumnBestWidth), no more than MaxWidth.</summary>
		public void BestFit()
		{
			int width = View != null ? View.CalcColumnBestWidth(this) : GetBestWidth();
			Width = MaxWidth > 0 ? Math.Min(MaxWidth, width) : width;
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum NewItemRowPosition { None, Top, Bottom }

	public enum RowVisibleState { Hidden, Visible, Partially }

	public class GridScroller
	{
		private readonly GridView view;

		internal GridScroller(GridView view) { this.view = view; }

		/// <summary>Scrolls so that the row at the position (counted from the top, past the last for the end) is in sight.</summary>
		public void OnVScroll(int position)
		{
			DataGridView grid = view.GridControl;
			if (grid != null && grid.Rows.Count > 0)
				grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(position, grid.Rows.Count - 1));
		}
	}

	public partial class GridView
	{
		private readonly HashSet<string> collapsedGroups = new HashSet<string>();
		private readonly Dictionary<GridColumn, string> columnErrors = new Dictionary<GridColumn, string>();
		private int editedRowHandle = GridControl.InvalidRowHandle;
		private int validatingRowHandle = GridControl.InvalidRowHandle;

		public event Base.RowEventHandler GroupRowExpanded;
		public event Base.RowEventHandler GroupRowCollapsed;
		/// <summary>Raised for a changed row as the focus leaves it; an invalid row raises InvalidRowException.</summary>
		public event Base.ValidateRowEventHandler ValidateRow;
		public event Base.InvalidRowExceptionEventHandler InvalidRowException;

		public List<GridSummaryItem> GroupSummary { get; } = new List<GridSummaryItem>();
		/// <summary>Held only: the grid has no group panel.</summary>
		public string GroupPanelText { get; set; }

		/// <summary>True while a cell's editor is open.</summary>
		public bool IsEditing { get { return GridControl != null && GridControl.IsCurrentCellInEditMode; } }

		public bool HasColumnErrors { get { return columnErrors.Count > 0; } }

		/// <summary>Scrolls the rows.</summary>
		public GridScroller Scroller { get { return new GridScroller(this); } }

		/// <summary>The text of the focused cell; null when no cell is focused.</summary>
		public string GetFocusedDisplayText()
		{
			var column = FocusedColumn;
			return column == null || !IsDataRow(FocusedRowHandle) ? null : GetRowCellDisplayText(FocusedRowHandle, column);
		}

		public void CloseEditor() { GridControl?.EndEdit(); }

		public void BeginSort() { BeginUpdate(); }

		public void EndSort() { EndUpdate(); }

		public bool IsDataRow(int rowHandle) { return rowHandle >= 0 && rowHandle < List.Count; }

		public bool IsGroupRow(int rowHandle) { return rowHandle < 0 && rowHandle != GridControl.NewItemRowHandle && groupTexts.ContainsKey(rowHandle); }

		public RowVisibleState IsRowVisible(int rowHandle)
		{
			DataGridViewRow row;
			return rows.TryGetValue(rowHandle, out row) && row.Displayed ? RowVisibleState.Visible : RowVisibleState.Hidden;
		}

		public void ExpandAllGroups() { SetGroupsExpanded(true); }

		public void CollapseAllGroups() { SetGroupsExpanded(false); }

		/// <summary>Adds an item to the data source at the new item row and focuses its row.</summary>
		public void AddNewRow()
		{
			var list = List as IBindingList;
			if (list == null || !list.AllowNew || OptionsView.NewItemRowPosition == NewItemRowPosition.None) return;
			object item = list.AddNew();
			(item as IEditableObject)?.EndEdit();
			editedRowHandle = List.IndexOf(item);
			FocusedRowHandle = editedRowHandle;
		}

		public void DeleteRow(int rowHandle)
		{
			if (IsDataRow(rowHandle)) List.RemoveAt(rowHandle);
		}

		public void SetColumnError(GridColumn column, string errorText)
		{
			if (column == null) return;
			columnErrors[column] = errorText;
			if (ErrorRow != null) ErrorRow.Cells[column.Index].ErrorText = errorText;
		}

		public void ClearColumnErrors()
		{
			columnErrors.Clear();
			if (ErrorRow != null)
				foreach (DataGridViewCell cell in ErrorRow.Cells) cell.ErrorText = string.Empty;
		}

		/// <summary>The row whose cells column errors mark: the row being validated, else the current one.</summary>
		private DataGridViewRow ErrorRow
		{
			get { return validatingRowHandle != GridControl.InvalidRowHandle ? RowOf(validatingRowHandle) : GridControl?.CurrentRow; }
		}

		private void SetGroupsExpanded(bool expanded)
		{
			List<int> groups = groupTexts.Keys.ToList();
			var group = Columns.FirstOrDefault(c => c.Grouped);
			if (group == null) return;
			foreach (int handle in groups)
			{
				string key = GetRowCellDisplayText(handle, group);
				if (expanded ? !collapsedGroups.Remove(key) : !collapsedGroups.Add(key)) continue;
				(expanded ? GroupRowExpanded : GroupRowCollapsed)?.Invoke(this, new Base.RowEventArgs(handle));
			}
			Rebuild();
		}

		/// <summary>The order of the groups: CustomColumnSort's for a column sorted the custom way, else the texts'.</summary>
		private IComparer<string> GroupComparer(GridColumn group)
		{
			if (group.SortMode != ColumnSortMode.Custom || CustomColumnSort == null)
				return StringComparer.CurrentCulture;
			return Comparer<string>.Create((a, b) =>
			{
				var e = new Base.CustomColumnSortEventArgs { Column = group, Value1 = a, Value2 = b, SortOrder = group.SortOrder };
				CustomColumnSort(this, e);
				return e.Handled ? e.Result : string.Compare(a, b, StringComparison.CurrentCulture);
			});
		}

		/// <summary>
		/// A double click on a cell whose column has a combo box editor opens one over the cell, with
		/// the items the editor's Enter handlers leave; the item chosen becomes the cell's value. A
		/// click on the new item row adds a row.
		/// </summary>
		private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || !OptionsBehavior.Editable) return;
			int handle = (int)GridControl.Rows[e.RowIndex].Tag;
			if (handle == GridControl.NewItemRowHandle)
			{
				AddNewRow();
				return;
			}
			var column = e.ColumnIndex < 0 ? null : GridControl.Columns[e.ColumnIndex] as GridColumn;
			var item = column?.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox;
			if (!IsDataRow(handle) || item == null || !column.OptionsColumn.AllowEdit) return;
			var editor = new DevExpress.XtraEditors.ComboBoxEdit { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = GridControl.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false) };
			editor.Properties.Items.AddRange(item.Items);
			object value = GetRowCellValue(handle, column);
			if (editor.Properties.Items.Contains(value)) editor.SelectedItem = value;
			item.OnEnter(editor);
			editor.SelectionChangeCommitted += (s, a) => SetRowCellValue(handle, column, editor.SelectedItem);
			editor.Leave += (s, a) => editor.BeginInvoke((Action)editor.Dispose);
			GridControl.Controls.Add(editor);
			editor.Focus();
		}

		/// <summary>Validates the changed row the focus leaves; a valid row's column errors go.</summary>
		private void ValidateEditedRow(int leaving)
		{
			if (leaving != editedRowHandle || !IsDataRow(leaving)) return;
			editedRowHandle = GridControl.InvalidRowHandle;
			validatingRowHandle = leaving;
			try
			{
				var e = new Base.ValidateRowEventArgs(leaving, GetRow(leaving));
				ValidateRow?.Invoke(this, e);
				if (e.Valid)
					ClearColumnErrors();
				else
					InvalidRowException?.Invoke(this, new Base.InvalidRowExceptionEventArgs(e.ErrorText));
			}
			finally
			{
				validatingRowHandle = GridControl.InvalidRowHandle;
			}
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public partial class GridHitInfo
	{
		/// <summary>The point the hit was computed for.</summary>
		public Point HitPoint { get; internal set; }
	}

	/// <summary>The place of a row in the grid.</summary>
	public class GridRowInfo
	{
		public GridRowInfo(Rectangle bounds) { Bounds = bounds; }

		public Rectangle Bounds { get; private set; }
	}

	public partial class GridViewInfo
	{
		internal GridView View { get; private set; }

		/// <summary>The height of the headers and every data row that the filters let through (the rows shown once
		/// an open update ends), within the bounds' height.</summary>
		public int CalcRealViewHeight(Rectangle bounds)
		{
			GridControl grid = View.GridControl;
			if (grid == null)
				return 0;
			int height = (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0) + Enumerable.Range(0, View.DataRowCount).Count(View.IsShown) * grid.RowTemplate.Height + 2;
			return Math.Min(height, bounds.Height);
		}

		/// <summary>The place of the row in the grid; null when the row is not shown.</summary>
		public GridRowInfo GetGridRowInfo(int rowHandle)
		{
			DataGridViewRow row = View.RowOf(rowHandle);
			if (row == null)
				return null;
			Rectangle bounds = View.GridControl.GetRowDisplayRectangle(row.Index, false);
			return bounds.IsEmpty ? null : new GridRowInfo(bounds);
		}
	}
}

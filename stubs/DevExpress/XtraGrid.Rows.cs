// Stand-in for the DevExpress WinForms suite: XtraGrid's focus movement, cell values of the focused
// row, data updates, custom column sorting, the view's measurements and its focus event.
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

namespace DevExpress.XtraGrid
{
	public partial class GridControl
	{
		/// <summary>The view whose grid this is.</summary>
		internal GridView GridView { get { return MainView as GridView; } }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public enum ColumnSortMode { Default, Value, DisplayText, Custom }

	public partial class GridColumn
	{
		public ColumnSortMode SortMode { get; set; }

		public void BestFit()
		{
			Width = MaxWidth > 0 ? Math.Min(MaxWidth, GetBestWidth()) : GetBestWidth();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

	public class CustomColumnSortEventArgs : EventArgs
	{
		public GridColumn Column { get; set; }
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
		private bool attachedRows;

		public event EventHandler ColumnFilterChanged;
		public event CustomColumnSortEventHandler CustomColumnSort;
		public event EventHandler GotFocus;

		/// <summary>Held only: the grid draws as the DataGridView does.</summary>
		public int GroupRowHeight { get; set; }
		public Base.ScrollVisibility VertScrollVisibility { get; set; }
		/// <summary>Held only: nothing filters the rows of this grid.</summary>
		public string ActiveFilterString { get; set; }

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

		public object GetFocusedRowCellValue(GridColumn column)
		{
			object row = GetRow(FocusedRowHandle);
			return row == null || column.Property == null ? null : column.Property.GetValue(row);
		}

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

		/// <summary>Passes the grid's focus event on as the view's.</summary>
		internal void AttachEvents(GridControl grid)
		{
			if (attachedRows)
				return;
			attachedRows = true;
			grid.GotFocus += (s, e) => GotFocus?.Invoke(this, e);
		}

		/// <summary>Raises CustomColumnSort for the two rows; 0 when nobody sorts them.</summary>
		internal int CompareRows(GridColumn column, object first, object second, DevExpress.Data.ColumnSortOrder order)
		{
			var e = new CustomColumnSortEventArgs { Column = column, RowObject1 = first, RowObject2 = second, SortOrder = order };
			CustomColumnSort?.Invoke(this, e);
			return e.Handled ? e.Result : 0;
		}

		internal void RaiseColumnFilterChanged() { ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	/// <summary>The place of a row in the grid.</summary>
	public class GridRowInfo
	{
		public GridRowInfo(Rectangle bounds) { Bounds = bounds; }

		public Rectangle Bounds { get; private set; }
	}

	public partial class GridViewInfo
	{
		internal GridView View { get; private set; }

		/// <summary>The height of the headers and every row, within the bounds' height.</summary>
		public int CalcRealViewHeight(Rectangle bounds)
		{
			GridControl grid = View.GridControl;
			if (grid == null)
				return 0;
			int height = (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0) + grid.Rows.Cast<DataGridViewRow>().Sum(r => r.Height) + 2;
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

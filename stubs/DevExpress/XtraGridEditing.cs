// Stand-in for the DevExpress WinForms suite: editing in XtraGrid. A column with a check editor shows check boxes
// that a click (or Space) toggles, raising the editor's events and posting the value to the row; a column with a
// text or combo box editor is edited as text. Also the row styles, the view information and the skins that
// custom-draw handlers read.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
	}
}

namespace DevExpress.Skins
{
	public enum CommonColors { DisabledControl, DisabledText }

	public class SkinColors
	{
		public Color GetColor(CommonColors color)
		{
			return color == CommonColors.DisabledControl ? SystemColors.Control : SystemColors.GrayText;
		}
	}

	/// <summary>The colours of a look and feel: the system colours.</summary>
	public class Skin
	{
		public SkinColors Colors { get; } = new SkinColors();
	}

	public static class CommonSkins
	{
		public static Skin GetSkin(LookAndFeel.UserLookAndFeel lookAndFeel) { return new Skin(); }
	}
}

namespace DevExpress.Data
{
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	public class SelectionChangedEventArgs : EventArgs
	{
	}
}

namespace DevExpress.Utils.Drawing
{
	public enum ObjectState { Normal, Hot, Pressed, Disabled }
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseEditViewInfo
	{
		public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject { BackColor = SystemColors.Control, ForeColor = SystemColors.GrayText };
	}

	public class CheckObjectInfoArgs
	{
		public ObjectState State { get; set; }
	}

	/// <summary>How a check cell is drawn: its state and whether it can be used.</summary>
	public class CheckEditViewInfo : BaseEditViewInfo
	{
		public CheckEditViewInfo(CheckState checkState) { CheckState = checkState; }

		public CheckState CheckState { get; private set; }
		public CheckObjectInfoArgs CheckInfo { get; } = new CheckObjectInfoArgs();

		/// <summary>Draws the check box in the middle of the bounds.</summary>
		public void Draw(GraphicsCache cache, Rectangle bounds)
		{
			var box = new Rectangle(bounds.Left + (bounds.Width - 13) / 2, bounds.Top + (bounds.Height - 13) / 2, 13, 13);
			ButtonState state = CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
			if (CheckInfo.State == ObjectState.Disabled) state |= ButtonState.Inactive;
			if (CheckState == CheckState.Indeterminate)
				ControlPaint.DrawMixedCheckBox(cache.Graphics, box, ButtonState.Checked | (state & ButtonState.Inactive));
			else
				ControlPaint.DrawCheckBox(cache.Graphics, box, state);
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool AllowFocus { get; set; } = true;
		public bool AllowMove { get; set; } = true;
		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
		public bool AllowSize { get; set; } = true;
		public bool FixedWidth { get; set; }
		public bool ShowCaption { get; set; } = true;
	}

	public class OptionsColumnFilter
	{
		public bool AllowFilter { get; set; } = true;
	}

	public partial class GridColumn
	{
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
		/// <summary>The editor of the column's cells.</summary>
		public RepositoryItem ColumnEdit { get; set; }
		public RepositoryItem RealColumnEdit { get { return ColumnEdit; } }
		public string ToolTip { get { return ToolTipText; } set { ToolTipText = value ?? string.Empty; } }

		internal bool IsCheckColumn { get { return ColumnEdit is RepositoryItemCheckEdit; } }

		internal bool IsTextColumn { get { return ColumnEdit is RepositoryItemTextEdit && View != null && View.OptionsBehavior.Editable && OptionsColumn.AllowEdit; } }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

	public class RowStyleEventArgs : EventArgs
	{
		public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
		{
			RowHandle = rowHandle;
			Appearance = appearance;
		}

		public int RowHandle { get; private set; }
		public AppearanceObject Appearance { get; private set; }
	}

	public partial class GridView
	{
		private GridColumn focusedColumn;

		public event CancelEventHandler ShowingEditor;
		public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
		public event RowStyleEventHandler RowStyle;

		/// <summary>The value of the cell being edited, while its editor's events run.</summary>
		public object EditingValue { get; private set; }
		public BorderStyles BorderStyle { get; set; }

		public Base.ScrollVisibility HorzScrollVisibility
		{
			get { return GridControl == null || (GridControl.ScrollBars & ScrollBars.Horizontal) != 0 ? Base.ScrollVisibility.Auto : Base.ScrollVisibility.Never; }
			set { if (GridControl != null) GridControl.ScrollBars = value == Base.ScrollVisibility.Never ? ScrollBars.Vertical : ScrollBars.Both; }
		}

		/// <summary>The column of the cell being edited, else of the current cell.</summary>
		public GridColumn FocusedColumn
		{
			get { return focusedColumn ?? GridControl?.CurrentCell?.OwningColumn as GridColumn; }
		}

		public int RowCount { get { return List.Count; } }

		public void BeginUpdate() { GridControl?.SuspendLayout(); }

		public void EndUpdate()
		{
			if (GridControl == null) return;
			GridControl.ResumeLayout();
			GridControl.Invalidate();
		}

		/// <summary>The DataRow of a row handle when the grid shows a DataTable or DataView, else null.</summary>
		public DataRow GetDataRow(int rowHandle)
		{
			return (GetRow(rowHandle) as DataRowView)?.Row;
		}

		public object GetRowCellValue(int rowHandle, string fieldName)
		{
			object row = GetRow(rowHandle);
			GridColumn column = Columns[fieldName];
			if (row is DataRowView view) return view.Row[fieldName];
			return row == null || column?.Property == null ? null : column.Property.GetValue(row);
		}

		/// <summary>The handles of the selected data rows, in order.</summary>
		public int[] GetSelectedRows()
		{
			if (GridControl == null) return new int[0];
			return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => (int)r.Tag).Where(h => h >= 0).OrderBy(h => h).ToArray();
		}

		public GridViewInfo GetViewInfo() { return new GridViewInfo(this); }

		/// <summary>Makes the row with the handle the current row.</summary>
		public void FocusRow(int rowHandle)
		{
			DataGridViewRow row = RowOf(rowHandle);
			var column = GridControl?.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
			if (row != null && column != null) GridControl.CurrentCell = row.Cells[column.Index];
		}

		internal GridCellInfo CellInfo(int rowHandle, GridColumn column, Rectangle bounds)
		{
			object value = GetRow(rowHandle) is DataRowView view ? view.Row[column.FieldName] : column.Property?.GetValue(GetRow(rowHandle));
			return new GridCellInfo(bounds, new CheckEditViewInfo(((RepositoryItemCheckEdit)column.ColumnEdit).GetCheckState(value)));
		}

		private void AttachEditing(GridControl grid)
		{
			grid.CellMouseClick += (s, e) =>
			{
				if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0) ToggleCheck(e.RowIndex, e.ColumnIndex);
			};
			grid.KeyDown += (s, e) =>
			{
				if (e.KeyCode != Keys.Space || grid.CurrentCell == null || !((GridColumn)grid.CurrentCell.OwningColumn).IsCheckColumn) return;
				ToggleCheck(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex);
				e.Handled = true;
			};
			grid.CellBeginEdit += (s, e) =>
			{
				var cancel = new CancelEventArgs();
				ShowingEditor?.Invoke(this, cancel);
				e.Cancel = cancel.Cancel;
				if (!e.Cancel && ((GridColumn)grid.Columns[e.ColumnIndex]).ColumnEdit is RepositoryItemComboBox combo) combo.RaiseQueryPopUp(new ComboBoxEdit());
			};
			grid.CellEndEdit += (s, e) =>
			{
				var column = (GridColumn)grid.Columns[e.ColumnIndex];
				int handle = (int)grid.Rows[e.RowIndex].Tag;
				object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				grid.BeginInvoke(new Action(() => PostText(handle, column, value)));
			};
			grid.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());
		}

		/// <summary>Lets the cells of the text and combo box columns be edited.</summary>
		private void ApplyEditing()
		{
			if (GridControl == null) return;
			bool any = false;
			foreach (GridColumn column in Columns)
			{
				column.ReadOnly = !column.IsTextColumn;
				any |= column.IsTextColumn;
			}
			GridControl.ReadOnly = !any;
		}

		/// <summary>Toggles a check cell as the user does: the row becomes current, the editor may be refused, the editor's events run, and the value is posted.</summary>
		private void ToggleCheck(int rowIndex, int columnIndex)
		{
			var grid = GridControl;
			var column = (GridColumn)grid.Columns[columnIndex];
			int handle = (int)grid.Rows[rowIndex].Tag;
			if (!column.IsCheckColumn || handle < 0) return;
			grid.CurrentCell = grid.Rows[rowIndex].Cells[columnIndex];
			if (!OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
			focusedColumn = column;
			try
			{
				var cancel = new CancelEventArgs();
				ShowingEditor?.Invoke(this, cancel);
				if (cancel.Cancel) return;
				object row = GetRow(handle);
				object value = row is DataRowView view ? view.Row[column.FieldName] : column.Property?.GetValue(row);
				var check = (RepositoryItemCheckEdit)column.ColumnEdit;
				object newValue = check.NextValue(value);
				EditingValue = newValue;
				var editor = new CheckEdit();
				editor.EditValue = newValue;
				check.RaiseEditValueChanged(editor);
				check.RaiseCheckedChanged(editor);
				Post(handle, column, newValue);
			}
			finally
			{
				EditingValue = null;
				focusedColumn = null;
			}
			grid.Invalidate();
		}

		private void PostText(int handle, GridColumn column, object value)
		{
			if (GetRow(handle) == null) return;
			focusedColumn = column;
			FocusRow(handle);
			try
			{
				EditingValue = value;
				var editor = column.ColumnEdit is RepositoryItemComboBox ? (Control)new ComboBoxEdit { Text = Convert.ToString(value) } : new TextEdit { Text = Convert.ToString(value) };
				column.ColumnEdit.RaiseEditValueChanged(editor);
				Post(handle, column, value);
			}
			finally
			{
				EditingValue = null;
				focusedColumn = null;
			}
		}

		private void Post(int handle, GridColumn column, object value)
		{
			object row = GetRow(handle);
			if (row is DataRowView view)
			{
				if (!Equals(view.Row[column.FieldName], value ?? DBNull.Value)) view.Row[column.FieldName] = value ?? DBNull.Value;
			}
			else if (row != null && column.Property != null && !column.Property.IsReadOnly)
				column.Property.SetValue(row, value);
			Rebuild();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	/// <summary>Where the cells of a view are.</summary>
	public class GridViewInfo
	{
		public GridViewInfo(GridView view) { RowsInfo = new GridRowInfoCollection(view); }

		public GridRowInfoCollection RowsInfo { get; private set; }
	}

	public class GridRowInfoCollection
	{
		private readonly GridView view;

		internal GridRowInfoCollection(GridView view) { this.view = view; }

		public GridDataRowInfo FindRow(int rowHandle)
		{
			return view.RowOf(rowHandle) == null ? null : new GridDataRowInfo(view, rowHandle);
		}
	}

	public class GridDataRowInfo
	{
		private readonly GridView view;
		private readonly int rowHandle;

		internal GridDataRowInfo(GridView view, int rowHandle)
		{
			this.view = view;
			this.rowHandle = rowHandle;
		}

		public GridCellInfoCollection Cells { get { return new GridCellInfoCollection(view, rowHandle); } }
	}

	public class GridCellInfoCollection
	{
		private readonly GridView view;
		private readonly int rowHandle;

		internal GridCellInfoCollection(GridView view, int rowHandle)
		{
			this.view = view;
			this.rowHandle = rowHandle;
		}

		public GridCellInfo this[GridColumn column]
		{
			get
			{
				var row = view.RowOf(rowHandle);
				Rectangle bounds = view.GridControl.GetCellDisplayRectangle(column.Index, row.Index, false);
				return column.IsCheckColumn ? view.CellInfo(rowHandle, column, bounds) : new GridCellInfo(bounds, new BaseEditViewInfo());
			}
		}
	}

	public class GridCellInfo
	{
		public GridCellInfo(Rectangle cellValueRect, BaseEditViewInfo viewInfo)
		{
			CellValueRect = cellValueRect;
			ViewInfo = viewInfo;
		}

		public Rectangle CellValueRect { get; private set; }
		public BaseEditViewInfo ViewInfo { get; private set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
	public class GridViewDrawArgs
	{
		public GridViewDrawArgs(GraphicsCache cache, GridViewInfo viewInfo, Rectangle bounds)
		{
			Cache = cache;
			ViewInfo = viewInfo;
			Bounds = bounds;
		}

		public GraphicsCache Cache { get; private set; }
		public GridViewInfo ViewInfo { get; private set; }
		public Rectangle Bounds { get; private set; }
	}

	/// <summary>Draws an editor in a cell.</summary>
	public class GridEditorContainerHelper
	{
		public GridEditorContainerHelper(GridControl grid) { }

		/// <summary>Paints the cell's bounds with the appearance, then the editor (a check box) in them.</summary>
		public void DrawCellEdit(GridViewDrawArgs e, RepositoryItem item, BaseEditViewInfo viewInfo, AppearanceObject appearance, Point location)
		{
			var bounds = new Rectangle(location, e.Bounds.Size);
			using (var brush = new SolidBrush(appearance.BackColor))
				e.Cache.Graphics.FillRectangle(brush, Rectangle.Inflate(bounds, -1, -1));
			(viewInfo as CheckEditViewInfo)?.Draw(e.Cache, bounds);
		}
	}
}

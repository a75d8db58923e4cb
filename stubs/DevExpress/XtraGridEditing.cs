// Stand-in for the DevExpress WinForms suite: more editing in XtraGrid. A column with a check editor shows check
// boxes that a click (or Space) toggles, raising the editor's events and posting the value to the row; a column
// with a text or combo box editor, or with none, is edited as text. Also the row styles, the cells' view
// information and the skins that custom-draw handlers read.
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
		/// <summary>Held only: a column that AllowEdit leaves editable is edited.</summary>
		public bool ReadOnly { get; set; }
	}

	public partial class GridColumn
	{
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		/// <summary>The column's editor; a column of bool values gets a check editor when it has none.</summary>
		public RepositoryItem RealColumnEdit
		{
			get
			{
				if (ColumnEdit == null && (Property?.PropertyType == typeof(bool) || ValueType == typeof(bool)))
					ColumnEdit = new RepositoryItemCheckEdit();
				return ColumnEdit;
			}
		}

		internal bool IsCheckColumn { get { return ColumnEdit is RepositoryItemCheckEdit; } }

		internal bool IsTextColumn { get { return (ColumnEdit == null || ColumnEdit is RepositoryItemTextEdit) && View != null && View.OptionsBehavior.Editable && OptionsColumn.AllowEdit; } }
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
		public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
		public event RowStyleEventHandler RowStyle;

		/// <summary>The value of the cell being edited, while its editor's events run.</summary>
		public object EditingValue { get; private set; }

		public Base.ScrollVisibility HorzScrollVisibility
		{
			get { return GridControl == null || (GridControl.ScrollBars & ScrollBars.Horizontal) != 0 ? Base.ScrollVisibility.Auto : Base.ScrollVisibility.Never; }
			set { if (GridControl != null) GridControl.ScrollBars = value == Base.ScrollVisibility.Never ? ScrollBars.Vertical : ScrollBars.Both; }
		}

		/// <summary>The handles of the selected data rows, in order.</summary>
		public int[] GetSelectedRows()
		{
			if (GridControl == null) return new int[0];
			return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => (int)r.Tag).Where(h => h >= 0).OrderBy(h => h).ToArray();
		}

		/// <summary>Makes the row with the handle the current row.</summary>
		public void FocusRow(int rowHandle)
		{
			DataGridViewRow row = RowOf(rowHandle);
			var column = GridControl?.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
			if (row != null && column != null) GridControl.CurrentCell = row.Cells[column.Index];
		}

		internal GridCellInfo CellInfo(int rowHandle, GridColumn column, Rectangle bounds)
		{
			var check = column.ColumnEdit as RepositoryItemCheckEdit;
			return new GridCellInfo
			{
				Column = column, RowHandle = rowHandle, CellValueRect = bounds,
				ViewInfo = check == null ? new BaseEditViewInfo() : new CheckEditViewInfo(check.GetCheckState(GetRowCellValue(rowHandle, column)))
			};
		}

		private void AttachEditing(GridControl grid)
		{
			grid.KeyDown += (s, e) =>
			{
				if (e.KeyCode != Keys.Space || grid.CurrentCell == null || !((GridColumn)grid.CurrentCell.OwningColumn).IsCheckColumn) return;
				ToggleCheck(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex);
				e.Handled = true;
			};
			grid.CellBeginEdit += (s, e) =>
			{
				e.Cancel = !((GridColumn)grid.Columns[e.ColumnIndex]).IsTextColumn;
				if (e.Cancel) return;
				var cancel = new CancelEventArgs();
				ShowingEditor?.Invoke(this, cancel);
				e.Cancel = cancel.Cancel;
				if (!e.Cancel && ((GridColumn)grid.Columns[e.ColumnIndex]).ColumnEdit is RepositoryItemComboBox combo) combo.RaiseQueryPopUp(this);
			};
			grid.CellEndEdit += (s, e) =>
			{
				var column = (GridColumn)grid.Columns[e.ColumnIndex];
				int handle = (int)grid.Rows[e.RowIndex].Tag;
				object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				PostText(handle, column, value);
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

		/// <summary>
		/// Toggles a check cell as the user does: the row becomes current, the editor may be refused (ShowingEditor), the
		/// editor's events run with the new value, and the value is posted to the row (CellValueChanged).
		/// </summary>
		private void ToggleCheck(int rowIndex, int columnIndex)
		{
			var grid = GridControl;
			var column = grid.Columns[columnIndex] as GridColumn;
			int handle = (int)grid.Rows[rowIndex].Tag;
			if (column == null || !column.IsCheckColumn || handle < 0) return;
			if (grid.CurrentCell == null || grid.CurrentCell.RowIndex != rowIndex || grid.CurrentCell.ColumnIndex != columnIndex)
				grid.CurrentCell = grid.Rows[rowIndex].Cells[columnIndex];
			if (!OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
			var cancel = new CancelEventArgs();
			ShowingEditor?.Invoke(this, cancel);
			if (cancel.Cancel) return;
			var check = (RepositoryItemCheckEdit)column.ColumnEdit;
			object newValue = check.NextValue(GetRowCellValue(handle, column));
			PostEdit(handle, column, newValue, () =>
			{
				var editor = new CheckEdit();
				editor.EditValue = newValue;
				check.OnEditValueChanged(editor);
				check.RaiseCheckedChanged(editor);
			});
			grid.Invalidate();
		}

		/// <summary>Posts a cell's edited text as the edit ends, before the focus leaves its row: the editor's EditValueChanged runs, the value is written.</summary>
		private void PostText(int handle, GridColumn column, object value)
		{
			if (GetRow(handle) == null) return;
			PostEdit(handle, column, value, () => column.ColumnEdit?.OnEditValueChanged(
				column.ColumnEdit is RepositoryItemComboBox ? (Control)new ComboBoxEdit { Text = Convert.ToString(value) } : new TextEdit { Text = Convert.ToString(value) }));
		}

		/// <summary>Runs the editor's events with the value as EditingValue, writes the value to the row (which is then validated as the focus leaves it), then raises CellValueChanged.</summary>
		private void PostEdit(int handle, GridColumn column, object value, Action raiseEditorEvents)
		{
			try
			{
				EditingValue = value;
				raiseEditorEvents();
				if (Post(handle, column, value)) editedRowHandle = handle;
			}
			finally
			{
				EditingValue = null;
			}
			RaiseCellValueChanged(handle, column, value);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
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
				return view.CellInfo(rowHandle, column, view.GridControl.GetCellDisplayRectangle(column.Index, row.Index, false));
			}
		}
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

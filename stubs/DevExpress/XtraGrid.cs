// Stand-in for the DevExpress WinForms suite: XtraGrid. The GridControl is a DataGridView that its
// GridView fills with the rows of the bound list (grouped by a column when one is grouped) and whose
// mouse, focus and paint events the GridView raises as its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
	public enum ColumnFilterMode { Value, DisplayText }

	public class GridControlNavigator
	{
		public Padding Margin { get; set; }
	}

	public partial class GridControl : DataGridView
	{
		public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

		public void BeginInit() { ((ISupportInitialize)this).BeginInit(); }

		public void EndInit() { ((ISupportInitialize)this).EndInit(); }

		public const int InvalidRowHandle = int.MinValue;
		/// <summary>The handle of the row that adds a row when clicked.</summary>
		public const int NewItemRowHandle = int.MinValue + 1;
		private object dataSource;
		private BaseView mainView;

		public GridControl()
		{
			ReadOnly = true;
			AllowUserToAddRows = AllowUserToDeleteRows = AllowUserToResizeRows = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			MultiSelect = false;
		}

		public GridControlNavigator EmbeddedNavigator { get; } = new GridControlNavigator();
		public List<BaseView> ViewCollection { get; } = new List<BaseView>();

		public BaseView MainView
		{
			get { return mainView; }
			set
			{
				if (mainView == value) return;
				mainView = value;
				if (value != null) value.GridControl = this;
			}
		}

		/// <summary>The list whose rows the main view shows; a list that reports changes is followed.</summary>
		public new object DataSource
		{
			get { return dataSource; }
			set
			{
				if (Bound(dataSource) is IBindingList old) old.ListChanged -= OnListChanged;
				dataSource = value;
				if (Bound(value) is IBindingList list) list.ListChanged += OnListChanged;
				var view = mainView as GridView;
				if (view != null && view.Columns.Count == 0 && value != null) view.PopulateColumns(value);
				else view?.Rebuild();
			}
		}

		/// <summary>The list of a data source (a DataTable's is its default view).</summary>
		private static object Bound(object source) { return source == null ? null : ListBindingHelper.GetList(source); }

		/// <summary>A changed item updates its row; any other change rebuilds the rows.</summary>
		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			var view = mainView as GridView;
			if (view == null) return;
			if (e.ListChangedType == ListChangedType.ItemChanged) view.RefreshRow(e.NewIndex);
			else view.Rebuild();
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>A column of a GridView, shown as a text column of its GridControl.</summary>
	public partial class GridColumn : DataGridViewTextBoxColumn
	{
		private bool visible = true;
		public GridView View { get; internal set; }
		internal PropertyDescriptor Property;
		internal bool Grouped;

		public string FieldName { get; set; }
		public string Caption { get { return HeaderText; } set { HeaderText = value; } }
		public Type ColumnType { get { return ValueType ?? typeof(object); } }
		public ColumnFilterMode FilterMode { get; set; }
		public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
		public int MinWidth
		{
			get { return MinimumWidth; }
			set
			{
				value = Math.Max(2, value);
				if (base.Width < value) base.Width = value;
				MinimumWidth = value;
			}
		}

		/// <summary>A width below MinWidth is taken as MinWidth, one above MaxWidth (when set) as MaxWidth.</summary>
		public new int Width { get { return base.Width; } set { base.Width = Math.Min(maxWidth > 0 ? maxWidth : 65536, Math.Max(MinimumWidth, value)); } }
		public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }

		/// <summary>A grouped column is not shown among the cells; its values head the groups.</summary>
		public new bool Visible
		{
			get { return visible; }
			set { visible = value; base.Visible = value && !Grouped; }
		}

		public void Group() { SetGrouped(true); }

		public void UnGroup() { SetGrouped(false); }

		/// <summary>The width that fits the header and the cell texts (of the first BestFitMaxRowCount rows when that is above 0).</summary>
		public int GetBestWidth()
		{
			var font = DataGridView == null ? AppearanceCell.Font : InheritedStyle.Font ?? DataGridView.Font;
			int width = View != null && View.OptionsView.ShowColumnHeaders ? TextRenderer.MeasureText(Caption ?? string.Empty, font).Width : 0;
			if (View != null)
			{
				IList list = View.List;
				int count = View.BestFitMaxRowCount > 0 ? Math.Min(View.BestFitMaxRowCount, list.Count) : list.Count;
				for (int i = 0; i < count; i++)
					width = Math.Max(width, TextRenderer.MeasureText(View.GetRowCellDisplayText(i, this), font).Width);
			}
			return width + 12;
		}

		private void SetGrouped(bool grouped)
		{
			Grouped = grouped;
			Visible = visible;
			View?.Rebuild();
		}
	}

	/// <summary>The columns of a view, a CollectionBase of GridColumns.</summary>
	public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
	{
		private readonly GridView view;

		internal GridColumnCollection(GridView view) { this.view = view; }

		public GridColumn this[int index] { get { return (GridColumn)List[index]; } }

		public GridColumn this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName); } }

		public void Add(GridColumn column) { List.Add(column); }

		public void AddRange(GridColumn[] columns) { foreach (GridColumn column in columns) Add(column); }

		public void Insert(int index, GridColumn column) { List.Insert(index, column); }

		public bool Contains(GridColumn column) { return List.Contains(column); }

		public int IndexOf(GridColumn column) { return List.IndexOf(column); }

		public void Remove(GridColumn column) { List.Remove(column); }

		IEnumerator<GridColumn> IEnumerable<GridColumn>.GetEnumerator() { return InnerList.Cast<GridColumn>().GetEnumerator(); }

		protected override void OnInsert(int index, object value)
		{
			((GridColumn)value).View = view;
			base.OnInsert(index, value);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);
	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class CustomDrawEventArgs : EventArgs
	{
		public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
		{
			Cache = cache;
			Bounds = bounds;
			Appearance = appearance;
		}

		public GraphicsCache Cache { get; private set; }
		public Graphics Graphics { get { return Cache.Graphics; } }
		public Rectangle Bounds { get; private set; }
		public AppearanceObject Appearance { get; private set; }
		public bool Handled { get; set; }
	}

	public enum ScrollVisibility { Auto, Never, Always }

	public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
	{
		/// <summary>The cell's view information (a GridCellInfo).</summary>
		public object Cell { get; internal set; }

		public RowCellCustomDrawEventArgs(GraphicsCache cache, int rowHandle, GridColumn column, object cellValue, string displayText, Rectangle bounds, AppearanceObject appearance)
			: base(cache, bounds, appearance)
		{
			RowHandle = rowHandle;
			Column = column;
			CellValue = cellValue;
			DisplayText = displayText;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public object CellValue { get; private set; }
		public string DisplayText { get; set; }
	}

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
		{
			PrevFocusedRowHandle = prevFocusedRowHandle;
			FocusedRowHandle = focusedRowHandle;
		}

		public int PrevFocusedRowHandle { get; private set; }
		public int FocusedRowHandle { get; private set; }
	}

	/// <summary>A view that presents the data of a GridControl.</summary>
	public partial class BaseView : Component, ISupportInitialize
	{
		private GridControl gridControl;

		public string Name { get; set; }

		public GridControl GridControl
		{
			get { return gridControl; }
			set
			{
				if (gridControl == value) return;
				gridControl = value;
				if (value == null) return;
				// In this stub, any view that is given a grid becomes that grid's main view. In
				// DevExpress, a view can be attached to a grid, for example as a detail view,
				// while another view stays the main view.
				value.MainView = this;
				Attach(value);
			}
		}

		public virtual void BeginInit() { }

		public virtual void EndInit() { }

		protected virtual void Attach(GridControl grid) { }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

	/// <summary>Base of the option groups; a change of a mapped option is passed on to the grid.</summary>
	public class GridOptions
	{
		internal GridView View;

		protected void Set<T>(ref T field, T value)
		{
			field = value;
			View?.ApplyOptions();
		}
	}

	public class GridOptionsView : GridOptions
	{
		private bool showColumnHeaders = true, showIndicator = true, rowAutoHeight;

		public bool ShowGroupPanel { get; set; } = true;
		/// <summary>Held only: columns keep their widths, no filter panel shows, and nothing waits.</summary>
		public bool ColumnAutoWidth { get; set; } = true;
		public DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public DevExpress.XtraEditors.WaitAnimationOptions WaitAnimationOptions { get; set; }
		public bool ShowColumnHeaders { get { return showColumnHeaders; } set { Set(ref showColumnHeaders, value); } }
		public bool ShowIndicator { get { return showIndicator; } set { Set(ref showIndicator, value); } }
		public bool RowAutoHeight { get { return rowAutoHeight; } set { Set(ref rowAutoHeight, value); } }
		/// <summary>Shows a footer strip under the rows, painted through CustomDrawFooter.</summary>
		public bool ShowFooter { get; set; }
		/// <summary>Held only: the grid draws its lines the system's way.</summary>
		public DefaultBoolean ShowVerticalLines { get; set; }
		public DefaultBoolean ShowHorizontalLines { get; set; }
		/// <summary>Where AddNewRow puts the row it adds; None when the view adds none.</summary>
		public NewItemRowPosition NewItemRowPosition { get; set; }
	}

	public class GridOptionsBehavior : GridOptions
	{
		private bool copyToClipboardWithColumnHeaders = true;

		/// <summary>Whether the cells of columns with an editor (ColumnEdit) can be edited.</summary>
		public bool Editable { get; set; } = true;
		/// <summary>Held only: the grid adds and deletes no rows.</summary>
		public DefaultBoolean AllowAddRows { get; set; }
		public DefaultBoolean AllowDeleteRows { get; set; }
		public bool KeepFocusedRowOnUpdate { get; set; } = true;
		/// <summary>Held only: cells are edited in place, as a click shows their editor.</summary>
		public GridEditingMode EditingMode { get; set; }
		public EditorShowMode EditorShowMode { get; set; }
		/// <summary>Held only: Tab moves between the grid's cells.</summary>
		public bool FocusLeaveOnTab { get; set; }
		public bool CopyToClipboardWithColumnHeaders { get { return copyToClipboardWithColumnHeaders; } set { Set(ref copyToClipboardWithColumnHeaders, value); } }
	}

	public class GridOptionsCustomization : GridOptions
	{
		private bool allowColumnMoving = true;

		public bool AllowColumnMoving { get { return allowColumnMoving; } set { Set(ref allowColumnMoving, value); } }
		public bool AllowGroup { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
		public bool AllowSort { get; set; } = true;
	}

	public class GridOptionsHint : GridOptions
	{
		private bool showCellHints = true;

		public bool ShowCellHints { get { return showCellHints; } set { Set(ref showCellHints, value); } }
	}

	public class GridOptionsMenu : GridOptions
	{
		public bool EnableColumnMenu { get; set; } = true;
		public bool EnableFooterMenu { get; set; } = true;
		public bool EnableGroupPanelMenu { get; set; } = true;
		public bool ShowGroupSortSummaryItems { get; set; } = true;
	}

	public class GridOptionsNavigation : GridOptions
	{
		private bool useTabKey = true;

		public bool UseTabKey { get { return useTabKey; } set { Set(ref useTabKey, value); } }
		public bool AutoFocusNewRow { get; set; }
	}

	public class GridOptionsSelection : GridOptions
	{
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool UseIndicatorForSelection { get; set; } = true;
		/// <summary>Whether more than one row can be selected.</summary>
		public bool MultiSelect { get { return multiSelect; } set { Set(ref multiSelect, value); } }
		private bool multiSelect;
		public bool EnableAppearanceHideSelection { get; set; } = true;
	}

	/// <summary>
	/// Shows the rows of its GridControl's data source. A data row's handle is its index in the list;
	/// a group row's handle is negative (-1 for the first group).
	/// </summary>
	public partial class GridView : BaseView
	{
		private static readonly IList NoRows = new object[0];
		private readonly Dictionary<int, DataGridViewRow> rows = new Dictionary<int, DataGridViewRow>();
		private readonly Dictionary<int, string> groupTexts = new Dictionary<int, string>();
		private readonly Dictionary<int, int> groupFirstRows = new Dictionary<int, int>();
		private bool rebuilding;
		private int focusedRowHandle = GridControl.InvalidRowHandle;

		public GridView()
		{
			Columns = new GridColumnCollection(this);
			OptionsView = new GridOptionsView { View = this };
			OptionsBehavior = new GridOptionsBehavior { View = this };
			OptionsCustomization = new GridOptionsCustomization { View = this };
			OptionsHint = new GridOptionsHint { View = this };
			OptionsMenu = new GridOptionsMenu { View = this };
			OptionsNavigation = new GridOptionsNavigation { View = this };
			OptionsSelection = new GridOptionsSelection { View = this };
		}

		public event RowCellCustomDrawEventHandler CustomDrawCell;
		public event CustomDrawEventHandler CustomDrawEmptyForeground;
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event MouseEventHandler MouseUp;
		public event EventHandler DoubleClick;

		public GridColumnCollection Columns { get; private set; }
		public GridOptionsView OptionsView { get; private set; }
		public GridOptionsBehavior OptionsBehavior { get; private set; }
		public GridOptionsCustomization OptionsCustomization { get; private set; }
		public GridOptionsHint OptionsHint { get; private set; }
		public GridOptionsMenu OptionsMenu { get; private set; }
		public GridOptionsNavigation OptionsNavigation { get; private set; }
		public GridOptionsSelection OptionsSelection { get; private set; }
		public DrawFocusRectStyle FocusRectStyle { get; set; }

		/// <summary>Text of a group row: {0} the column caption, {1} the value, {2} the row count; [#image] draws nothing.</summary>
		public string GroupFormat { get; set; } = "{0}: [#image]{1} {2}";

		/// <summary>Rows measured by GetBestWidth; 0 or less measures all.</summary>
		public int BestFitMaxRowCount { get; set; } = -1;

		public int FocusedRowHandle { get { return focusedRowHandle; } set { FocusRow(value); } }

		public object FocusedValue { get { return GridControl?.CurrentCell?.Value; } }

		internal IList List { get { return GridControl?.DataSource == null ? NoRows : ListBindingHelper.GetList(GridControl.DataSource) as IList ?? NoRows; } }

		/// <summary>Replaces the columns with one per property of the list's items.</summary>
		public void PopulateColumns(object dataSource)
		{
			GridControl?.Columns.Clear();
			Columns.Clear();
			foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(dataSource))
			{
				if (!property.IsBrowsable) continue;
				Columns.Add(new GridColumn { Name = "col" + property.Name, FieldName = property.Name, Caption = property.DisplayName, ValueType = property.PropertyType });
			}
			Rebuild();
		}

		/// <summary>Nothing filters the rows of this grid, so there is no filter to clear.</summary>
		public void ClearColumnsFilter() { }

		public virtual void BestFitColumns()
		{
			foreach (GridColumn column in Columns)
				if (column.Visible) column.Width = CalcColumnBestWidth(column);
		}

		/// <summary>The width that fits the column's caption and texts.</summary>
		public virtual int CalcColumnBestWidth(GridColumn column) { return column.GetBestWidth(); }

		public new GridHitInfo CalcHitInfo(Point point)
		{
			var hit = GridControl.HitTest(point.X, point.Y);
			int handle = hit.RowIndex >= 0 ? (int)GridControl.Rows[hit.RowIndex].Tag : GridControl.InvalidRowHandle;
			return new GridHitInfo(hit.RowIndex >= 0, hit.Type == DataGridViewHitTestType.Cell && handle >= 0)
			{
				View = this, RowHandle = handle, Column = hit.ColumnIndex >= 0 ? GridControl.Columns[hit.ColumnIndex] as GridColumn : null,
				HitTest = hit.RowIndex >= 0 ? GridHitTest.Row : hit.Type == DataGridViewHitTestType.None ? GridHitTest.EmptyRow : GridHitTest.None, HitPoint = point
			};
		}

		/// <summary>
		/// Here a row handle is the item's list index, so this call only checks whether a row was
		/// added for that index. An item that is filtered out, or that sits inside a collapsed
		/// group, gives InvalidRowHandle. In DevExpress, data row handles follow the displayed
		/// order after sorting and filtering, and GetRowHandle converts a data source index into
		/// such a handle.
		/// </summary>
		public int GetRowHandle(int listIndex) { return rows.ContainsKey(listIndex) ? listIndex : GridControl.InvalidRowHandle; }

		public bool IsValidRowHandle(int rowHandle) { return rows.ContainsKey(rowHandle); }

		/// <summary>The item of a data row; for a group row, that of its first data row.</summary>
		public object GetRow(int rowHandle)
		{
			int first;
			if (rowHandle < 0 && groupFirstRows.TryGetValue(rowHandle, out first)) rowHandle = first;
			return rowHandle >= 0 && rowHandle < List.Count ? List[rowHandle] : null;
		}

		public string GetRowCellDisplayText(int rowHandle, GridColumn column)
		{
			object row = GetRow(rowHandle);
			return row == null || column.Property == null ? string.Empty : DisplayText(rowHandle, column, column.Property.GetValue(row));
		}

		public void SelectRow(int rowHandle)
		{
			if (rows.TryGetValue(rowHandle, out var row)) row.Selected = true;
		}

		/// <summary>The grid row of a row handle, or null.</summary>
		internal DataGridViewRow RowOf(int rowHandle)
		{
			return rows.TryGetValue(rowHandle, out var row) ? row : null;
		}

		/// <summary>True when the find text and the filters let the row of the list index through.</summary>
		internal bool IsShown(int rowHandle)
		{
			return MatchesFindFilter(rowHandle) && MatchesFilter(rowHandle);
		}

		/// <summary>Fills the grid with the list's rows: in list order, or under a group row per value of the grouped column.</summary>
		internal void Rebuild()
		{
			var grid = GridControl;
			if (grid == null || updateCount > 0) return;
			object focused = GetRow(focusedRowHandle);
			rebuilding = true;
			try
			{
				grid.Rows.Clear();
				rows.Clear();
				groupTexts.Clear();
				groupFirstRows.Clear();
				if (!grid.Columns.Cast<DataGridViewColumn>().SequenceEqual(Columns))
				{
					grid.Columns.Clear();
					grid.Columns.AddRange(Columns.ToArray());
				}
				IList list = Columns.Count == 0 ? NoRows : List;
				var properties = grid.DataSource == null ? null : ListBindingHelper.GetListItemProperties(grid.DataSource);
				foreach (GridColumn c in Columns)
					c.Property = properties?.Find(c.FieldName ?? string.Empty, false);
				var handles = Sorted(list, Enumerable.Range(0, list.Count).Where(IsShown));
				// Only the first column marked as grouped forms groups, so this stub builds a
				// single level of group rows. DevExpress nests one level of groups for each
				// grouped column.
				GridColumn group = Columns.FirstOrDefault(c => c.Grouped);
				if (group == null)
					foreach (int handle in handles) AddRow(grid, handle, null);
				else
				{
					int groupHandle = -1;
					foreach (var g in handles.GroupBy(h => GetRowCellDisplayText(h, group)).OrderBy(g => g.Key, GroupComparer(group)))
					{
						groupFirstRows[groupHandle] = g.First();
						bool expanded = !collapsedGroups.Contains(g.Key);
						AddRow(grid, groupHandle--, string.Format(GroupFormat.Replace("[#image]", string.Empty), group.Caption, g.Key, "(" + g.Count() + ")").Trim());
						if (expanded)
							foreach (int handle in g) AddRow(grid, handle, null);
					}
				}
				// The new item row is always added after all data and group rows, whatever the
				// position value other than None. DevExpress shows it above the rows when the
				// position is Top.
				if (OptionsView.NewItemRowPosition != NewItemRowPosition.None)
					AddRow(grid, GridControl.NewItemRowHandle, "Click here to add a new row");
				int index = focused == null ? -1 : list.IndexOf(focused);
				FocusRow(rows.ContainsKey(index) ? index : grid.Rows.Count > 0 ? (int)grid.Rows[0].Tag : GridControl.InvalidRowHandle);
			}
			finally
			{
				rebuilding = false;
			}
			ApplyOptions();
			ApplyEditing();
			OnCurrentCellChanged(grid, EventArgs.Empty);
		}

		internal void ApplyOptions()
		{
			var grid = GridControl;
			if (grid == null) return;
			grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
			grid.RowHeadersVisible = OptionsView.ShowIndicator;
			grid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
			grid.ClipboardCopyMode = OptionsBehavior.CopyToClipboardWithColumnHeaders ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
			grid.ShowCellToolTips = OptionsHint.ShowCellHints;
			grid.StandardTab = !OptionsNavigation.UseTabKey;
			grid.MultiSelect = OptionsSelection.MultiSelect;
		}

		public override void EndInit() { ApplyOptions(); }

		protected override void Attach(GridControl grid)
		{
			AttachEditing(grid);
			AttachSummary(grid);
			grid.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
			grid.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
			grid.GotFocus += (s, e) => GotFocus?.Invoke(this, e);
			grid.CurrentCellChanged += OnCurrentCellChanged;
			// The edited row is validated also as the focus leaves the grid, once the edit is posted.
			grid.Validating += (s, e) => grid.BeginInvoke(new Action(() => ValidateEditedRow(focusedRowHandle)));
			grid.CellPainting += OnCellPainting;
			grid.RowPostPaint += OnRowPostPaint;
			grid.Paint += OnPaint;
			grid.CellFormatting += OnCellFormatting;
			grid.CellClick += OnCellClick;
			grid.CellDoubleClick += OnCellDoubleClick;
			ApplyOptions();
		}

		private void AddRow(GridControl grid, int handle, string groupText)
		{
			var row = new DataGridViewRow { Tag = handle };
			row.CreateCells(grid);
			object item = GetRow(handle);
			if (item != null)
				foreach (GridColumn column in Columns)
					if (column.Property != null) row.Cells[column.Index].Value = column.Property.GetValue(item);
			grid.Rows.Add(row);
			rows[handle] = row;
			if (groupText != null) groupTexts[handle] = groupText;
		}

		private void OnCurrentCellChanged(object sender, EventArgs e)
		{
			if (rebuilding) return;
			var current = GridControl.CurrentRow;
			int handle = current == null ? GridControl.InvalidRowHandle : (int)current.Tag;
			if (handle == focusedRowHandle) return;
			int previous = focusedRowHandle;
			focusedRowHandle = handle;
			ValidateEditedRow(previous);
			FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
		}

		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
			int handle = (int)GridControl.Rows[e.RowIndex].Tag;
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			var gridColumn = (GridColumn)GridControl.Columns[e.ColumnIndex];
			bool check = handle >= 0 && gridColumn.IsCheckColumn, picture = handle >= 0 && e.Value is Image;
			if (handle >= 0 && CustomDrawCell == null && RowStyle == null && !check && !picture) return;
			var appearance = new AppearanceObject { Font = e.CellStyle.Font ?? GridControl.Font, ForeColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, BackColor = selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor };
			if (handle >= 0 && !selected) RowStyle?.Invoke(this, new RowStyleEventArgs(handle, appearance));
			using (var brush = new SolidBrush(appearance.BackColor))
				e.Graphics.FillRectangle(brush, e.CellBounds);
			e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
			e.Handled = true;
			if (handle < 0) return;
			appearance.TextOptions.VAlignment = VertAlignment.Center;
			string text = Convert.ToString(e.FormattedValue);
			var args = new RowCellCustomDrawEventArgs(new GraphicsCache(e.Graphics), handle, gridColumn, e.Value, text, e.CellBounds, appearance);
			if (check)
			{
				var cell = CellInfo(handle, gridColumn, e.CellBounds);
				args.Cell = cell;
				((DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo)cell.ViewInfo).Draw(args.Cache, cell.CellValueRect);
			}
			if (picture)
				e.Graphics.DrawImageUnscaledAndClipped((Image)e.Value, e.CellBounds);
			CustomDrawCell?.Invoke(this, args);
			if (!args.Handled && !check && !picture)
				appearance.DrawString(args.Cache, args.DisplayText, Rectangle.Inflate(e.CellBounds, -2, 0));
		}

		private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			string text;
			if (!groupTexts.TryGetValue((int)GridControl.Rows[e.RowIndex].Tag, out text)) return;
			var bounds = e.RowBounds;
			if (GridControl.RowHeadersVisible) bounds = Rectangle.FromLTRB(bounds.Left + GridControl.RowHeadersWidth, bounds.Top, bounds.Right, bounds.Bottom);
			using (var font = new Font(e.InheritedRowStyle.Font ?? GridControl.Font, FontStyle.Bold))
			{
				var appearance = new AppearanceObject { Font = font, ForeColor = (e.State & DataGridViewElementStates.Selected) != 0 ? e.InheritedRowStyle.SelectionForeColor : e.InheritedRowStyle.ForeColor };
				appearance.TextOptions.VAlignment = VertAlignment.Center;
				appearance.DrawString(new GraphicsCache(e.Graphics), text, bounds);
			}
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			if (GridControl.Rows.Count > 0 || CustomDrawEmptyForeground == null) return;
			int top = GridControl.ColumnHeadersVisible && GridControl.Columns.Count > 0 ? GridControl.ColumnHeadersHeight : 0;
			var bounds = new Rectangle(0, top, GridControl.ClientSize.Width, GridControl.ClientSize.Height - top);
			CustomDrawEmptyForeground(this, new CustomDrawEventArgs(new GraphicsCache(e.Graphics), bounds, new AppearanceObject { Font = GridControl.Font }));
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public partial class GridHitInfo : DevExpress.XtraGrid.Views.Base.BaseHitInfo
	{
		public GridHitInfo(bool inRow, bool inRowCell)
		{
			InRow = inRow;
			InRowCell = inRowCell;
		}

		public bool InRow { get; private set; }
		public bool InRowCell { get; private set; }
	}
}

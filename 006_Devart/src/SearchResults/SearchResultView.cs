/*
 * A WinForms control that shows search results in a DevExpress grid bound to the model's item
 * list. BindResults rebuilds the columns from Model.Items, shows only the properties the model
 * calls bindable, subscribes to the list's ListChanged and records each column's best width. As
 * items arrive, OnItemsListChanged measures their text and widens the recorded maxima, then starts
 * a timer whose tick rescales every column to fill the control's width. Custom-draw handlers paint
 * image-plus-text cells and the empty-grid message taken from SearchText, and mouse handlers pass
 * double-clicks and right-clicks to the model. Model must be set before BindResults is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.SytaTor;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.Shell.Controls;
using ObjectSearch;
using SearchResultItems;

namespace SearchResults
{
	internal class SearchResultView : ScalableControl
	{
		/// <summary>
		/// Started by OnItemsListChanged and stopped on its own first tick, so each start gives one
		/// resize 2000 ms later.
		/// </summary>
		private Timer _gridTimer;
		/// <summary>
		/// Widest known width per column, indexed by GridColumn.AbsoluteIndex; rebuilt by
		/// BeginUpdate, grown by OnItemsListChanged, read by OnGridTimerTick.
		/// </summary>
		private List<int> _maxColumnWidths;
		private string _searchText;
		private SearchViewModel _model;
		private IContainer components = null;
		private GridControl _gridControl;
		private SearchGridView _gridView;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SearchResultView()
		{
			InitializeComponent();

			_gridTimer = new Timer();
			_gridTimer.Interval = 2000;
			_gridTimer.Tick += OnGridTimerTick;

			_gridView.CustomDrawCell +=
				OnGridViewCustomDrawCell;
			_gridView.MouseUp +=
				OnGridViewMouseUp;
			_gridView.DoubleClick +=
				OnGridViewDoubleClick;
			_gridView.CustomDrawEmptyForeground +=
				OnGridViewCustomDrawEmptyForeground;
			_gridView.GroupFormat = "[#image] {1} {2}";
			_gridView.OptionsView.ShowGroupPanel = false;
			_gridView.OptionsView.ShowColumnHeaders = false;

			// Gives _searchText a starting value, which the SearchText setter compares against.
			_searchText = CommonServicesSR.SqlSearchTextBeforeSearch;
		}

		public SearchViewModel Model
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return _model; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _model = value; }
		}

		public string SearchText
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return _searchText; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Repaints only on a real change, so the empty-grid handler draws the new message.
				if (!_searchText.Equals(value))
				{
					_searchText = value;
					Refresh();
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BindResults(bool hideAndClear)
		{
			BeginUpdate(hideAndClear);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyGrouping()
		{
			// Rows are grouped by ObjectType while the model reports updates suspended, and shown
			// flat otherwise.
			if (Model.GetUpdateSuspended())
			{
				_gridView.Columns["ObjectType"].Group();
			}
			else
			{
				_gridView.Columns["ObjectType"].UnGroup();
			}
		}

		#region Event handlers

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BeginUpdate(bool hide)
		{
			// Columns are rebuilt from the item type, so hiding and filter clearing must follow
			// this call.
			_gridView.PopulateColumns(Model.Items);
			
			foreach (GridColumn col in _gridView.Columns)
			{
				col.Visible = Model.IsBindablePropertyName(col.FieldName);
			}
			_gridView.ClearColumnsFilter();

			IBindingList oldBindingList = null;
			if (_gridControl.DataSource != null)
			{
				oldBindingList = _gridControl.DataSource as IBindingList;
				// Detaches from the previous list so its changes no longer resize this grid's
				// columns.
				oldBindingList.ListChanged -= OnItemsListChanged;
			}
			_gridControl.DataSource = Model.Items;
			Model.Items.ListChanged += OnItemsListChanged;
			_gridView.BestFitColumns();
			_gridView.BestFitMaxRowCount = 0;
			// Header visibility changes only when there were no results before, so an existing
			// result layout keeps its headers.
			if (oldBindingList == null || oldBindingList.Count == 0)
			{
				_gridView.OptionsView.ShowColumnHeaders = hide;
			}
			// Hiding clears the message, so the empty-grid handler draws nothing; otherwise the
			// pre-search prompt returns.
			SearchText = hide ? string.Empty : CommonServicesSR.SqlSearchTextBeforeSearch;

			_maxColumnWidths = new List<int>();
			foreach (GridColumn col in _gridView.Columns)
			{
				if (col.ColumnType == typeof (ImagedValue))
				{
					col.FilterMode = ColumnFilterMode.DisplayText;
				}
				// The best fit becomes both the column's floor and its starting maximum.
				col.MinWidth = col.GetBestWidth();
				_maxColumnWidths.Add(col.MinWidth);
			}

			ApplyGrouping();

			_gridView.BestFitMaxRowCount = -1;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnGridViewCustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
		{
			if (string.IsNullOrEmpty(SearchText))
			{
				return;
			}

			e.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			e.Appearance.TextOptions.VAlignment = VertAlignment.Center;
			e.Appearance.DrawString(e.Cache, SearchText, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
			e.Handled = true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnGridViewDoubleClick(object sender, EventArgs e)
		{
			// MousePosition is in screen coordinates, so it is converted before the hit test; only
			// clicks on a row or cell navigate.
			Point mousePosition = _gridControl.PointToClient(Control.MousePosition);
			GridHitInfo hi = _gridView.CalcHitInfo(mousePosition);
			if (hi.InRow || hi.InRowCell)
			{
				if (Model != null)
				{
					Model.NavigateToExplorer(null);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnGridTimerTick(object sender, EventArgs e)
		{
			_gridTimer.Stop();
			int totalWidth = 0;
			foreach (int width in _maxColumnWidths)
			{
				totalWidth += width;
			}

			int tableWidth = 0;
			// Example: maxima 100, 200 and 100 give a total of 400; with Width 600 the scale is
			// 1.5, so the columns become 150 and 300 and the last takes 600 - 450 = 150, absorbing
			// any rounding.
			double scale = (double) Width/(double) totalWidth;

			foreach (GridColumn col in _gridView.Columns)
			{
				// Every column but the last is scaled; the last column fills what remains of the
				// control's width.
				int scaledWidth = col.AbsoluteIndex < _maxColumnWidths.Count - 1 ? (int) (_maxColumnWidths[col.AbsoluteIndex]*scale) : Width - tableWidth;
				col.Width = scaledWidth;
				tableWidth += col.Width;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnItemsListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				// NewIndex is a list index and is mapped to a grid row handle; rows with no valid
				// handle in the view are ignored.
				int handle = _gridView.GetRowHandle(e.NewIndex);
				if (!_gridView.IsValidRowHandle(handle))
				{
					return;
				}
				bool needResize = false;
				int colWidth = 0;
				foreach (GridColumn col in _gridView.Columns)
				{
					string displayText = _gridView.GetRowCellDisplayText(handle, col);
					if (string.IsNullOrEmpty(displayText))
					{
						// An empty cell is measured by its field name, so the column is not sized
						// to zero.
						displayText = col.FieldName;
					}
					// Measured text width plus 12 pixels of padding.
					colWidth = TextRenderer.MeasureText(displayText, col.AppearanceCell.Font).Width + 12;
					if (_maxColumnWidths[col.AbsoluteIndex] < colWidth)
					{
						needResize = true;
						_maxColumnWidths[col.AbsoluteIndex] = colWidth;
					}
				}

				if (needResize)
				{
					// Resizing is deferred to the timer rather than done for each added item.
					_gridTimer.Start();
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnGridViewMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && Model != null)
			{
				// The focused row is selected before the model shows its menu at the cursor's
				// screen position.
				_gridView.SelectRow(_gridView.FocusedRowHandle);
				Model.ShowContextMenu(Cursor.Position);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnGridViewCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			ImagedValue imagedValue = e.CellValue as ImagedValue;
			if (imagedValue != null)
			{
				Image image = ServiceManager.Images.GetImage(imagedValue.ImageIndex);
				int imageWidth = 0;
				if (image != null)
				{
					// The image is drawn at the cell's top-left, and the text starts 4 pixels
					// after it: with a 16-pixel image in a cell at x=10 and 100 wide, the text
					// starts at 30 and is 80 wide.
					e.Graphics.DrawImage(image, new Point(e.Bounds.Left, e.Bounds.Top));
					imageWidth = image.Width;
				}
				e.DisplayText = imagedValue.Value;
				e.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
				e.Appearance.DrawString(e.Cache, imagedValue.Value, new Rectangle(e.Bounds.Left + imageWidth + 4, e.Bounds.Top, e.Bounds.Width - imageWidth - 4, e.Bounds.Height));
				e.Handled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnViewFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// A null focused value clears the selection; a row that is not an ISearchResultItem
			// also yields null.
			Model.SelectedItem = _gridView.FocusedValue == null ? null : _gridView.GetRow(e.FocusedRowHandle) as ISearchResultItem;
		}

		#endregion

		#region Implementation

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Detached even when disposing is false, so the bound list stops calling back into
			// this control.
			if (_gridControl.DataSource != null)
			{
				(_gridControl.DataSource as IBindingList).ListChanged -= OnItemsListChanged;
			}

			if (disposing)
			{
				_gridTimer.Tick -= OnGridTimerTick;
				_gridTimer.Stop();
				_gridTimer.Dispose();
				_gridTimer = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			_gridControl = new GridControl();
			_gridView = new SearchGridView();
			((ISupportInitialize)_gridControl).BeginInit();
			((ISupportInitialize)_gridView).BeginInit();
			SuspendLayout();
			// 
			// gridControl
			// 
			_gridControl.Dock = DockStyle.Fill;
			_gridControl.EmbeddedNavigator.Margin = new Padding(2, 2, 2, 2);
			_gridControl.Location = new Point(0, 0);
			_gridControl.MainView = _gridView;
			_gridControl.Margin = new Padding(2, 2, 2, 2);
			_gridControl.Name = "gridControl";
			_gridControl.Size = new Size(661, 234);
			_gridControl.TabIndex = 0;
			_gridControl.ViewCollection.AddRange(new BaseView[] { _gridView });
			// 
			// gridView
			// 
			_gridView.FocusRectStyle = DrawFocusRectStyle.None;
			_gridView.GridControl = _gridControl;
			_gridView.Name = "gridView";
			_gridView.OptionsBehavior.Editable = false;
			_gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
			_gridView.OptionsCustomization.AllowColumnMoving = false;
			_gridView.OptionsCustomization.AllowGroup = false;
			_gridView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
			_gridView.OptionsHint.ShowCellHints = false;
			_gridView.OptionsMenu.EnableColumnMenu = false;
			_gridView.OptionsMenu.EnableFooterMenu = false;
			_gridView.OptionsMenu.EnableGroupPanelMenu = false;
			_gridView.OptionsNavigation.UseTabKey = true;
			_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			_gridView.OptionsView.RowAutoHeight = true;
			_gridView.OptionsView.ShowGroupPanel = false;
			_gridView.OptionsView.ShowIndicator = false;
			_gridView.FocusedRowChanged += OnViewFocusedRowChanged;
			// 
			// SearchResultView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_gridControl);
			Margin = new Padding(2, 2, 2, 2);
			Name = "SearchResultView";
			Size = new Size(661, 234);
			((ISupportInitialize)_gridControl).EndInit();
			((ISupportInitialize)_gridView).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}

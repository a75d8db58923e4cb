// Stand-in for the DevExpress WinForms suite: XtraGrid, continued. The rows in the order of the
// view's sorted columns, a footer strip under the rows that CustomDrawFooter paints, the menu that a
// right click asks PopupMenuShowing for (with the items its handlers add), and the grid's keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
	public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Utils
{
	public enum EditorShowMode { Default, Click, MouseDown }
}

namespace DevExpress.Utils.Drawing
{
	/// <summary>An element to paint and where.</summary>
	public class ObjectInfoArgs
	{
		public ObjectInfoArgs(GraphicsCache cache, Rectangle bounds)
		{
			Cache = cache;
			Bounds = bounds;
		}

		public GraphicsCache Cache { get; private set; }
		public Rectangle Bounds { get; private set; }
	}

	/// <summary>Paints the default look of an element: its background.</summary>
	public class ObjectPainter
	{
		public void DrawObject(ObjectInfoArgs info)
		{
			info.Cache.Graphics.FillRectangle(SystemBrushes.Control, info.Bounds);
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumnSortInfo
	{
		public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
		{
			Column = column;
			SortOrder = sortOrder;
		}

		public GridColumn Column { get; private set; }
		public ColumnSortOrder SortOrder { get; private set; }
	}

	public class GridColumnSortInfoCollection : List<GridColumnSortInfo>
	{
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

	/// <summary>The painting of an element such as the footer: Painter draws its default look.</summary>
	public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
	{
		public RowObjectCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
			: base(cache, bounds, appearance)
		{
			Info = new ObjectInfoArgs(cache, bounds);
			Painter = new ObjectPainter();
		}

		public ObjectPainter Painter { get; private set; }
		public ObjectInfoArgs Info { get; private set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum GridEditingMode { Default, Inplace }

	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

	public class PopupMenuShowingEventArgs : EventArgs
	{
		public PopupMenuShowingEventArgs(GridHitInfo hitInfo, Point point)
		{
			HitInfo = hitInfo;
			Point = point;
		}

		public GridHitInfo HitInfo { get; private set; }
		public Point Point { get; private set; }
		/// <summary>The grid's own menu: the items a handler adds show at the point.</summary>
		public DevExpress.Utils.Menu.DXPopupMenu Menu { get; } = new DevExpress.Utils.Menu.DXPopupMenu();
	}

	public partial class GridView
	{
		public event KeyEventHandler KeyDown;
		public event RowObjectCustomDrawEventHandler CustomDrawFooter;
		public event PopupMenuShowingEventHandler PopupMenuShowing;

		/// <summary>The columns the rows are ordered by.</summary>
		public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

		/// <summary>Repaints the footer.</summary>
		public void UpdateSummary()
		{
			GridControl?.Invalidate();
		}

		/// <summary>The handles in the order of the sorted columns' values.</summary>
		private IEnumerable<int> Sorted(IList list, IEnumerable<int> handles)
		{
			foreach (GridColumnSortInfo sort in Enumerable.Reverse(SortInfo).Where(x => x.Column.Property != null && x.SortOrder != ColumnSortOrder.None))
			{
				var property = sort.Column.Property;
				handles = sort.SortOrder == ColumnSortOrder.Ascending
					? handles.OrderBy(h => property.GetValue(list[h]), Comparer<object>.Default).ToList()
					: handles.OrderByDescending(h => property.GetValue(list[h]), Comparer<object>.Default).ToList();
			}
			return handles;
		}

		private void AttachSummary(GridControl grid)
		{
			grid.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
			grid.MouseDown += (s, e) =>
			{
				if (e.Button != MouseButtons.Right || PopupMenuShowing == null)
					return;
				var args = new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), e.Location);
				PopupMenuShowing(this, args);
				var strip = new ContextMenuStrip();
				foreach (DevExpress.Utils.Menu.DXMenuItem item in args.Menu.Items.Where(i => i.Visible))
				{
					var shown = item;
					strip.Items.Add(item.Caption, item.Image, (o, a) => shown.PerformClick());
				}
				if (strip.Items.Count > 0)
					strip.Show(grid, e.Location);
			};
			grid.Paint += (s, e) =>
			{
				if (!OptionsView.ShowFooter || CustomDrawFooter == null)
					return;
				int height = grid.Font.Height + 10;
				var footer = new Rectangle(0, grid.ClientSize.Height - height, grid.ClientSize.Width, height);
				CustomDrawFooter(this, new RowObjectCustomDrawEventArgs(new GraphicsCache(e.Graphics), footer, new AppearanceObject { Font = grid.Font, ForeColor = grid.ForeColor }));
			};
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public enum GridHitTest { None, Row, EmptyRow }

	public partial class GridHitInfo
	{
		public GridHitTest HitTest { get; internal set; }
	}
}

// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's grid control and
// its grid view with a check column.
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>The shell's grid; its paging and editing options are held only.</summary>
	public class CustomGridControl : GridControl
	{
		public int CurrentPageOffset { get; set; }
		public bool EditImmediatelly { get; set; }
		public BarManager MenuManager { get; set; }
		public PopupMenu PopupMenu { get; set; }
		public bool UseDisabledStatePainter { get; set; }
	}

	/// <summary>A grid view with a column of check boxes whose cells are toggled by a click.</summary>
	public class CheckColumnGridView : GridView
	{
		public bool AllowEditorNullInput { get; set; }
		public bool AllowReorderingDuringCustomization { get; set; }
		public bool AlwaysShowHint { get; set; }
		public ushort BestFitMaxColumnsCount { get; set; }
		public string CustomizationHelpKeyword { get; set; }
		public bool DoubleClickSupressesClick { get; set; }
		public bool KeepSelection { get; set; }
		public bool SimulateMultiCheck { get; set; }
		public bool UseGdiPlusPainter { get; set; }
		public GridColumn CheckColumn { get; private set; }

		/// <summary>Makes the column the check column: its cells can be toggled, the others stay read-only.</summary>
		public void AddCheckColumn(GridColumn column)
		{
			CheckColumn = column;
			column.OptionsColumn.AllowEdit = true;
		}
	}
}

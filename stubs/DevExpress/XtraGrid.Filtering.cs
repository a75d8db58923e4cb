// Stand-in for the DevExpress WinForms suite: XtraGrid, continued. The view's filter (its criteria
// and the columns' filters), which hides the rows that don't meet it.
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>The filter of a column: the criteria its rows meet.</summary>
	public class ColumnFilterInfo
	{
		public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo(null);

		public ColumnFilterInfo(CriteriaOperator criteria) { FilterCriteria = criteria; }

		public CriteriaOperator FilterCriteria { get; private set; }
	}

	public partial class GridColumn
	{
		private ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;

		public ColumnFilterInfo FilterInfo
		{
			get { return filterInfo; }
			set
			{
				filterInfo = value ?? ColumnFilterInfo.Empty;
				View?.Rebuild();
			}
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		private CriteriaOperator activeFilter;
		private bool activeFilterEnabled = true;

		/// <summary>The criteria the shown rows meet, with the columns' filters; null for none.</summary>
		public string ActiveFilterString
		{
			get { return ReferenceEquals(activeFilter, null) ? string.Empty : activeFilter.ToString(); }
			set
			{
				activeFilter = CriteriaOperator.Parse(value);
				Rebuild();
			}
		}

		/// <summary>While false, every row shows whatever the filter.</summary>
		public bool ActiveFilterEnabled
		{
			get { return activeFilterEnabled; }
			set
			{
				activeFilterEnabled = value;
				Rebuild();
			}
		}

		private bool MatchesFilter(int rowHandle)
		{
			if (!activeFilterEnabled)
				return true;
			object row = GetRow(rowHandle);
			System.Func<string, object> property = name => Columns[name]?.Property?.GetValue(row);
			return (ReferenceEquals(activeFilter, null) || Equals(activeFilter.Evaluate(property), true))
				&& Columns.All(c => ReferenceEquals(c.FilterInfo.FilterCriteria, null) || Equals(c.FilterInfo.FilterCriteria.Evaluate(property), true));
		}
	}
}

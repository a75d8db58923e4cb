using DevExpress.XtraGrid.Views.Grid;

namespace Devart.SytaTor.UI
{
  /// <summary>
  /// The grid view of the search results.
  /// </summary>
  internal class SearchGridView : GridView
  {
  }
}

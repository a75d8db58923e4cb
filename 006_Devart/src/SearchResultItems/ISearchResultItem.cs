using System.Data;
using Devart.SytaTor;

namespace SearchResultItems
{
    /// <summary>
    /// A row of the search results: the found object and what can be done with it.
    /// </summary>
    internal interface ISearchResultItem
    {
        /// <summary>True when no object holds the found one, so it can be dropped on its own.</summary>
        bool HasNoOwner { get; }
        /// <summary>The row of the data preview the user is at.</summary>
        int Position { get; set; }
        void Navigate();
        void NavigateToSource();
        bool Drop();
        string GetDdlText();
        /// <summary>The rows of a data search that matched.</summary>
        DataTable GetMatchTable();
        IDbObject CreateDbObject();
    }
}

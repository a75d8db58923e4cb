using System.Collections.Generic;
using Devart.SytaTor;

namespace SearchViews
{
    /// <summary>
    /// What the commands of the search results can do with the objects found.
    /// </summary>
    internal interface IObjectSearchView
    {
        bool CanDeleteObjects(IEnumerable<IDbObject> dbObjects);
        void DeleteObjects(IEnumerable<IDbObject> dbObjects);
        bool CanNavigateToSource();
        void NavigateToExplorer(IEnumerable<IDbObject> dbObjects);
        bool CanClearAll();
        void Clear();
    }
}

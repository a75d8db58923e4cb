/*
 * Holds the state behind a search panel: the search criteria, the selected result item, the
 * found-object count and the data-connection source. Construction hands this model to the details
 * view as its search state. Attaching a connection stores it, refreshes the view and starts a
 * search in that view. FoundObjectsCount and SearchResultItem raise PropertyChanged on every set,
 * even when the value is unchanged.
 */
namespace Devart.ObjectSearch.Panels {
    using System.Runtime.CompilerServices;
    using Devart.Shell;
    using System.ComponentModel;
    using SearchResultItems;
    internal class SearchPanelViewModel: INotifyPropertyChanged {
        SqlSearchViews.SearchResultDetailsView detailsView;
        SearchCriteriaModel.SearchCriteria criteria;
        ISearchResultItem searchResultItem;
        Devart.SytaTor.IDataConnectionSupport dataConnectionSupport;
        int foundObjectsCount;
        /// <summary>
        /// Only stored and returned. It is null until SetIocContainer is called.
        /// </summary>
        IIocContainer iocContainer;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchPanelViewModel(SearchCriteriaModel.SearchCriteria searchCriteria, SqlSearchViews.SearchResultDetailsView view) {
            detailsView = view;
            // Gives the view a back reference to this model before the criteria are assigned.
            detailsView.SearchState = this;
            criteria = searchCriteria;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IIocContainer GetIocContainer() {
            return iocContainer;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIocContainer(IIocContainer container) {
            iocContainer = container;
        }
        public Devart.SytaTor.ObjectSearchMode ObjectSearchMode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return criteria.ObjectSearchMode;
            }
        }
        public int FoundObjectsCount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return foundObjectsCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                foundObjectsCount = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("FoundObjectsCount"));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasDataConnection() {
            // False when no support object is attached or when its connection is null.
            return dataConnectionSupport != null && dataConnectionSupport.DataConnection != null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachDataConnection(Devart.SytaTor.IDataConnectionSupport connectionSupport) {
            // Starts with an empty search string, match case true, whole words false and regex
            // true.
            InitializeWithConnection(connectionSupport, string.Empty, true, false, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeWithConnection(Devart.SytaTor.IDataConnectionSupport connectionSupport, string searchString, bool matchCase, bool wholeWords, bool useRegex) {
            dataConnectionSupport = connectionSupport;
            // The connection is stored before the view refreshes and searches, so
            // HasDataConnection already reports the new connection during those calls.
            detailsView.RefreshViews();
            detailsView.StartSearch(searchString, matchCase, wholeWords, useRegex);
        }
        public ISearchResultItem SearchResultItem {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return searchResultItem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                searchResultItem = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchResultItem"));
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NavigateSelectedResult() {
            // With no selected item this does nothing.
            if (SearchResultItem == null) {
                return ;
            }
            SearchResultItem.Navigate();
        }
    }
}

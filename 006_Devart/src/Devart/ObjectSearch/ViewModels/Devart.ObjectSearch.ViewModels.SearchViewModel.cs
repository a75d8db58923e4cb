/*
 * Drives a search box. It exposes the search text, the processing flag and the search mode, all
 * kept in a shared criteria object, and keeps a history used for suggestions. The constructor
 * registers the instance with the given registry and creates a history owned by this instance.
 * RunSearch refuses to run while a search is processing. Otherwise it stores the text, records and
 * saves it in history, and raises SearchCompleted. The match-case, whole-words and regex accessors
 * read and write the criteria's search-in-names, search-in-definitions and include-system-objects
 * flags.
 */
namespace Devart.ObjectSearch.ViewModels {
    using System;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    internal class SearchViewModel: INotifyPropertyChanged {
        SearchRegistry searchRegistry;
        SearchCriteriaModel.SearchCriteria criteria;
        SearchHistoryModel.SearchHistory history;
        public event EventHandler SearchCompleted;
        public event EventHandler SearchBusy;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchViewModel(SearchCriteriaModel.SearchCriteria searchCriteria, SearchRegistry registry) {
            searchRegistry = registry;
            searchRegistry.Register(this);
            criteria = searchCriteria;
            history = new SearchHistoryModel.SearchHistory();
        }
        /// <summary>
        /// Reads the criteria's search-in-names flag, so this and SetMatchCase share that one
        /// setting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetMatchCase() {
            return criteria.GetSearchInNames();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMatchCase(bool value) {
            criteria.SetSearchInNames(value);
        }
        /// <summary>
        /// Shares the criteria's search-in-definitions flag with SetWholeWords.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWholeWords() {
            return criteria.GetSearchInDefinitions();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWholeWords(bool value) {
            criteria.SetSearchInDefinitions(value);
        }
        /// <summary>
        /// Shares the criteria's include-system-objects flag with SetUseRegex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetUseRegex() {
            return criteria.GetIncludeSystemObjects();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetUseRegex(bool value) {
            criteria.SetIncludeSystemObjects(value);
        }
        [Bindable(true)]
        public string SearchString {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return criteria.SearchString;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                criteria.SearchString = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchString"));
                }
            }
        }
        [Bindable(true)]
        public bool SearchProcessing {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return criteria.SearchProcessing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                criteria.SearchProcessing = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchProcessing"));
                }
            }
        }
        public Devart.SytaTor.ObjectSearchMode ObjectSearchMode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return criteria.ObjectSearchMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Notifies only on a real change, unlike SearchString and SearchProcessing, which
                // notify on every set.
                if (criteria.ObjectSearchMode != value) {
                    criteria.ObjectSearchMode = value;
                    if (PropertyChanged != null) {
                        PropertyChanged(this, new PropertyChangedEventArgs("ObjectSearchMode"));
                    }
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetResultsSnapshot() {
            // Returns the history's suggestions typed as object.
            return history.GetSuggestions();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunSearch(object searchText) {
            // While a search is processing, only SearchBusy is raised. With no SearchBusy handler
            // the method still ends without changing anything.
            if (SearchProcessing) {
                if (SearchBusy != null) {
                    SearchBusy(this, EventArgs.Empty);
                    return ;
                }
            } else {
                // Non-null input is stored through ToString. Passing the number 42 stores "42" but
                // records the object 42 in history. Null clears the text and skips the history,
                // yet SearchCompleted is still raised.
                if (searchText != null) {
                    SearchString = searchText.ToString();
                    history.RecordUsage(searchText);
                    history.SaveHistory();
                } else {
                    SearchString = string.Empty;
                }
                if (SearchCompleted != null) {
                    SearchCompleted(this, EventArgs.Empty);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FilterResults(string text) {
            // Null or empty text is ignored. Any other text is added to the history as a
            // suggestion, and no results are filtered here.
            if (string.IsNullOrEmpty(text)) {
                return ;
            }
            history.AddSuggestion(text);
        }
    }
}

/*
 * Holds the object-search result rows and the current selection for a results view, and carries
 * out that view's commands against the current data connection. The constructor registers this
 * instance as the view's model. SetConnection then stores the connection, clears the rows and asks
 * the view to rebind. AddResult wraps each incoming result in a row type chosen by the criteria's
 * search mode, so the list's element type must match that mode; Clear replaces the list when it
 * does not. Changes to Items and SelectedItem are reported through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Devart.SytaTor;
using Devart.ObjectSearch.Caching;
using Devart.ObjectSearch.Results;
using Devart.Shell;
using SearchCommands;
using SearchCriteriaModel;
using SearchResultItems;
using SearchResults;
using SearchViews;

namespace ObjectSearch
{
    internal class SearchViewModel
       : INotifyPropertyChanged, IObjectSearchView
    {
        /// <summary>
        /// Only stored here; SetUpdateSuspended also makes the view regroup its rows after changing
        /// it.
        /// </summary>
        private bool m_UpdateSuspended;
        private readonly SearchResultView m_SearchResultView;
        private readonly SearchCriteria m_Criteria;
        private IDataConnectionSupport m_DataConnectionSupport;
        /// <summary>
        /// Stays false until SetConnection receives a non-null connection whose provider's explorer
        /// service has a window.
        /// </summary>
        private bool isGetObjectExplorerAvailable;
        /// <summary>
        /// Backing delegate for the custom PropertyChanged accessors, so members can raise the
        /// event by invoking it directly; it is null while nobody is subscribed.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged = null;

        public SearchViewModel(SearchCriteria criteria, SearchResultView view)
        {
            isGetObjectExplorerAvailable = false;
            this.m_SearchResultView = view;
            m_SearchResultView.Model = this;
            this.m_Criteria = criteria;
            m_UpdateSuspended = false;
            // This starting list suits ByName and BySource; in ByData mode, Clear replaces it with
            // a list of CachedSearchResult.
            Items = new BindingList<LiveSearchResult>();
            // One command target built from this model is reused by every context menu that
            // ShowContextMenu opens.
            m_PopupTargetProxy = new ObjectCommandTarget(this);
            // This goes through the setter, but no handler can be attached yet, so no event is
            // raised.
            SelectedItem = null;
        }

        /// <summary>
        /// The element type follows the search mode: LiveSearchResult for ByName and BySource,
        /// CachedSearchResult for ByData.
        /// </summary>
        public IBindingList Items { get; set; }

        private ISearchResultItem selectedItem;
        public ISearchResultItem SelectedItem
        {
            get { return selectedItem; }
            set 
            {
                selectedItem = value;
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs("SelectedItem"));
                }

            }
        }

        public bool GetUpdateSuspended()
        {
            return m_UpdateSuspended;
        }

        public void SetUpdateSuspended(bool value)
        {
            m_UpdateSuspended = value;
            // Regrouping runs on every call, whether or not the value changed.
            m_SearchResultView.ApplyGrouping();
        }

        public ObjectSearchMode SearchMode { get { return m_Criteria.ObjectSearchMode; } }

        public bool UseObjectExplorer
        {
            get { return isGetObjectExplorerAvailable; }
        }

        public bool IsCommandEnable
        {
            get
            {
                // Commands need both a connection support object and a connection on it; if either
                // is null, commands are disabled.
                return m_DataConnectionSupport != null && m_DataConnectionSupport.DataConnection != null;
            }
        }
               
        public string GetStatusText()
        {
            return m_SearchResultView.SearchText;
        }

        public void SetStatusText(string value)
        {
            m_SearchResultView.SearchText = value;
        }

        public Boolean IsBindablePropertyName(string propertyName)
        {
            Boolean result = true;
            // With no connection, or when the provider registers no ISearchResultItemProvider,
            // every property counts as bindable.
            if (m_DataConnectionSupport != null)
            {
                IIocContainer container = ServiceManager.GetContainer(m_DataConnectionSupport.Provider);
                if (container.IsRegistered<ISearchResultItemProvider>())
                {
                    result = container.Resolve<ISearchResultItemProvider>().IsBindableProperty(propertyName);
                }
            }
            return result;
        }

        private readonly ObjectCommandTarget m_PopupTargetProxy;

        public void ShowContextMenu(Point gridPoint)
        {
                  
            if (SelectedItem != null)
            {
                // The menu is shown only when the selected row can produce a database object, and
                // it always carries just that one object.
                IDbObject findObject = SelectedItem.CreateDbObject();
                if (findObject != null)
                {
                    List<IDbObject> dbObjects = new List<IDbObject> { findObject };
                    ServiceManager.CommandBars.ShowPopup(gridPoint, dbObjects, m_PopupTargetProxy);
                }
            }
                       
        }

        public void SetConnection(IDataConnectionSupport dataConnection, bool resetMRU)
        {
            m_DataConnectionSupport = dataConnection;
            // Clear runs before the rebind below, so the view is never rebound to rows from the
            // previous connection.
            Clear();
            if (m_DataConnectionSupport != null)
            {
                // The flag is set when the provider's explorer service has a window; with a null
                // connection it keeps its previous value.
                isGetObjectExplorerAvailable = ServiceManager.GetContainer(m_DataConnectionSupport.Provider).Resolve<IExplorerService>().Window != null;
            }
            // resetMRU is passed straight to the view; this class does not read it.
            m_SearchResultView.BindResults(resetMRU);
        }      

        public void ShowNoMatchesIfEmpty()
        {
            if (Items.Count == 0)
            {
                // When a search added no rows, the status text is replaced with the no-matches
                // message; when rows exist, the text is left as it is.
                SetStatusText(CommonServicesSR.SqlSearchNoMatchesFound);
            }
        }

        public void AddResult(IFindObjectResult res)
        {
            // This locks on this instance, the same lock DeleteObjects takes, so adding rows and
            // removing rows do not interleave.
            lock (this)
            {
                // A result in any other mode is dropped without adding a row.
                if (m_Criteria.ObjectSearchMode == ObjectSearchMode.ByName || m_Criteria.ObjectSearchMode == ObjectSearchMode.BySource )
                {
                    LiveSearchResult row = new LiveSearchResult(res, m_Criteria.ObjectSearchMode);
                    this.Items.Add(row);
                    if (_propertyChanged != null)
                    {
                        _propertyChanged(this, new PropertyChangedEventArgs("Items"));
                    }
                }
                else if (m_Criteria.ObjectSearchMode == ObjectSearchMode.ByData)
                {
                    CachedSearchResult row = new CachedSearchResult(res);
                    this.Items.Add(row);
                    if (_propertyChanged != null)
                    {
                        _propertyChanged(this, new PropertyChangedEventArgs("Items"));
                    }
                }
                
            }
        }

        public bool CanDeleteObjects(IEnumerable<IDbObject> dbObjects)
        {
            // Deletion needs a non-null list, enabled commands and a mode other than ByData. After
            // that, a single object that has an owner object rejects the whole set.
            bool result = dbObjects != null && IsCommandEnable && SearchMode != ObjectSearchMode.ByData;
            if (result)
	        {
		        foreach (IDbObject obj in dbObjects)
	            {
                    if (obj.OwnerObject != null)
                    {
                         result = false;
                         break;
                    }
	            }
	        }
            return result;
        }

        public void DeleteObjects(IEnumerable<IDbObject> dbObjects)
        {
            if (dbObjects == null)
            {
                return;
            }
            lock (this)
            {
                // Nothing is deleted or removed unless the user confirms; the prompt is shown
                // while the lock is held.
                if (ServiceManager.Messages.AskQuestion(null, DbStringsRes.ConfirmDeleteObjects))
                {

                    foreach (IDbObject obj in dbObjects)
                    {
                        // Each object is passed to the hierarchy's DeleteObject with false as the
                        // second argument.
                        m_DataConnectionSupport.Hierarchy.DeleteObject(obj, false);
                    }

                    // The rows removed are the ones that IsSameObject matches against the selected
                    // item. ToList takes a snapshot so the list is not changed while it is being
                    // enumerated.
                    List<LiveSearchResult> toDeleteRows = (Items as BindingList<LiveSearchResult>).Where(x => x.IsSameObject(selectedItem)).ToList();
                    foreach (LiveSearchResult toDeleteRow in toDeleteRows)
                    {
                        Items.Remove(toDeleteRow);
                    }
                }
            }
        }

        public bool CanClearAll()
        {
            // Clearing is refused while a search is still running, even when rows exist.
            return Items.Count > 0 && !m_Criteria.SearchProcessing;
        }

        public bool CanNavigateToSource()
        {
            return SelectedItem != null && IsCommandEnable;
        }

        public void NavigateToExplorer(IEnumerable<IDbObject> dbObjects)
        {
            if (SelectedItem != null)
            {
                SelectedItem.Navigate();
            }
        }

        public void Clear()
        {
            if (m_Criteria.ObjectSearchMode == ObjectSearchMode.ByName || m_Criteria.ObjectSearchMode == ObjectSearchMode.BySource)
            {
                // When the element type already matches the mode, the same list instance is kept
                // and emptied. Otherwise a new list of the right type replaces it, and subscribers
                // learn of the new list from the Items notification below.
                if (Items is BindingList<LiveSearchResult>)
                {
                    Items.Clear();
                }
                else
                {
                    Items = new BindingList<LiveSearchResult>();
                }
            }
            else if (m_Criteria.ObjectSearchMode == ObjectSearchMode.ByData)
            {
                if (Items is BindingList<CachedSearchResult>)
                {
                    Items.Clear();
                }
                else
                {
                    Items = new BindingList<CachedSearchResult>();
                }
            }
            // This is raised in every case, including when the list was only emptied, so bound
            // views refresh either way.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs("Items"));
            }
           
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Added handlers are combined into the backing delegate that SelectedItem, AddResult
            // and Clear invoke.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion
    }
}

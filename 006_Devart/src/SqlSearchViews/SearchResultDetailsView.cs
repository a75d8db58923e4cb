/*
 * Shows the details pane of an object search by watching a SearchPanelViewModel and switching
 * between a SQL text viewer and a data grid viewer according to the search mode. RefreshViews
 * picks the viewer, sets toolbar hints and visibility, and gives the first viewer the current
 * result item. After that, model property changes update the button states, the viewer content and
 * the found-count label. The toolbar keeps three fixed buttons followed by items that the active
 * viewer supplies. Collapse state is derived from the control's height, and expand or collapse
 * clicks are raised as DetailsHeightChanged for the host to apply.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.ObjectSearch.Panels;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraBars;
namespace SqlSearchViews
{
    internal partial class SearchResultDetailsView : ScalableControl
    {
        /// <summary>
        /// Carries the height the host should give this control: the header row height to collapse,
        /// or the last expanded height to expand.
        /// </summary>
        public event EventHandler<EventArgs<int>> DetailsHeightChanged;
        public event EventHandler ObjectDropped;
        private SearchPanelViewModel model;
        private ResultViewer activeResult;
        /// <summary>
        /// Last height seen while expanded, requested again when the user expands.
        /// </summary>
        private int height;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SearchResultDetailsView()
        {
            // ApplyResources runs after InitializeComponent so the resource texts replace the
            // designer's literal hint and caption, and InitializeImages needs the created buttons.
            InitializeComponent();
            
            ApplyResources();
            InitializeImages();
        }

        public SearchPanelViewModel SearchState
        {
            get { return model; }
            set
            {
                // Detaches from the old model first so it stops driving this view; assigning null
                // only detaches.
                if (model != null)
                {
                    model.PropertyChanged -= model_PropertyChanged;
                }
                model = value;
                if (model != null)
                {
                    model.PropertyChanged += model_PropertyChanged;
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartSearch(string omit, bool findText, bool ignoreCase, bool whole)
        {
            dataViewer.Search(omit, findText, ignoreCase, whole);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshViews()
        {
            // RefreshViews dereferences SearchState without a check, so the property must be set
            // before it is called.
            SearchState.FoundObjectsCount = 0;

            if (SearchState.GetIocContainer() != null)
            {
                IExplorerService serviceInstance = SearchState.GetIocContainer().Resolve<IExplorerService>();
                // With no explorer window, edit and drop are hidden, and nothing in this class
                // shows them again.
                if (serviceInstance.Window != null)
                {
                    btnNavigate.Hint = DbStringsRes.FindInDbExplorerCmdTooltip;
                }
                else
                {
                    btnNavigate.Hint = DbStringsRes.FindInObjectExplorerCmdTooltip;
                    btnEditObject.Visibility = BarItemVisibility.Never;
                    btnDelete.Visibility = BarItemVisibility.Never;
                }
            }

            // The editor hint is used only when the DbObjectEditors feature is registered and the
            // mode is ByName or BySource. ByData gets the data hint, and every other case,
            // including name or source mode without the feature, gets the source hint.
            if (ServiceManager.Container.IsRegistered<IFeature>("DbObjectEditors")
                && (SearchState.ObjectSearchMode == ObjectSearchMode.ByName || SearchState.ObjectSearchMode == ObjectSearchMode.BySource))
            {
                btnEditObject.Hint = DbStringsRes.ButtonEdit_Hint;
            }
            else if (SearchState.ObjectSearchMode == ObjectSearchMode.ByData)
            {
                btnEditObject.Hint = CommonServicesSR.NavigateToDataHint;
            }
            else
            {
                btnEditObject.Hint = CommonServicesSR.NavigateToSourceHint;
            }

            ResultViewer newResult = null;
            // ByName and BySource share sqlViewer, which is given the IoC container as editor
            // context on every refresh. ByData uses dataViewer, and any other mode leaves
            // newResult null.
            if (SearchState.ObjectSearchMode == ObjectSearchMode.ByName || SearchState.ObjectSearchMode == ObjectSearchMode.BySource)
            {
                this.sqlViewer.SetEditorContext(SearchState.GetIocContainer());
                newResult = this.sqlViewer;
            }
            else if (SearchState.ObjectSearchMode == ObjectSearchMode.ByData)
            {
                newResult = this.dataViewer;
            }

            // If the viewer is unchanged, nothing is swapped and the toolbar extras stay as they
            // are.
            if (newResult == this.activeResult)
            {
                return;
            }

            if (this.activeResult != null)
            {
                ((Control) this.activeResult).Hide();
            }
            ((Control) newResult).Show();
            this.UpdateSelectedObject();
            // The current item is pushed only when no viewer was active before. After a switch,
            // the new viewer receives an item only on the next SearchResultItem change.
            if (this.activeResult == null && this.SearchState.SearchResultItem != null)
            {
                newResult.OnReady(this.SearchState.SearchResultItem);
            }
            this.activeResult = newResult;
            // Must follow the assignment of activeResult so that the new viewer's toolbar items
            // are the ones appended.
            this.UpdateMenuItems();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Collapsed means the control is exactly as tall as the 36-pixel header row. For
            // example, Height 36 hides the viewer, while Height 251 shows it and stores 251 in
            // height.
            btnExpandCollapse.Collapsed = Height == (int) this.tlpLayoutPanel.RowStyles[0].Height;
            if (this.activeResult != null)
            {
                ((Control) this.activeResult).Visible = !this.btnExpandCollapse.Collapsed;
            }

            if (!btnExpandCollapse.Collapsed)
            {
                this.height = Height;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // UpdateMenuItems appends nothing while the toolbar has no links, so it runs here as
            // well as from RefreshViews.
            this.UpdateMenuItems();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateMenuItems()
        {
            // The first three links are navigate, edit and drop, and any links after them came
            // from a previous viewer. The new viewer's items are appended only when exactly three
            // remain, and the first of them starts a new group.
            while (this.toolBar.ItemLinks.Count > 3)
            {
                this.toolBar.ItemLinks.RemoveAt(3);
            }
            if (this.toolBar.ItemLinks.Count > 0 && this.activeResult != null)
            {
                BarItem[] barItems = this.activeResult.GetToolBarItems();
                if (barItems.Length > 0 && this.toolBar.ItemLinks.Count == 3)
                {
                    this.toolBar.ItemLinks.AddRange(barItems);
                    this.toolBar.ItemLinks[3].BeginGroup = true;
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeImages()
        {
            // Layout is suspended while images and the tooltip are set so the table lays out once
            // at the end.
            this.tlpLayoutPanel.SuspendLayout();

            barManager.Images = ServiceManager.Images.ImageList;
            btnNavigate.ImageIndex = ServiceManager.Images.GetImageIndex(900);
            btnEditObject.ImageIndex = ServiceManager.Images.GetImageIndex(808);
            btnDelete.ImageIndex = ServiceManager.Images.GetImageIndex(8);

            this.btnSeparateWindows.ToolTip = "Separate windows";
            this.btnSeparateWindows.ImageList = ServiceManager.Images.ImageList;
            this.btnSeparateWindows.ImageIndex = ServiceManager.Images.GetImageIndex(1828);

            this.tlpLayoutPanel.ResumeLayout(true);
            this.tlpLayoutPanel.PerformLayout();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new result item re-evaluates the buttons and then goes to the active viewer. A
            // count change rewrites the label through the format pattern.
            if (string.Equals(e.PropertyName, "SearchResultItem"))
            {
                this.UpdateSelectedObject();
                if (this.activeResult != null)
                {
                    this.activeResult.OnReady(this.SearchState.SearchResultItem);
                }
            }
            else if (string.Equals(e.PropertyName, "FoundObjectsCount"))
            {
                lbTotalObjects.Text = string.Format(CommonServicesSR.SqlSearchFoundMatchesPattern, SearchState.FoundObjectsCount);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateSelectedObject()
        {
            if (SearchState.SearchResultItem != null)
            {
                // Navigate and edit need a data connection; drop also requires HasNoOwner on the
                // item. With no item, all three are disabled.
                btnNavigate.Enabled = btnEditObject.Enabled = SearchState.HasDataConnection();
                btnDelete.Enabled = SearchState.HasDataConnection() && SearchState.SearchResultItem.HasNoOwner;
            }
            else
            {
                btnNavigate.Enabled = btnEditObject.Enabled = btnDelete.Enabled = false;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnNavigate_ItemClick(object sender, ItemClickEventArgs e)
        {
            SearchState.NavigateSelectedResult();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnEditObject_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The viewer's position is updated before navigating to the item's source.
            this.activeResult.UpdatePosition();
            SearchState.SearchResultItem.NavigateToSource();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // ObjectDropped fires only when Drop reports success.
            if (SearchState.SearchResultItem.Drop())
            {
                if (ObjectDropped != null)
                {
                    ObjectDropped(this, EventArgs.Empty);
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnExpandCollapse_ExpandCollapseClick(object sender, HandledEventArgs e)
        {
            if (DetailsHeightChanged != null)
            {
                // When expanded, this requests the header height (36) to collapse; when collapsed,
                // it requests the saved height (e.g. 251). The Collapsed flag changes later, in
                // OnSizeChanged, once the host applies the size.
                DetailsHeightChanged(this, new EventArgs<int>((!btnExpandCollapse.Collapsed) ? (int) this.tlpLayoutPanel.RowStyles[0].Height : this.height));
            }
            e.Handled = true;
        }
    }
}

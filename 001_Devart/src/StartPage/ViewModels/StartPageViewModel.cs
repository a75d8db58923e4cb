/*
 * Backs the start page with bindable lists of data connections and recent files and keeps them in
 * step with shell services. The constructor subscribes to connection, explorer and recent-file
 * events; connection events funnel through RefreshConnections, which rebuilds the list on the
 * right thread and restores the selection, while recent-file changes rebuild RecentItems up to a
 * configured maximum. SelectedConnection works both ways: explorer changes select a matching item,
 * and choosing an item pushes its connection to the explorer. Dispose removes the handlers, and
 * SetFilesHelper must be called before recent items load, because icon lookup uses that helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Mvvm;
using System.Windows.Media;
using Devart.SytaTor;
using Devart.SytaTor.StartPage;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.PluginSystem;
using StartPage.Commands;
using StartPage.Connections;
using ICommand = System.Windows.Input.ICommand;

namespace StartPage.ViewModels
{
    /// <summary>
    /// Represents a view model for the SytaTor start page
    /// </summary>
    internal class StartPageViewModel : DevExpress.Xpf.Mvvm.ViewModelBase, IDisposable, IConnectionPage
    {
        /// <summary>
        /// Default start page constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StartPageViewModel()
        {
            this.NewConnectionCommand = new StartPage.Commands.NewConnectionCommand();
            #region Initializing recent files

            this.SetOpenFileCommand(new StartPage.Commands.OpenFileCommand());

            // May be null. Every later use checks for that, and the connection list then stays
            // empty.
            this.dataConnectionService = ServiceManager.GetService<IDataConnectionService>(); 

            // The explorer service is resolved only when this feature is available, and the same
            // check guards every later access to it in this class.
            if (ServiceManager.Features.IsAvailable(Devart.SytaTor.EntityNames.Service_ExplorerService))
            {
                ServiceManager.Container.Resolve<IExplorerService>().CurrentConnectionChanged += this.OnCurrentConnectionChanged; 
            }

            if (this.dataConnectionService != null)
            {
                this.dataConnectionService.ConnectionAdded += this.OnConnectionListChanged;
                this.dataConnectionService.ConnectionRemoved += this.OnConnectionListChanged;
                this.dataConnectionService.ConnectionRenamed += this.OnConnectionRenamed; 
            }

            // Built after subscribing, so later connection changes still trigger a rebuild, and
            // before the selection sync below, so that lookup has items to match.
            this.UpdateConnections();

            if (ServiceManager.Features.IsAvailable(Devart.SytaTor.EntityNames.Service_ExplorerService))
            {
                // Selects the item whose name matches the explorer's current connection. The
                // sender is null because this call does not come from an event.
                this.OnCurrentConnectionChanged(null, ServiceManager.Container.Resolve<IExplorerService>().CurrentConnection);
            }

            this.RecentFilesService = ServiceManager.GetService<Devart.Shell.IRecentFilesService>();
            if (this.RecentFilesService != null)
            {
                Devart.Shell.IOptionGroup iOptionGroup = ServiceManager.Options.GetOptionGroup(Devart.SytaTor.StudioSR.GroupStartPageRecentFiles);
                if (iOptionGroup != null)
                {
                    // The limit stays 0 when the option group is missing, and the check below
                    // turns that into the default.
                    this.maxRecentCount = (int)iOptionGroup.GetValue(Devart.SytaTor.StudioSR.ParamMaxItemCount);
                }
                // For example, a stored value of 0 or -5, or no option group at all, gives a limit
                // of 20 recent files.
                if (maxRecentCount <= 0)
                {
                    this.maxRecentCount = 20;
                }
                // RecentItems is not filled here. The first load happens in SetFilesHelper, and
                // later loads happen on this event.
                this.RecentFilesService.Changed += this.OnRecentFilesChanged;
            }

            #endregion
        }

        /// <summary>
        /// Disposes the object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            #region Unsubscribing event handlers

            // Each unsubscription is guarded the same way as its subscription, so a service that
            // was absent is simply skipped.
            if (this.RecentFilesService != null)
            {
                this.RecentFilesService.Changed -= this.OnRecentFilesChanged;
                // Nulling the field makes UpdateRecentItems return at once if it is called after
                // disposal.
                this.RecentFilesService = null;
            }

            if (this.dataConnectionService != null)
            {
                this.dataConnectionService.ConnectionAdded -= this.OnConnectionListChanged;
                this.dataConnectionService.ConnectionRemoved -= this.OnConnectionListChanged;
                this.dataConnectionService.ConnectionRenamed -= this.OnConnectionRenamed;
            }

            if (ServiceManager.Features.IsAvailable(Devart.SytaTor.EntityNames.Service_ExplorerService))
            {
                IExplorerService explorerService = ServiceManager.Container.Resolve<IExplorerService>();

                if (explorerService != null)
                {
                    explorerService.CurrentConnectionChanged -= this.OnCurrentConnectionChanged; 
                }
            }

            #endregion
        }

        public IStartPageControl View
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Created on first access and reused afterwards.
                return this.startPageControl ?? (this.startPageControl = new StudioContentControl(this));
            }
        }

        /// <summary>
        /// Returns the recent files helper
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RecentFilesHelper GetFilesHelper()
        {
            return this.recentFilesHelper;
        }

        /// <summary>
        /// Sets the recent files helper and reloads the recent items
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFilesHelper(RecentFilesHelper helper)
        {
            this.recentFilesHelper = helper;
            // Reloads recent items right away, since icon lookup in UpdateRecentItems needs this
            // helper.
            this.UpdateRecentItems();
        }

        /// <summary>
        /// Property RecentItems
        /// </summary>
        public ObservableCollection<RecentFileItem> RecentItems
        {
            // Created lazily, so bindings always get a non-null collection that is later cleared
            // and refilled in place.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.recentItems ?? (this.recentItems = new ObservableCollection<RecentFileItem>()); }
        }

        /// <summary>
        /// Returns the pinned items
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<RecentFileGroup> GetRecentFileGroups() { return this.pinnedItems ?? (this.pinnedItems = new List<RecentFileGroup>()); }

        /// <summary>
        /// Property Connections
        /// </summary>
        public ObservableCollection<ConnectionItem> Connections
        {
            // Lazily created and kept, so the view stays bound to one collection that
            // UpdateConnections clears and refills.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.connections ?? (this.connections = new ObservableCollection<ConnectionItem>()); }
        }

        /// <summary>
        /// Property SelectedConnection
        /// </summary>
        public ConnectionItem SelectedConnection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.selectedConnection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the item that is already selected does nothing, so there is no
                // explorer update and no notification.
                if (this.selectedConnection != value)
                {
                    this.selectedConnection = value;

                    if (ServiceManager.Features.IsAvailable(Devart.SytaTor.EntityNames.Service_ExplorerService))
                    {
                        IExplorerService explorerService = ServiceManager.Container.Resolve<IExplorerService>();

                        // Clearing the selection also sets the explorer's current connection to
                        // null.
                        explorerService.CurrentConnection = value?.GetDataConnection();
                    }

                    this.OnParameterChanged("SelectedConnection");
                }
            }
        }

        /// <summary>
        /// Property NewConnectionCommand
        /// </summary>
        public ICommand NewConnectionCommand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } 

        /// <summary>
        /// Returns the command that opens a recent file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ICommand GetOpenFileCommand()
        {
            return this.openFileCommand;
        }

        /// <summary>
        /// Sets the command that opens a recent file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOpenFileCommand(ICommand command)
        {
            this.openFileCommand = command;
        }

        /// <summary>
        /// Property ConnectionText
        /// </summary>
        public string ConnectionText { [MethodImpl(MethodImplOptions.NoInlining)] get { return Devart.SytaTor.StudioSR.StartPageConnection; } }

        /// <summary>
        /// Property NewConnectionText
        /// </summary>
        public string NewConnectionText { [MethodImpl(MethodImplOptions.NoInlining)] get { return Devart.SytaTor.StudioSR.StartPageCreateConnection; } }

        /// <summary>
        /// Property RecentFilesText
        /// </summary>
        public string RecentFilesText { [MethodImpl(MethodImplOptions.NoInlining)] get { return Devart.SytaTor.StudioSR.StartPageRecentFilesCaption; } }

        /// <summary>
        /// Updates the connections list
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateConnections()
        {
            // Rebuilds the list from scratch. With no connection service the count is 0 and the
            // list ends up empty.
            this.Connections.Clear(); var list = this.dataConnectionService == null ? 0 : this.dataConnectionService.Count;
            if (list > 0)
            {
                for (int i = 0; i < list; i++)
                {
                    IDataConnection connection = this.dataConnectionService[i]; var categoty = connection.CategoryId; (connection.CategoryId).ToString(); System.Drawing.Bitmap link = null;

                    // An image is fetched only for a non-empty category and only when the category
                    // service exists; otherwise the item gets no image.
                    if (categoty != System.Guid.Empty)
                    {
                        Devart.Shell.ICategoryService categoryService = ServiceManager.TryGetService<Devart.Shell.ICategoryService>(); if (categoryService != null)
                        {
                            link = (System.Drawing.Bitmap)(categoryService.GetCategoryImageProvider(connection.Provider).GetImage(categoty));
                        }
                    }

                    // The GDI bitmap is converted to a BitmapSource for WPF binding, and a missing
                    // bitmap leaves Image null.
                    this.Connections.Add(new ConnectionItem(connection) { Name = connection.Name, Image = link != null ? ImageConverter.ToBitmapSource(link) : null});
                }
            }
        }

        /// <summary>
        /// Is called when skin is changed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SkinChanged()
        {
            // Recent-file icons are reloaded, pinned images are cleared and connections are
            // rebuilt, so their category images are fetched again.
            this.UpdateRecentItemImages();
            this.ResetPinnedItemImages();
            this.RefreshConnections();
        }

        #region Start page view

        /// <summary>
        /// Name of the property that changes with the theme of the view
        /// </summary>
        public const string ThemePropertyName = "Theme";

        /// <summary>
        /// Property Pages
        /// </summary>
        public List<TabGroupInfo> Pages { get; } = new List<TabGroupInfo>();

        /// <summary>
        /// Opens the recent item that the view passes
        /// </summary>
        public ICommand DisplayRecentConnection { get { return this.GetOpenFileCommand(); } }

        /// <summary>
        /// Property RssListViewModel
        /// </summary>
        public RssListViewModel RssListViewModel { get; } = new RssListViewModel();

        /// <summary>
        /// Opens the product's home page
        /// </summary>
        public ICommand OpenDevartHomePage { get; } = new OpenLinkCommand("https://www.vendor.example/sytator/sql/studio");

        /// <summary>
        /// Returns the resources of the view's theme
        /// </summary>
        public ResourceDictionary GetViewThemeResources()
        {
            // Always returns a new, empty dictionary.
            return new ResourceDictionary();
        }

        #endregion

        #region Private Implementation

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshConnections()
        {
            System.Action action = this.ReloadConnections;

            // When SyncInvoke reports that an invoke is required, the reload is marshalled through
            // it; otherwise it runs inline on the current thread.
            if (ServiceManager.SyncInvoke.InvokeRequired)
            {
                ServiceManager.SyncInvoke.Invoke(action, null);
            }
            else
            {
                action();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionListChanged(object sender, IDataConnection connection)
        {
            // Added and removed connections both lead to a full rebuild rather than a single
            // insert or delete.
            this.RefreshConnections();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionRenamed(object sender, ConnectionRenamedEventArgs e)
        {
            this.RefreshConnections();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCurrentConnectionChanged(object sender, IDataConnection connection)
        {
            if (connection == null)
            {
                this.SelectedConnection = null;
            }
            else
            {
                // Matches by name, while ReloadConnections matches by reference. With no match the
                // selection becomes null, and with several connections of the same name the first
                // one is chosen.
                this.SelectedConnection = this.Connections.FirstOrDefault(item => item.Name == connection.Name);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRecentFilesChanged(object sender, EventArgs e)
        {
            this.UpdateRecentItems();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRecentItemImages()
        {
            foreach (RecentFileItem o in this.RecentItems)
            {
                // Each icon is rebuilt from the icon index of the file path as a 16 by 16 element,
                // which needs the helper passed to SetFilesHelper.
                int iconIndex = this.GetFilesHelper().GetIconIndexByFileName(o.FilePath);
                string xamlResource = Devart.Shell.ServiceManager.Images.GetXaml(iconIndex, SkinColors.Default);

                o.Image = XamlImage.LoadFrameworkElement(xamlResource, 16, 16);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetPinnedItemImages()
        {
            foreach (var collection in this.GetRecentFileGroups())
            {
                foreach (GroupItem pinnedItem in collection.GetItems())
                {
                    // Pinned images are set to null rather than reloaded.
                    pinnedItem.Image = null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadConnections()
        {
            // The selected data connection is remembered before the list is replaced, because
            // rebuilding creates new ConnectionItem objects.
            var currentConnection = this.SelectedConnection == null ? null : this.SelectedConnection.GetDataConnection();
            try
            {
                this.UpdateConnections();
            }
            finally
            {
                // Runs in finally so the selection is reset even if rebuilding throws. The old
                // connection is found by reference; if it is gone the selection becomes null, and
                // the setter passes that result on to the explorer.
                this.SelectedConnection = this.Connections.FirstOrDefault(item => item.GetDataConnection() == currentConnection);
            }
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRecentItems()
        {
            // Returns before touching RecentItems when there is no service, so the list keeps its
            // current contents.
            if (this.RecentFilesService == null)
            {
                return;
            }

            this.RecentItems.Clear();

            // For example, 35 recent files with a limit of 20 give 20 items, while 3 files give 3.
            int itemCount = Math.Min(this.RecentFilesService.RecentFiles.Length, maxRecentCount);

            for (int i = 0; i < itemCount; i++)
            {
                string path = this.RecentFilesService.RecentFiles[i];
                int iconIndex = this.GetFilesHelper().GetIconIndexByFileName(path);
                FrameworkElement element1 = XamlImage.LoadFrameworkElement(Devart.Shell.ServiceManager.Images.GetXaml(iconIndex, SkinColors.Default), 16, 16);

                RecentFileItem item = new RecentFileItem()
                {
                    FilePath = path,
                    Image = element1,
                    Name = System.IO.Path.GetFileName(path)
                };
                item.SetTemplate("content");
                // Keys run not_pinned_0, not_pinned_1 and so on by position, so they are unique
                // within one rebuild.
                item.SetKey("not_pinned_" + i);
                this.RecentItems.Add(item);
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// The limit on recent items, set in the constructor to the option value or to 20.
        /// </summary>
        private int maxRecentCount;
        private ObservableCollection<RecentFileItem> recentItems;
        /// <summary>
        /// Pinned groups are kept in a lazily created list, which only ResetPinnedItemImages reads
        /// in this class.
        /// </summary>
        private List<RecentFileGroup> pinnedItems;
        private ObservableCollection<ConnectionItem> connections;
        private ConnectionItem selectedConnection;
        private IRecentFilesService RecentFilesService;
        private IDataConnectionService dataConnectionService;
        /// <summary>
        /// Supplied through SetFilesHelper. Both UpdateRecentItems and UpdateRecentItemImages call
        /// into it.
        /// </summary>
        private RecentFilesHelper recentFilesHelper;
        private StudioContentControl startPageControl; 
        private ICommand openFileCommand;
        #endregion
    }
}

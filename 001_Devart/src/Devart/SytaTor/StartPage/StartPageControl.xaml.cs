/*
 * Hosts the start page: assigning ViewModel binds the page and its RSS panel, subscribes to both
 * view models' change events and loads the theme dictionaries. A theme change rebuilds the merged
 * resources, and an RSS text change fades the panel in while it is still transparent. Drags
 * carrying files are converted to Windows Forms drag arguments and forwarded to the shell's main
 * window, whose chosen effect is reported back to WPF.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

using Devart.Shell;
using StartPageViewModel = StartPage.ViewModels.StartPageViewModel;

namespace Devart.SytaTor.StartPage
{
    public partial class StartPageControl : UserControl
    {
        private StartPageViewModel viewModel;
        private readonly DoubleAnimation showRss;
        private readonly Uri unthemedSourceUri;

        public StartPageControl()
        {
            InitializeComponent();

            // The first merged dictionary from XAML supplies the base URI; it is captured here
            // because UpdateResources later clears that collection, and theme paths are resolved
            // relative to it.
            IUriContext dictionary = Resources.MergedDictionaries[0];
            unthemedSourceUri = dictionary.BaseUri;

            // One fade from transparent to opaque over one second, built once and reused each time
            // the RSS panel is revealed.
            showRss = new DoubleAnimation
            {
                From = 0.0,
                To = 1.0,
                Duration = new Duration(TimeSpan.FromSeconds(1.0)),
                AutoReverse = false,
                RepeatBehavior = new RepeatBehavior(1.0)
            };
        }

        #region Properties

        internal StartPageViewModel ViewModel
        {
            get { return viewModel; }
            // Expects a non-null view model with a non-null RssListViewModel; each assignment adds
            // another pair of event handlers to the given view models.
            set
            {
                viewModel = value;
                DataContext = viewModel;
                rssPanel.DataContext = viewModel.RssListViewModel;
                viewModel.RssListViewModel.PropertyChanged += OnRssListViewModelPropertyChanged;
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
                UpdateResources();
            }
        }

        #endregion

        #region Resources

        private void UpdateResources()
        {
            // Rebuilt in the order Common, Controls, then the theme dictionary; on duplicate keys
            // the later dictionary wins, so theme resources override the shared ones.
            Resources.MergedDictionaries.Clear();
            var resourceDictionary = new ResourceDictionary { Source = new Uri(unthemedSourceUri, @"Themes\Common.xaml") };
            Resources.MergedDictionaries.Add(resourceDictionary);

            resourceDictionary = new ResourceDictionary { Source = new Uri(unthemedSourceUri, @"Themes\Controls.xaml") };
            Resources.MergedDictionaries.Add(resourceDictionary);

            Resources.MergedDictionaries.Add(ViewModel.GetViewThemeResources());
        }

        #endregion

        private void BtnDevart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.OpenDevartHomePage.Execute(null);
        }

        private void BtnDevart_KeyDown(object sender, KeyEventArgs e)
        {
            // Space and Return act like a click for keyboard users; other keys do nothing.
            if ((e.Key == Key.Space) || (e.Key == Key.Return))
                ViewModel.OpenDevartHomePage.Execute(null);
        }

        private void OnRssListViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Opacity 0 means the panel has not been faded in yet; the finished animation holds it
            // at 1, so later RSS updates leave it as it is.
            if ((e.PropertyName == "RssString") && (rssPanel.Opacity == (double)0))
            {
                rssPanel.Visibility = Visibility.Visible;
                rssPanel.BeginAnimation(OpacityProperty, showRss);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StartPageViewModel.ThemePropertyName)
                UpdateResources();
        }

        #region Drag & Drop

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Skipped if a child already handled the event. Files go to the main window's drop
            // target, whose chosen Effect is cast back to the WPF enum before the event is marked
            // handled; non-file data returns early and leaves the event unhandled.
            if (!e.Handled)
            {
                var drgevent = GetDragEvent(e);
                if (drgevent == null)
                    return;

                ((System.Windows.Forms.IDropTarget)ServiceManager.MainWindow).OnDragEnter(drgevent);
                e.Effects = (DragDropEffects)drgevent.Effect;
                e.Handled = true;
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (!e.Handled)
            {
                var drgevent = GetDragEvent(e);
                if (drgevent == null)
                    return;

                ((System.Windows.Forms.IDropTarget)ServiceManager.MainWindow).OnDragOver(drgevent);
                e.Effects = (DragDropEffects)drgevent.Effect;
                e.Handled = true;
            }

        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            if (!e.Handled)
            {
                var drgevent = GetDragEvent(e);
                if (drgevent == null)
                    return;

                ((System.Windows.Forms.IDropTarget)ServiceManager.MainWindow).OnDragLeave(drgevent);
                e.Effects = (DragDropEffects)drgevent.Effect;
                e.Handled = true;
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            if (!e.Handled)
            {
                var drgevent = GetDragEvent(e);
                if (drgevent == null)
                    return;

                ((System.Windows.Forms.IDropTarget)ServiceManager.MainWindow).OnDragDrop(drgevent);
                e.Effects = (DragDropEffects)drgevent.Effect;
                e.Handled = true;
            }

        }

        private System.Windows.Forms.DragEventArgs GetDragEvent(DragEventArgs e)
        {
            // Only file-drop data is converted; anything else yields null, and every caller then
            // leaves the event to default handling.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == false)
                return null;

            // The new data object receives only the file list, so other formats in the original
            // drag data are not passed on.
            var dataObject = new System.Windows.Forms.DataObject();
            dataObject.SetData(System.Windows.DataFormats.FileDrop, e.Data.GetData(System.Windows.DataFormats.FileDrop));

            // Key state is passed as 0, and coordinates are relative to this control and truncated
            // to whole pixels: a point at 12.7, 40.2 becomes 12, 40.
            return new System.Windows.Forms.DragEventArgs(dataObject, 0,
                (int)e.GetPosition(this).X, (int)e.GetPosition(this).Y,
                (System.Windows.Forms.DragDropEffects)e.AllowedEffects, (System.Windows.Forms.DragDropEffects)e.Effects);
        }

        #endregion
    }
}

/*
 * Builds the studio start page content from a view model set as DataContext before the XAML loads.
 * On initialization it creates one header button per tab group, styled from resources, and selects
 * the first; selecting a header unchecks the rest and shows its commands in the command list.
 * Mouse-up on the recent list runs the recent-connection command for the selected item, and
 * mouse-down on a command item runs that item's command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Devart.SytaTor.PluginSystem;
using Devart.SytaTor.StartPage.ViewModels.CommandViewModels;
using StudioStartPageViewModel = StartPage.ViewModels.StartPageViewModel;

namespace Devart.SytaTor.StartPage
{
    public partial class StudioContentControl : UserControl, IStartPageControl
    {
        public StudioContentControl(object viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
            lbxRecentItems.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnLbxRecentItemsLeftMouseButtonUp));
            // Passing true runs the handler even after the ListBoxItem has marked the left
            // mouse-down handled while selecting itself.
            lbxCommands.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnLbxCommandsLeftMouseButtonDown), true);
           
            Margin = new Thickness(0, -30, 0, 0);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The cast requires the view model given to the constructor to be a
            // StartPageViewModel.
            foreach (TabGroupInfo tabInfo in ((StudioStartPageViewModel)DataContext).Pages)
            {
                TabHeaderButton headerBtn = new TabHeaderButton();
                headerBtn.Caption = tabInfo.Caption;
                headerBtn.ImageNormal = tabInfo.Image;
                headerBtn.ImageHot = tabInfo.ImageHot;
                headerBtn.Name = tabInfo.Name;
                headerBtn.Style = (Style)FindResource("TabHeaderButton");
                headerBtn.Click += OnHeaderButtonClick;
                headerBtn.TabInfo = tabInfo;
                pnTabHeader.Children.Add(headerBtn);
            }

            // Indexes the first child, so Pages must yield at least one tab group or this call
            // throws.
            OnHeaderButtonClick(pnTabHeader.Children[0], new RoutedEventArgs());
        }

        private void OnHeaderButtonClick(object sender, RoutedEventArgs e)
        {
            TabHeaderButton headerBtn = (TabHeaderButton)sender;
            foreach (var item in pnTabHeader.Children)
            {
                TabHeaderButton button = item as TabHeaderButton;
                if (button != null)
                    button.Checked = false;
            }
            headerBtn.Checked = true;
            lbxCommands.ItemsSource = headerBtn.TabInfo.CommandViewModels;
        }

        private void OnLbxRecentItemsLeftMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (StudioStartPageViewModel)DataContext;
            if (viewModel.DisplayRecentConnection.CanExecute(null) && lbxRecentItems.SelectedItem != null)
            {
                viewModel.DisplayRecentConnection.Execute(lbxRecentItems.SelectedItem);
            }
        }

        private void OnLbxCommandsLeftMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the clicked visual to its containing ListBoxItem; a click on empty list space
            // finds none and does nothing.
            ListBoxItem item = ItemsControl.ContainerFromElement((ListBox)sender, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item != null)
            {
                BaseCommandViewModel viewModel = (BaseCommandViewModel)item.DataContext;
                if (viewModel.ExecuteCommand.CanExecute(null))
                    viewModel.ExecuteCommand.Execute(null);
            }
        }
    }
}

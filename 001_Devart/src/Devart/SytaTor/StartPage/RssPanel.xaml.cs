/*
 * Code-behind for a panel whose close button collapses it, taking it out of layout until made
 * visible again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Devart.SytaTor.StartPage
{
    public partial class RssPanel : UserControl
    {
        public RssPanel()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}

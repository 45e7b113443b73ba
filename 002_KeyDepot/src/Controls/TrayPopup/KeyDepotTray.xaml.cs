/*
 * Search popup for the tray. A search from Return or the search icon goes to TrayPopupViewModel
 * and reveals the result list and reset icon. Reset empties the field, clears the filter and hides
 * both again. The expand button carries a non-empty search over to the main window and
 * SecuListViewModel, restores the main window, then resets the tray the same way as the reset
 * icon. Instance holds the most recently constructed control.
 */
namespace KeyDepot.Controls.TrayPopup
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using KeyDepot.ViewModel;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Interaction logic for KeyDepotTray.xaml
    /// </summary>
    public partial class KeyDepotTray : UserControl
    {
        public static KeyDepotTray Instance { get; set; }

        public KeyDepotTray()
        {
            InitializeComponent();
            Instance = this;
        }

        private void Search_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Handling the key keeps Return from reaching other handlers; with empty text
                // nothing is searched or shown.
                e.Handled = true;
                if (SearchField.Text.Length > 0)
                {
                    TrayPopupViewModel.Instance.SearchByName(SearchField.Text);
                    SearchReset.Visibility = Visibility.Visible;
                    PasswordList.Visibility = Visibility.Visible;
                }
            }
        }

        private void SearchIcon_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Unlike the Return path, the icon searches even when the field is empty.
            TrayPopupViewModel.Instance.SearchByName(SearchField.Text);
            SearchReset.Visibility = Visibility.Visible;
            PasswordList.Visibility = Visibility.Visible;
        }

        private void SearchReset_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SearchField.Text = "";
            TrayPopupViewModel.Instance.ResetFilter();
            SearchReset.Visibility = Visibility.Hidden;
            // Collapsed rather than Hidden, so the empty list takes no space in the popup.
            PasswordList.Visibility = Visibility.Collapsed;
        }

        private void PasswordList_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Handling the request stops the list from scrolling items into view on its own, for
            // example when they get focus.
            e.Handled = true;
        }

        private void ExpandButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (SearchField.Text.Length > 0)
            {
                // The main window gets the same text, reset icon and list filter before it is
                // shown.
                KeyDepot.Controls.Windows.MainWindow.Instance.SearchField.Text = SearchField.Text;
                KeyDepot.Controls.Windows.MainWindow.Instance.SearchReset.Visibility = Visibility.Visible;
                SecuListViewModel.Instance.SearchByName(SearchField.Text);
            }
            // After restoring the main window, the tray's own search is cleared so it starts empty
            // next time.
            Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
            SearchField.Text = "";
            TrayPopupViewModel.Instance.ResetFilter();
            SearchReset.Visibility = Visibility.Hidden;
            PasswordList.Visibility = Visibility.Collapsed;
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using KeyDepot.CoreClasses;
using AbCommons.Internet;

namespace KeyDepot.Controls.UserControls
{
    /// <summary>
    /// Interaction logic for SecuListBox.xaml
    /// </summary>
    public partial class SecuListBox : UserControl
    {
        public SecuListBox()
        {
            InitializeComponent();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {            
         }

        /// <summary>
        /// Wired to every ListViewItem by the EventSetter in the item container style, so it runs
        /// for each item rather than once for the whole list.
        /// </summary>
        private void PasswordList_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Do not allow Scrollview to apply standard "BringIntoView" to listview element when user select some (e.g. by up and down buttons)
            // A value of True tells WPF that we handled the request, and it doesn't need to look for other handlers
            e.Handled = true;
        }
    }
}

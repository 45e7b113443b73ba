/*
 * Sorts the category list's default collection view by each item's "position" property, ascending,
 * and swallows bring-into-view requests that come from the list.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;

namespace KeyDepot.Controls.UserControls {
    /// <summary>
    /// Interaction logic for SecuCategoryListBox.xaml
    /// </summary>
  public partial class SecuCategoryListBox : UserControl {
        public SecuCategoryListBox() {
            InitializeComponent();
            var view = (CollectionView)CollectionViewSource.GetDefaultView(CategoryList.ItemsSource);
            view.SortDescriptions.Add(new SortDescription("position", ListSortDirection.Ascending));
        }

      private void CategoryList_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
        // Marking the request handled stops it from scrolling any enclosing container.
        e.Handled = true;
      }

    }
}

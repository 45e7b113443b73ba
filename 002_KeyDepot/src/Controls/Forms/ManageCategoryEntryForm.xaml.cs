/*
 * Code-behind for a category management control that publishes its newest instance through a
 * static property, sorts its category list by each item's position value, and lets other code
 * re-sort that list or clear the name box.
 */
using System.Windows.Controls;
using System.Windows.Data;
using KeyDepot.CoreClasses;
using KeyDepot.Controls.Request;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Interaction logic for ManageCategoryEntryForm.xaml
    /// </summary>
    public partial class ManageCategoryEntryForm : UserControl
    {
        public static ManageCategoryEntryForm Instance { get; set; }
        
        public ManageCategoryEntryForm()
        {
            InitializeComponent();
            // Each new form overwrites this, so Instance always points to the most recently
            // constructed form.
            Instance = this;
            // The sort goes on the default view that WPF shares for this ItemsSource collection,
            // and RefreshList re-applies it after position values change.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(this.CategoryList.ItemsSource);
            view.SortDescriptions.Add(new System.ComponentModel.SortDescription("position", System.ComponentModel.ListSortDirection.Ascending));
          }

        public void RefreshList()
        {
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(this.CategoryList.ItemsSource);
            view.Refresh();
        }

        public void ClearCategoryName()
        {
            this.CategoryName.Text = "";
        }
    }
}

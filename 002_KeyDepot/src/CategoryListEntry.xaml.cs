/*
 * Code-behind for one category row, whose DataContext must be a CategoryEntry; a left click makes
 * that category the only active one and passes its id to the password list view model as both
 * filter and active category.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.ViewModel;
using KeyDepot.Controls;
using KeyDepot.CoreClasses;

namespace KeyDepot
{
    /// <summary>
    /// Interaction logic for CategoryListEntry.xaml
    /// </summary>
    public partial class CategoryListEntry : UserControl
    {
        public CategoryListEntry()
        {
            InitializeComponent();
        }

        private void CategoryEntry_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
	        // Reset runs before the clicked entry is flagged, so it cannot undo that flag.
	        SecuCategoryListViewModel.Instance.SetUnActiveToAllCategory();
	        // The cast throws if the DataContext is not a CategoryEntry.
	        CategoryEntry clickedCategory = (CategoryEntry)DataContext;
			clickedCategory.active = true;
			SecuListViewModel.Instance.SetFilterCategory(clickedCategory.category_id);
			SecuListViewModel.Instance.SetActiveCategory(clickedCategory.category_id);
        }
    }
}

/*
 * Holds the category entries shown in the UI, taken from MainList.GetCategoryList when the view
 * model is constructed. Instance exposes the last constructed instance. SetUnActiveToAllCategory
 * clears the active flag on every entry of whichever collection is current.
 */
using System.Collections.ObjectModel;
using AbSettings;
using KeyDepot.CoreClasses;

namespace KeyDepot.ViewModel
{
    class SecuCategoryListViewModel : ViewModelBase
    {
        public static SecuCategoryListViewModel _instance;

        public static SecuCategoryListViewModel Instance
        {
            get { return _instance; }
        }

        private ObservableCollection<CategoryEntry> _categoryEntries = new ObservableCollection<CategoryEntry>();
        public ObservableCollection<CategoryEntry> CategoryEntries
        {
            get { return _categoryEntries; }
            set
            {
                // Replacing the collection also changes what SetUnActiveToAllCategory iterates.
                _categoryEntries = value;
                InvokePropertyChanged("CategoryEntries");
            }

        }
        public void SetUnActiveToAllCategory()
        {
            foreach (var category in _categoryEntries)
            {
                category.active = false;
            }
        }


        public SecuCategoryListViewModel() 
        {
            // Each new instance overwrites the static reference, so Instance always points to the
            // most recent one.
            _instance = this;
            _categoryEntries = Model.MainList.Instance.GetCategoryList();
        }

          
    }
}

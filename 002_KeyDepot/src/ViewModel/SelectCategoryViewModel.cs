/*
 * Commands for the category selection window. Each one works through
 * SelectCategoryWindow.Instance, so that window must be open while any of them runs. SaveCategory
 * copies the chosen category's id and name onto the window's PasswordEntry.
 * CreateNewCategoryAndSaveIt asks for a name, builds a category, adds it to the category list and
 * assigns it. Both close the window when they succeed.
 */
using System.Windows;
using System.Windows.Input;
using KeyDepot.Model;
using AbGui.Commands;
using KeyDepot.Controls.Windows;
using KeyDepot.Controls.Request;
using AbSettings;
using AbCommons;
using System.Windows.Controls;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using Metsys.Bson;

namespace KeyDepot.ViewModel
{
    class SelectCategoryViewModel: ViewModelBase
    {
        public ICommand AbortCmd
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    SelectCategoryWindow.Instance.Close();
                });
            }
        }

        public ICommand SaveCategory
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    ComboBox categoryBox = SelectCategoryWindow.Instance.SelectCategory;

                    // With nothing selected, an error box appears and the window stays open for
                    // another choice.
                    if (categoryBox.SelectedItem == null)
                    {
                        WPFMessageBox.Show(
                             Language.Instance.CategorySelectWindow_ErrorMSG,
                             Language.Instance.CategorySelectWindow_ErrorMSG,
                             WPFMessageBoxImage.Error);
                        return;
                    }
                    CategoryEntry entry = (CategoryEntry)SelectCategoryWindow.Instance.SelectCategory.SelectedValue;
                    SelectCategoryWindow.Instance.PasswordEntry.category_id = entry.category_id;
                    SelectCategoryWindow.Instance.PasswordEntry.category_name = entry.category_name;
                    SelectCategoryWindow.Instance.Close();
                });
            }
        }

        public ICommand CreateNewCategoryAndSaveIt
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    string name = NewCategoryNameWindow.Prompt();

                    // A cancelled or empty name does nothing and leaves the window open.
                    if (name != null && name.Length > 0)
                    {
                        CategoryEntry categoryEntry = new CategoryEntry();
                        // The version is one above the safe's version. The position is 1-based
                        // after the existing categories, so with 4 categories the new one gets 5.
                        // The id is a new ObjectId turned into a string.
                        categoryEntry.version = MainList.Instance.MainObject._safeEntry.version + 1; 
                        categoryEntry.category_id = (string)ObjectId.NewObjectId();
                        categoryEntry.category_name = name;
                        categoryEntry.passwordEntries = 0;
                        categoryEntry.position = MainList.Instance.MainObject._categoryEntries.Count + 1;
                        categoryEntry.safe_id = MainList.Instance.MainObject._safeEntry.safe_id; 

                        // Marks the safe as changed locally.
                        MainList.Instance.MainObject._safeEntry.localChange = true; 

                        // The category goes into SecuCategoryListViewModel's collection rather
                        // than through MainList.AddCategoryEntry, so the localChange line above is
                        // the only change marker set here.
                        SecuCategoryListViewModel.Instance.CategoryEntries.Add(categoryEntry);
                        SecuCategoryListViewModel.Instance.InvokePropertyChanged("CategoryEntry"); 

                        SelectCategoryWindow.Instance.PasswordEntry.category_id = categoryEntry.category_id;
                        SelectCategoryWindow.Instance.PasswordEntry.category_name = name;

                        // Only the id is copied to the entry form's PasswordEntry; its category
                        // name is not set here.
                        PasswordEntryFormViewModel.Instance.PasswordEntry.category_id = categoryEntry.category_id;
                        
                        SelectCategoryWindow.Instance.Close();
                    }
                });
            }
        }
    }
}

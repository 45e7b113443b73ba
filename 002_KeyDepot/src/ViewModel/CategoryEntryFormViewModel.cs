using System;
using System.Collections.Generic;
using System.Linq;
using AbSettings;
using AbGui.Commands;
using KeyDepot.Controls;
using KeyDepot.Controls.Forms;
using KeyDepot.Controls.Request;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using Metsys.Bson;
using System.Windows.Input;
using KeyDepot.Utils;

namespace KeyDepot.ViewModel
{
    /// <summary>
    /// Edits the category list of the open safe. Every change sets the touched entries' version to
    /// the safe version + 1 and raises the safe's localChange flag, which is what marks it for
    /// syncing.
    /// </summary>
    class CategoryEntryFormViewModel : ViewModelBase
    {

        #region Properies

        /// <summary>
        /// Gets/sets the name of new CategoryEntry
        /// </summary>
        public string CategoryEntry
        {
            get
            {
                return _categoryEntry;
            }
            set
            {
                _categoryEntry = value;
                InvokePropertyChanged("CategoryEntry");
            }
        }
        #endregion Properies

        #region Constructor

        public CategoryEntryFormViewModel()
        {

        }

        #endregion Constructor

        #region Commands

        /// <summary>
        /// Calls the SaveCategory Methode to add a new CategoryEntry
        /// </summary>
        public ICommand SaveCategory
        {
            get
            {
                return new DelegateCommand((param) =>
                {
                    // Null or empty names are ignored without any message.
                    if (!(_categoryEntry == null) && _categoryEntry.Length > 0)
                    {
                        CategoryEntry entry = new CategoryEntry();
                        // One above the current safe version marks the entry as changed since the
                        // last sync. With a safe at version 7, the new entry gets 8.
                        entry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                        // The id is a new BSON ObjectId converted to a string. Passwords and
                        // deletedCategories refer to categories by this id, not by name.
                        entry.category_id = (string)ObjectId.NewObjectId();
                        entry.category_name = _categoryEntry;
                        entry.passwordEntries = 0;
                        // Positions are 1-based and run without gaps, so the new entry goes last.
                        // With 3 categories it gets position 4.
                        entry.position = MainList.Instance.MainObject._categoryEntries.Count + 1;
                        entry.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                        // Without this flag the addition is not picked up as a local change to
                        // sync.
                        MainList.Instance.MainObject._safeEntry.localChange = true;
                        SecuCategoryListViewModel.Instance.CategoryEntries.Add(entry);
                        SecuCategoryListViewModel.Instance.InvokePropertyChanged("CategoryEntry");
                        ManageCategoryEntryForm.Instance.ClearCategoryName();
                    }
                });
            }
        }
        #endregion Commands

        #region Methodes

        /// <summary>
        /// Delete the given CategoryEntry
        /// </summary>
        /// <param name="entry">CategoryEntry to delete</param>
        void DeleteCategory(CategoryEntry entry)
        {
            if (!(entry == null))
            {
                WPFMessageBoxResult result = WPFMessageBox.Show(Language.Instance.CategoryDelete,
                Language.Instance.CategoryDelete_part1 + entry.category_name + Language.Instance.CategoryDelete_part2,
                WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Question);

                if (result == WPFMessageBoxResult.Yes)
                {
                    // Closes the gap left by the deleted entry. With positions 1..5 and entry 3
                    // deleted, 4 and 5 become 3 and 4. The deleted entry is not matched because
                    // the test is strictly greater.
                    IEnumerable<CategoryEntry> upperEntries =
                        MainList.Instance.MainObject._categoryEntries.Where(x => x.position > entry.position);

                    // The Where query is lazy and runs during this loop, so it sees the list
                    // before the Remove below.
                    foreach (CategoryEntry upperEntry in upperEntries)
                    {
                        upperEntry.position = upperEntry.position - 1;
                        upperEntry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    }

                    // Passwords in the deleted category are kept but left without a category. Both
                    // the id and the name are cleared.
                    IEnumerable<PasswordEntry> passwords =
                        MainList.Instance.MainObject._passwordEntries.Where(x => x.category_id == entry.category_id);
                    foreach (PasswordEntry pwEntry in passwords)
                    {
                        pwEntry.category_id = null;
                        pwEntry.category_name = null;
                    }

                    MainList.Instance.MainObject._safeEntry.localChange = true;
                    // The id is recorded so the deletion can be synced as well. Removing the entry
                    // alone would leave nothing behind to send.
                    MainList.Instance.MainObject._safeEntry.deletedCategories.Add(entry.category_id);
                    MainList.Instance.MainObject._categoryEntries.Remove(entry);
                    ManageCategoryEntryForm.Instance.RefreshList();
                }
            }
            else
            {
                // Reached when the command parameter is null.
                WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.NoCategorySelected);
            }
        }

        /// <summary>
        /// Changes the Name of the given CategoryEntry
        /// </summary>
        /// <param name="entry">CategoryEntry to Change</param>
        void EditCategory(CategoryEntry entry)
        {
            // As in delete, no selected category gives a message instead of an edit.
            if (entry == null)
            {
                WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.NoCategorySelected);
                return;
            }
            // A null or empty result from the prompt leaves the name unchanged.
            string newName = EditCategoryNameWindow.Prompt(entry.category_name);
            if (newName != null && newName.Length > 0)
            {
                // Looks the entry up by id in the main list, so the change lands on the stored
                // entry rather than only on the passed instance.
                CategoryEntry storedEntry =
                  MainList.Instance.MainObject._categoryEntries.SingleOrDefault(x => x.category_id == entry.category_id);
                if (storedEntry != null)
                {
                    storedEntry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    storedEntry.category_name = newName;
                    MainList.Instance.MainObject._safeEntry.localChange = true;
                    ManageCategoryEntryForm.Instance.RefreshList();
                }
            }
        }

        /// <summary>
        /// Moves the CategoryEntry given CategoryEntry one position up
        /// </summary>
        /// <param name="entry">CategoryEntry to move upwards</param>
        void UpCategory(CategoryEntry entry)
        {
            // Position 1 is the top, so the top entry does not move. Without a selected category
            // nothing moves.
            if (entry != null && entry.position > 1)
            {
                try
                {
                    // SingleOrDefault throws if two entries share the target position. The
                    // exception is caught and logged below, and the list is refreshed anyway.
                    CategoryEntry neighbour =
                    MainList.Instance.MainObject._categoryEntries.SingleOrDefault(x => x.position == entry.position - 1);
                    if (neighbour != null)
                    {
                        // Swap: the neighbour above moves down into this entry's slot. Both
                        // entries get a new version so both positions sync.
                        neighbour.position = neighbour.position + 1;
                        neighbour.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    }
                    // The entry moves up even if no neighbour was found at the position above.
                    entry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    entry.position = entry.position - 1;
                    MainList.Instance.MainObject._safeEntry.localChange = true;
                }
                catch (Exception ex)
                {
                    G.log("Something goes wrong with the to Up the Category. Error:" + ex.GetBaseException());
                }
                ManageCategoryEntryForm.Instance.RefreshList();
            }
        }

        /// <summary>
        /// Moves the CategoryEntry given CategoryEntry one position down
        /// </summary>
        /// <param name="entry">CategoryEntry to move down</param>
        void DownCategory(CategoryEntry entry)
        {
            // An entry whose position equals the count is last, so it does not move down.
            if (entry != null && MainList.Instance.MainObject._categoryEntries.Count != entry.position)
            {
                try
                {
                    // Mirror of UpCategory: the neighbour below moves up and this entry moves
                    // down.
                    CategoryEntry neighbour =
                    MainList.Instance.MainObject._categoryEntries.SingleOrDefault(x => x.position == entry.position + 1);
                    if (neighbour != null)
                    {
                        neighbour.position = neighbour.position - 1;
                        neighbour.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    }
                    entry.position = entry.position + 1;
                    entry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                    MainList.Instance.MainObject._safeEntry.localChange = true;
                }
                catch (Exception ex)
                {
                    G.log("Something goes wrong with the to Down the Category. Error:" + ex.GetBaseException());
                }
                ManageCategoryEntryForm.Instance.RefreshList();
            }
        }

        #endregion Methodes

        #region Fields

        /// <summary>
        /// Gets/sets CategoryEntry name
        /// </summary>
        string _categoryEntry;

        #endregion Fields
        #region Commands

        /// <summary>
        /// Back with the FormSwitcher to Overview Page
        /// </summary>
        public ICommand BackToOverview
        {
            get
            {
                return new DelegateCommand((param) => {

                    MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(),
                        AbGui.FormSwitcher.MoveingTypes.FadeIn);

                });
            }
        }

        /// <summary>
        /// Calls the DoDeleteCategory Methode to delete the given CategoryEntry
        /// </summary>
        public ICommand DeleteCategoryCmd
        {
            get
            {
                if (_deleteCategoryCmd == null)
                {
                    // Created once and cached, so bindings always get the same command instance.
                    _deleteCategoryCmd = new RelayCommand((o) => { DoDeleteCategory(o); });
                }
                return _deleteCategoryCmd;
            }
        }

        /// <summary>
        /// Calls the DeleteCategory method to delete the given CategoryEntry
        /// </summary>
        /// <param name="entry">object param</param>
        private void DoDeleteCategory(object entry)
        {
            // A null parameter passes the cast and reaches DeleteCategory's null check. Any other
            // type throws InvalidCastException.
            DeleteCategory((CategoryEntry)entry);
        }

        /// <summary>
        /// Calls the DoEditCategory Methode to edit the name of the given CategoryEntry
        /// </summary>
        public ICommand EditCategoryCmd
        {
            get
            {
                if (_editCategoryCmd == null)
                {
                    // The parameter is cast here; as in delete, EditCategory itself handles a null
                    // entry.
                    _editCategoryCmd = new RelayCommand((o) => { DoEditCategory((CategoryEntry)o); });
                }
                return _editCategoryCmd;
            }
        }

        /// <summary>
        /// Calls the EditCategory method to change the name of the given CategoryEntry
        /// </summary>
        /// <param name="entry">CategoryEntry param</param>
        private void DoEditCategory(CategoryEntry entry)
        {
            EditCategory(entry);
        }

        /// <summary>
        /// Calls the DoUpCategory Methode to move the given CategoryEntry one position up
        /// </summary>
        public ICommand UpCategoryCmd
        {
            get
            {
                if (_upCategoryCmd == null)
                {
                    _upCategoryCmd = new RelayCommand((o) => { DoUpCategory((CategoryEntry)o); });
                }

                return _upCategoryCmd;
            }
        }

        /// <summary>
        /// Calls the UpCategory method to move the given CategoryEntry one position up
        /// </summary>
        /// <param name="entry">CategoryEntry param</param>
        private void DoUpCategory(CategoryEntry entry)
        {
            UpCategory(entry);
        }

        /// <summary>
        /// Calls the DoDownCategory method to move the given CategoryEntry one position down
        /// </summary>
        public ICommand DownCategoryCmd
        {
            get
            {
                if (_downCategoryCmd == null)
                {
                    _downCategoryCmd = new RelayCommand((o) => { DoDownCategory((CategoryEntry)o); });
                }

                return _downCategoryCmd;
            }
        }

        /// <summary>
        /// Calls the DownCategory method to move the given CategoryEntry one position down
        /// </summary>
        /// <param name="entry">CategoryEntry param</param>
        private void DoDownCategory(CategoryEntry entry)
        {
            DownCategory(entry);
        }
        #endregion Commands

        #region Commands fields
        /// <summary>
        /// Relay instances for commands
        /// </summary>
        private RelayCommand _deleteCategoryCmd;
        private RelayCommand _editCategoryCmd;
        private RelayCommand _upCategoryCmd;
        private RelayCommand _downCategoryCmd;

        #endregion Commands fields

    }
}

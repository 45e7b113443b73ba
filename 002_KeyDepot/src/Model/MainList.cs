using AbCommons.Enums;
using AbGui;
using AbGui.FormSwitcher;
using AbSettings;
using KeyDepot.Controls.Forms;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using KeyDepot.IO;
using KeyDepot.IO.Network;
using KeyDepot.KeyDepotRestInterface;
using KeyDepot.Utils;
using Metsys.Bson;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace KeyDepot.Model
{
    /// <summary>
    /// Holds the in-memory safe; every mutating method except SwapCategoryEntries flags a pending
    /// sync change.
    /// </summary>
    public class MainList: ViewModelBase
    {
        private static MainList _instance; 

        public static MainList Instance
        {
            get
            {
                return _instance; 
            }
        }

        /// <summary>
        /// The first instance created becomes Instance; later instances get their own MainObject
        /// but never replace it.
        /// </summary>
        public MainList()
        {
            if (_instance == null)
            {
                _instance = this; 
            }

            MainObject = new MainObject(); 
        }

        public MainObject MainObject { get; set; }

        /// <summary>
        /// Replaces the stored entry whose id matches the entry form's current PasswordEntry; if
        /// none matches, index is -1 and the indexer throws.
        /// </summary>
        public void UpdateUser(UserEntry userEntry)
        { 
            MainObject._userEntry = userEntry;

            int index = MainObject._passwordEntries.FindIndex(x => x.password_id == PasswordEntryView.DataContext<PasswordEntryFormViewModel>().PasswordEntry.password_id);

            MainObject._passwordEntries[index] = PasswordEntryView.DataContext<PasswordEntryFormViewModel>().PasswordEntry;

            SecuSaverSync.SetHasChange();
        }

        public ObservableCollection<PasswordEntry> GetPasswordList()
        {
            return MainObject._passwordEntries; 
        }

        public UserEntry GetUserEntry()
        {
            return MainObject._userEntry;
        }

        #region password
        public void AddPasswordEntry(PasswordEntry newPasswordEntry)
        {
            MainObject._passwordEntries.Add(newPasswordEntry);

            SecuSaverSync.SetHasChange();
        }

        public void DeletePasswordEntry(PasswordEntry deletePasswordEntry)
        {
            // When no id matches, cs is null and Remove simply returns false, yet a change is
            // still flagged.
            PasswordEntry cs = MainObject._passwordEntries.FirstOrDefault<PasswordEntry>(s => s.password_id == deletePasswordEntry.password_id);
            MainObject._passwordEntries.Remove(cs);

            SecuSaverSync.SetHasChange();
        }

        public void SwapPasswordEntries(PasswordEntry editetPasswordEntry)
        {
            // FindIndex returns -1 for an unknown id, so the assignment below throws instead of
            // appending.
            int index = MainObject._passwordEntries.FindIndex(x => x.password_id == editetPasswordEntry.password_id);
            MainObject._passwordEntries[index] = editetPasswordEntry;

            SecuSaverSync.SetHasChange();
        }
        #endregion

        #region category
        public void AddCategoryEntry(CategoryEntry newCategoryEntry)
        {
            MainObject._categoryEntries.Add(newCategoryEntry);

            SecuSaverSync.SetHasChange();
       }

        public void DeleteCategoryEntry(CategoryEntry deleteCategoryEntry)
        {
            CategoryEntry cs = MainObject._categoryEntries.FirstOrDefault<CategoryEntry>(s => s.category_id == deleteCategoryEntry.category_id);
            MainObject._categoryEntries.Remove(cs);

            SecuSaverSync.SetHasChange();
        }

        /// <summary>
        /// Unlike the other edits this does not call SetHasChange, so a rename alone is not flagged
        /// for sync.
        /// </summary>
        public void SwapCategoryEntries(CategoryEntry editetCategoryEntry)
        {
            int index = MainObject._categoryEntries.FindIndex(x => x.category_id == editetCategoryEntry.category_id);
            MainObject._categoryEntries[index] = editetCategoryEntry;
        }



        #endregion
    }
}

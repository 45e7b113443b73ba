/*
 * View model for the password list screen. It exposes the entries on display, their count, the
 * test-version add limit, and commands that switch forms through MainModel's FormSwitcher or open
 * modal dialogs. The constructor binds to MainList.Instance's collections, so the safe must be
 * loaded before construction, and the first instance becomes the static Instance.
 * SetFilterCategory and SearchByName swap PasswordEntries for a filtered copy, and ResetFilter
 * brings back MainList's own collection. PasswordCount always counts MainList's full list, not the
 * filtered view.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AbCommons;
using AbGui;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using Metsys.Bson;
using AbGui.Commands;
using AbGui.FormSwitcher;
using KeyDepot.Controls.Forms;
using KeyDepot.Controls.Windows;
using System.Windows.Controls;
using KeyDepot.Controls;
using KeyDepot.CustomDialog;
using AbCommons.Enums;

namespace KeyDepot.ViewModel
{
    class SecuListViewModel: ViewModelBase
    {
        #region singelton
        private static SecuListViewModel _instance;
        /// <summary>
        /// Returns null until the constructor has run once; this getter never creates an instance.
        /// </summary>
        public static SecuListViewModel Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion


        #region properties

        #region PasswordCount
        private int _passwordCount;
        public int PasswordCount
        {
            get
            {
                return _passwordCount;
            }
            set
            {
                _passwordCount = value;
                InvokePropertyChanged("PasswordCount");
            }
        }
        #endregion

        #region CloudActive
        private bool _cloudActive;
        /// <summary>
        /// Raises no change notification, so bindings see only the value the constructor sets.
        /// </summary>
        public bool CloudActive
        {
            get
            {
                return _cloudActive;
            }
            set
            {
                _cloudActive = value;
            }
        }
        #endregion

        #region Testversion NewPasswordAdd Properties

        /// <summary>
        /// Starts at 30; under a test licence the constructor subtracts the stored entry count, so
        /// the value then means slots left.
        /// </summary>
        private int _maxPasswordTestversion = 30;
        public int MaxPasswordTestversion
        {
            get
            {
                return _maxPasswordTestversion;
            }
            set
            {
                _maxPasswordTestversion = value;
                // Under a test licence, zero or less disables adding and clamps to 0. For example,
                // 30 stored entries give 30 - 30 = 0 and 35 give -5, and both end at 0 with adding
                // off. Under any other licence every value, even a negative one, turns adding on.
                if (_maxPasswordTestversion <= 0 && G.LicenseType == LicenseTypeEnum.Testversion)
                {
                    ActivePasswordAdd = false;
                    _maxPasswordTestversion = 0;
                }
                else
                    ActivePasswordAdd = true;

                InvokePropertyChanged("MaxPasswordTestversion");
                // TestVersionHint is built from this value, so its binding has to refresh as well.
                InvokePropertyChanged("TestVersionHint");
            }
        }


        private bool _activePasswordAdd = true;
        public bool ActivePasswordAdd
        {
            get
            {
                return _activePasswordAdd;
            }
            set
            {
                _activePasswordAdd = value;
                InvokePropertyChanged("ActivePasswordAdd");
            }
        }
        #endregion

        private ObservableCollection<PasswordEntry> _passwordEntries = new ObservableCollection<PasswordEntry>(); 
        public ObservableCollection<PasswordEntry> PasswordEntries
        {
            get
            {
                return _passwordEntries;
            }
            set
            {
                _passwordEntries = value;
                // The count comes from MainList's full list, not from the assigned value, so a
                // filtered view still shows the total number of entries.
                PasswordCount = MainList.Instance.MainObject._passwordEntries.Count;
                InvokePropertyChanged("PasswordEntries");    
                InvokePropertyChanged("PasswordCount");
            }
        }

        public bool ShowIfTestVersion { get; set; }

        private UserEntry _userEntry = new UserEntry(); 
        public UserEntry UserEntry
        {
            get
            {
                return _userEntry;
            }

            set
            {
                _userEntry = value;
                InvokePropertyChanged("UserEntry");
            }
        }

        public string TestVersionHint
        {
            get
            {
                // Puts the remaining slot count between the two localized halves, e.g. Hint1 + "5"
                // + Hint2 when five slots are left.
                return string.Format("{0}{1}{2}", Language.Instance.TestVersion_Hint1, MaxPasswordTestversion, Language.Instance.TestVersion_Hint2); 
            }
        }

        private bool _deleteActive;
        public bool DeleteActive
        {
            get
            {
                return _deleteActive;
            }

            set
            {
                _deleteActive = value;
                InvokePropertyChanged("DeleteActive");
            }
        }

        private string _activeCategory;
        public string ActiveCategory
        {
            get
            {
                return _activeCategory;
            }

            set
            {
                _activeCategory = value;
                // Any assignment enables delete, including null; DeactivateCategory resets it
                // afterwards.
                DeleteActive = true;
                InvokePropertyChanged("ActiveCategory");
            }
        }
        #endregion

        #region Konstruktor
        public SecuListViewModel()
        {
            if (_instance == null)
            {
                _instance = this;
            }

            #region PasswordEntries
            // Assigns the backing fields directly, which raises no notifications during
            // construction. _passwordEntries is the very collection MainList holds, so adds and
            // removes through MainList show up while no filter is active.
            _passwordEntries = MainList.Instance.GetPasswordList();
            _userEntry = MainList.Instance.GetUserEntry();

            PasswordCount = MainList.Instance.MainObject._passwordEntries.Count;
            #endregion
           
            // Reads the cloud flag once from the loaded safe; later changes to synchronizeActive
            // are not picked up.
            CloudActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;

            if (G.LicenseType == LicenseTypeEnum.Testversion)
            {
                ShowIfTestVersion = true;

                // Goes through the setter, so the clamp to 0 and the ActivePasswordAdd switch
                // there apply right away.
                MaxPasswordTestversion = MaxPasswordTestversion - MainList.Instance.MainObject._passwordEntries.Count;

                if (MaxPasswordTestversion < 0)
                {
                    MaxPasswordTestversion = 0;
                    ActivePasswordAdd = false;
                }
            }
        }
        #endregion

        #region commands
        public ICommand NewPasswordEntry
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    // Once the test limit is used up, a purchase dialog opens instead of the
                    // new-entry form.
                    if (ActivePasswordAdd)
                    {
                        // Every form switch in this class sets LeftToRight first, so the
                        // SmoothRight move always runs in the same screen direction.
                        MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                        MainModel.Instance.FormSwitcher.ShowForm(new NewPasswordEntryForm(), FormSwitcher.MoveingTypes.SmoothRight);
                    }
                    else
                    {
                        BuyFormViewer buywindow = new BuyFormViewer();
                        buywindow.ShowDialog();
                    }

                });
            }
        }

        public ICommand SettingsCmd
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    MainModel.Instance.FormSwitcher.ShowForm(new SettingsForm(), FormSwitcher.MoveingTypes.SmoothRight);
                });
            }
        }

        public string Version
        {
            get
            {
                // Produces "Year (AppVersion)" from the application settings.
                return string.Format("{0} ({1})",G.S.Year, G.S.AppVersion); 
            }
        }

      
        public ICommand OpenCategoryManager
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    MainModel.Instance.FormSwitcher.ShowForm(new ManageCategoryEntryForm(), FormSwitcher.MoveingTypes.SmoothRight);
                });
            }
        }


        public ICommand PrintPasswordEntriesCmd
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    PrintPasswordEntries printlist = new PrintPasswordEntries();
                    printlist.ShowDialog();
                });
            }
        }
        #endregion

        public void SetFilterCategory( string categoryId)
        {
            // Switches to the overview form first when it isn't current, so the filtered list is
            // the one on screen.
            if (! MainModel.Instance.FormSwitcher.IsCurrentElement(new SecuOverview()))
            {
                MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(), FormSwitcher.MoveingTypes.SmoothRight);
            }

            try
            {

                ObservableCollection<PasswordEntry> passwordEntries=  MainList.Instance.MainObject._passwordEntries;

                // Builds a new collection with only the entries whose category_id equals
                // categoryId exactly. Entries added through MainList after this do not appear
                // until ResetFilter runs.
                PasswordEntries = new ObservableCollection<PasswordEntry>(
                    passwordEntries.Where(x => x.category_id == categoryId));

                InvokePropertyChanged("PasswordEntries");
            }
            catch (Exception ex)
            {
                G.log("SetFilter Exception:" + ex.GetBaseException());
            }
        }

        public void ResetFilter()
        {
            if (!MainModel.Instance.FormSwitcher.IsCurrentElement(new SecuOverview()))
            {
                MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(), FormSwitcher.MoveingTypes.SmoothRight);
                
            }

            try
            {
                // Puts back MainList's shared collection, so the view again follows adds and
                // removes made through MainList.
                PasswordEntries = MainList.Instance.MainObject._passwordEntries;
                InvokePropertyChanged("PasswordEntries");
            }
            catch (Exception e)
            {
                G.log("Can´t Reset Filter. Exception:" + e.GetBaseException());
            }
        }

        public void SetActiveCategory(string activeCategoryId)
        {
            ActiveCategory = activeCategoryId;
        }

        public void DeactivateCategory()
        {
            // Setting ActiveCategory turns DeleteActive on, even for null, so DeleteActive has to
            // be cleared after it, not before.
            ActiveCategory = null; 
            DeleteActive = false; 
        }

        private RelayCommand _editCmd;
        private void DoEdit(PasswordEntry parameter)
        {

            MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            MainModel.Instance.FormSwitcher.ShowForm(new EditPasswordEntryForm(parameter), FormSwitcher.MoveingTypes.SmoothRight);
        }
        public ICommand EditCmd
        {
            get
            {
                // Created once on first read and reused; the parameter is cast to PasswordEntry,
                // so any other non-null type throws InvalidCastException.
                if (_editCmd == null)
                {
                    _editCmd = new RelayCommand(
                        delegate(object o)
                        {
                            DoEdit((PasswordEntry)o);
                        });
                }
                return _editCmd;
            }
        }


        private RelayCommand _infoCmd;
        private void DoInfo(PasswordEntry parameter)
        {
            // Minimizes the main window and closes any open copy view, so at most one copy view
            // exists when the new one opens.
            MainWindow.Instance.WindowState = System.Windows.WindowState.Minimized;

            if (CopyPasswordEntryView.Instance != null)
            {
                CopyPasswordEntryView.Instance.Close();       
            }

            CopyPasswordEntryView view = new CopyPasswordEntryView(parameter);
            // ShowDialog blocks until the user closes the view.
            view.ShowDialog(); 
       
        }
        public ICommand InfoCmd
        {
            get
            {
                if (_infoCmd == null)
                {
                    // Created lazily and reused, like EditCmd, with the same cast of the parameter
                    // to PasswordEntry.
                    _infoCmd = new RelayCommand(
                        delegate(object o)
                        {
                            DoInfo((PasswordEntry)o);
                        });
                }
                return _infoCmd;
            }
        }


        public ICommand ManualCmd
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    string language = G.Language.LanguageId; 
                    try
                    {
                        string path = null; 
                        // Only the language id "de" picks the German manual; every other language
                        // gets the English one, both under BaseDirectory\Manual.
                        if (language == "de")
                        {
                            path = string.Format("{0}\\{1}\\{2}", AppDomain.CurrentDomain.BaseDirectory, "Manual", G.S.ManualName_de);
                        }
                        else
                        {
                            path = string.Format("{0}\\{1}\\{2}", AppDomain.CurrentDomain.BaseDirectory, "Manual", G.S.ManualName_en);
                        }
                        // Shell execution opens the manual with whatever program the system
                        // associates with its file type; any failure is only logged.
                        Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                    }
                    catch (Exception)
                    {

                        G.log("Can´t fint the Manual");
                    }
                });
            }
        }

        public ICommand CloudManagerCmd
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    MainModel.Instance.FormSwitcher.ShowForm(new CloudManagerForm(), FormSwitcher.MoveingTypes.SmoothRight);
                });
            }
        }
        /// <summary>
        /// Keeps entries whose upper-cased name contains the upper-cased search text, so "bank"
        /// matches "MyBank" and an empty text matches everything. A null text or an entry with no
        /// name throws inside the try, and the list stays as it was.
        /// </summary>
        public void SearchByName(string name)
        {
            if (!MainModel.Instance.FormSwitcher.IsCurrentElement(new SecuOverview()))
            {
                MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(), FormSwitcher.MoveingTypes.SmoothRight);
            }

            try
            {
                ObservableCollection<PasswordEntry> passwordEntries = MainList.Instance.MainObject._passwordEntries;

                PasswordEntries = new ObservableCollection<PasswordEntry>(
                   passwordEntries.Where(x => x.name.ToUpper().Contains(name.ToUpper())));

                InvokePropertyChanged("PasswordEntries");
            }
            catch (Exception ex)
            {
                G.log("Can´t search by Name. Exception:" + ex.GetBaseException());
            }

        }
    }
}

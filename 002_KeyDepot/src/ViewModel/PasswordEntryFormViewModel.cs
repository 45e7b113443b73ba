/*
 * Holds the logic behind the form that views, edits, creates and deletes a single password entry,
 * and behind the password generator dialog. Each action is a command whose handler works directly
 * on the shared MainList.Instance.MainObject data. A handler updates the entry list, the
 * per-category counters and the safe entry's version and localChange flag, then refreshes the list
 * view models and slides back to the overview form. Username, domain, comment and password are
 * stored encrypted with SimpleAes using the entry's own passwordsalt, and are decrypted when a
 * window needs the plain value. The two classes share state through the static
 * PasswordEntryFormViewModel.Instance, which only the one-argument constructor sets. The
 * generator's save writes into that instance's entry, so a form must have been built first.
 */
using System;
using System.Linq;
using System.Security;
using System.Windows.Controls;
using AbCommons.Internet;
using KeyDepot.Controls;
using KeyDepot.Controls.Forms;
using KeyDepot.Controls.Windows;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using KeyDepot.Utils;
using Metsys.Bson;
using AbGui.Commands;
using AbSettings;
using System.Windows;
using System.Text.RegularExpressions;

namespace KeyDepot.ViewModel
{
    /// <summary>
    /// View model for one password entry's form; its save and delete handlers read the category the
    /// entry had when the form was opened, so the category counters can be moved from the old
    /// category to the new one.
    /// </summary>
    public class PasswordEntryFormViewModel : ViewModelBase
    {
        #region Relaycommands
        /// <summary>
        /// Command fields start null and are built on first access by the matching property getter,
        /// then reused for every later binding.
        /// </summary>
        RelayCommand _openBrowserAndCopyPasswordWindowCmd;
        RelayCommand _openPasswordGeneratorCmd;
        RelayCommand _openSelectCategoryCmd;
        RelayCommand _openEnterPasswordCmd;
        RelayCommand _savePasswordEntryCmd;
        RelayCommand _deletePasswordEntryCmd;
        RelayCommand _saveNewPasswordEntryCmd;

        /// <summary>
        /// Snapshot of the entry's category taken in the constructor, before the user can reassign
        /// it, so save and delete know which category to decrement.
        /// </summary>
        string OldCategory { get; set; }
        string OldCategoryId { get; set; }

        /// <summary>
        /// Keeps the password ciphertext exactly as it was when the form was opened, independent of
        /// later changes to PasswordEntry.password.
        /// </summary>
        public string EncryptedPasswordField { get; set; }

        public static PasswordEntryFormViewModel Instance { get; set; }

        /// <summary>
        /// Leaves Instance, PasswordEntry and the old-category snapshot unset.
        /// </summary>
        public PasswordEntryFormViewModel()
        {
        }

        /// <summary>
        /// Registers this form as the static Instance that the save/delete handlers and the
        /// generator dialog read. It also captures the pre-edit category and password before any
        /// binding can change the entry.
        /// </summary>
        public PasswordEntryFormViewModel(PasswordEntry passwordEntry)
        {
            Instance = this;
            PasswordEntry = passwordEntry;
            OldCategoryId = passwordEntry.category_id;
            OldCategory = passwordEntry.category_name;
            EncryptedPasswordField = passwordEntry.password;
        }

        /// <summary>
        /// Assigned by the hosting view and left for it to invoke.
        /// </summary>
        public System.Action CloseAction { get; set; }

        public PasswordEntry PasswordEntry { get; set; }

		bool _passwordUnEncrypted;
		/// <summary>
		/// Plain flag with no change notification, so bindings only see the value present when they
		/// first read it.
		/// </summary>
		public bool PasswordUnEncrypted
		{
			get { return _passwordUnEncrypted; }
			set { _passwordUnEncrypted = value; }
		}

        /// <summary>
        /// Builds a fresh command on every get; running it shows a new overview form sliding in
        /// from the left, leaving this entry's fields as they are.
        /// </summary>
        public System.Windows.Input.ICommand BackToOverview
        {
            get
            {
                return new DelegateCommand((param) =>
                                               {
												   MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                                                   MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(),
                                                           AbGui.FormSwitcher.MoveingTypes.Left);
                                               });
            }
        }
		
		/// <summary>
		/// Any copy window still open from an earlier call is closed first through its static
		/// Instance. When a domain is stored it is decrypted with the entry's salt, given a scheme
		/// if needed, and opened in the browser if it passes IsValidUrl. Every path with a non-null
		/// entry ends by showing the copy window modally.
		/// </summary>
		void DoOpenBrowserAndCopyPasswordWindow(PasswordEntry parameter)
		{
			if (CopyPasswordEntryView.Instance != null)
            {
                CopyPasswordEntryView.Instance.Close();
            }

            if (parameter == null)
            {
                G.log("Password-Entry was not found...");
                return;
            }

            // With no stored domain there is nothing to open, so only the copy window is shown.
            if (parameter.domain != null)
            {
                string domain = SimpleAes.AesDecryption(parameter.domain, parameter.passwordsalt);

                if (!domain.StartsWith("http://") && !domain.StartsWith("https://"))
                {
                    domain = "http://" + domain;
                }

                if (IsValidUrl(domain))
                {
                    // The main window is minimized before the URL is opened, so the browser and
                    // the modal copy window are not covered by it.
                    MainWindow.Instance.WindowState = System.Windows.WindowState.Minimized;
                    InternetTools.OpenURL(domain);
                    var copyPasswordEntryView = new CopyPasswordEntryView(parameter);
                    copyPasswordEntryView.ShowDialog();
                }
                else
                {
                    // An invalid domain still shows the copy window, so the user can copy
                    // credentials without the browser being opened.
                    G.log("Domain is not valid or not set.");
                    var copyPasswordEntryView = new CopyPasswordEntryView(parameter);
                    copyPasswordEntryView.ShowDialog();
                }
            }
            else
            {
                var copyPasswordEntryView = new CopyPasswordEntryView(parameter);
                copyPasswordEntryView.ShowDialog();
            }
        }

        public bool IsValidUrl(string url)
        {
            var regex =
                new Regex(
                    @"^(http|https)://([\w+?\.\w+])+([a-zA-Z0-9\~\!\@\#\$\%\^\&\*\(\)_\-\=\+\\\/\?\.\:\;\'\,]*)?$");
            return regex.IsMatch(url);
        }

        public System.Windows.Input.ICommand OpenBrowserAndCopyPasswordWindow
        {
            get
            {
                if (_openBrowserAndCopyPasswordWindowCmd == null)
                {
                    _openBrowserAndCopyPasswordWindowCmd =
                        new RelayCommand(o => DoOpenBrowserAndCopyPasswordWindow((PasswordEntry) o));
                }
                return _openBrowserAndCopyPasswordWindowCmd;
            }
        }

        /// <summary>
        /// Opens the generator window modally. Whether the generated password reaches an entry is
        /// decided by PasswordGenerateViewModel.DoSavePassword.
        /// </summary>
        void DoOpenPasswordGenerator(object parameter)
        {
            var passwordGeneratorWindow = new PasswordGeneratorWindow();
            passwordGeneratorWindow.ShowDialog();
        }

        public System.Windows.Input.ICommand OpenPasswordGenerator
        {
            get
            {
                if (_openPasswordGeneratorCmd == null)
                {
                    _openPasswordGeneratorCmd = new RelayCommand(o => DoOpenPasswordGenerator(o));
                }
                return _openPasswordGeneratorCmd;
            }
        }

        /// <summary>
        /// The category picker gets the entry itself, so any category change is made on that object
        /// before SavePasswordEntry runs.
        /// </summary>
        void DoOpenSelectCategory(PasswordEntry parameter)
        {
            var selectCategoryWindow = new SelectCategoryWindow(parameter);
            selectCategoryWindow.ShowDialog();
        }

        public System.Windows.Input.ICommand OpenSelectCategory
        {
            get
            {
                if (_openSelectCategoryCmd == null)
                {
                    _openSelectCategoryCmd = new RelayCommand(o => DoOpenSelectCategory((PasswordEntry) o));
                }
                return _openSelectCategoryCmd;
            }
        }

        /// <summary>
        /// An existing password is decrypted with the entry's salt and handed to the window as a
        /// SecureString. A null entry, or one with no password, opens an empty window instead.
        /// </summary>
        void DoOpenEnterPassword(PasswordEntry parameter)
        {
            if (parameter != null && !string.IsNullOrEmpty(parameter.password))
            {
                var passwordUnsecure = SimpleAes.AesDecryption(parameter.password, parameter.passwordsalt);
                var secure = SecureStringUtil.ToSecureString(passwordUnsecure);

                var enterNewPasswordWindow = new EnterNewPasswordWindow(secure);
                enterNewPasswordWindow.ShowDialog();
            }
            else
            {
                var enterNewPasswordWindow = new EnterNewPasswordWindow();
                enterNewPasswordWindow.ShowDialog();
            }
        }

        public System.Windows.Input.ICommand OpenEnterPassword
        {
            get
            {
                if (_openEnterPasswordCmd == null)
                {
                    _openEnterPasswordCmd = new RelayCommand(o => DoOpenEnterPassword((PasswordEntry) o));
                }
                return _openEnterPasswordCmd;
            }
        }

        /// <summary>
        /// An entry without a name is rejected with a message before anything is changed.
        /// </summary>
        void DoSavePasswordEntry(PasswordEntry parameter)
        {
            if (string.IsNullOrEmpty(parameter.name))
            {
                WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.MissingFields);
                return;
            }

            // Single throws both when no stored entry has this password_id and when several do. In
            // either case passwordToEdit stays null, so no fields are copied, while the category
            // counters below are still adjusted.
            PasswordEntry passwordToEdit = null;
            try
            {
                passwordToEdit =
                    MainList.Instance.MainObject._passwordEntries.Single(x => x.password_id == parameter.password_id);
            }
            catch (Exception ex)
            {
                G.log("DoSavePasswordEntry: Found more than one object, that use the same ID password_id. Error:" + ex.GetBaseException());
                passwordToEdit = null;
            }

            if (passwordToEdit != null)
            {
                // Marks the safe as changed locally. The entry's version is set one above the
                // safe's version, e.g. safe version 7 gives the edited entry version 8.
                MainList.Instance.MainObject._safeEntry.localChange = true;
                passwordToEdit.version = MainList.Instance.MainObject._safeEntry.version + 1;
                // The values are copied onto the stored object as they arrive, with no encryption
                // step here.
                passwordToEdit.passwordsalt = parameter.passwordsalt;
                passwordToEdit.password = parameter.password;
                passwordToEdit.username = parameter.username;
                passwordToEdit.domain = parameter.domain;
                passwordToEdit.comment = parameter.comment;
                passwordToEdit.name = parameter.name;
                passwordToEdit.user_fields = parameter.user_fields;
            }

            // decrease count of passwords for the category, to which the password was assigned before, if such an category exists
            if (!string.IsNullOrEmpty(Instance.OldCategoryId))
            {
                try
                {
                    // Example: if the entry stays in category A with 3 entries, this decrement
                    // gives 2 and the increment below restores 3. Moving it from A to B leaves A
                    // with 2 and raises B by one.
                    var categoryToEdit = MainList.Instance.MainObject._categoryEntries.Single(x => x.category_id == Instance.OldCategoryId);
                    categoryToEdit.passwordEntries -= 1;
                }
                catch (Exception ex)
                {
                    G.log("SavePasswordEntry: Can´t decrease the oldcategory. Mayby the Category is allready deleted. Error:" +
                                ex.GetBaseException());
                }
            }

            // increase count of passwords for the new category the password just got assigned, if such an category exists
            if (!string.IsNullOrEmpty(parameter.category_id))
            {
                try
                {
                    var categoryToEdit =
                        MainList.Instance.MainObject._categoryEntries.Single(x => x.category_id == parameter.category_id);
                    categoryToEdit.passwordEntries += 1;
                    // The stored entry takes the category id and name from the category record
                    // found, not from the parameter.
                    if (passwordToEdit != null)
                    {
                        passwordToEdit.category_id = categoryToEdit.category_id;
                        passwordToEdit.category_name = categoryToEdit.category_name;
                    }
                }
                catch (Exception ex)
                {
                    G.log("SavePasswordEntry: Can´t increment new Category. Maybe the Category is allready deleted. Error:" +
                                ex.GetBaseException());
                }
            }
            else
            {
                // With no category chosen, the stored entry's category_id is cleared;
                // category_name is left as it was.
                if (passwordToEdit != null)
                {
                    passwordToEdit.category_id = null;
                }
            }

            // Clears the category filter and re-binds the full list so the edit shows up, then
            // slides back to the overview.
            SecuCategoryListViewModel.Instance.SetUnActiveToAllCategory();
            SecuListViewModel.Instance.PasswordEntries = MainList.Instance.MainObject._passwordEntries;
            MainModel.Instance.FormSwitcher.FlowDirection = FlowDirection.LeftToRight;
            MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(),
                                                             AbGui.FormSwitcher.MoveingTypes.Left);
        }

        public System.Windows.Input.ICommand SavePasswordEntry
        {
            get
            {
                if (_savePasswordEntryCmd == null)
                {
                    _savePasswordEntryCmd = new RelayCommand(o => DoSavePasswordEntry((PasswordEntry) o));
                }
                return _savePasswordEntryCmd;
            }
        }

        /// <summary>
        /// Nothing changes unless the user confirms with Yes.
        /// </summary>
        void DoDeletePasswordEntry(PasswordEntry parameter)
        {
            var response = WPFMessageBox.Show(Language.Instance.Confirmation,
                                              Language.Instance.Confirmation_DeleteEntry,
                                              WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Question);
            if (response == WPFMessageBoxResult.Yes)
            {
                PasswordEntry passwordToDelete = null;

                try
                {
                    // Single throws when no entry or several entries match; passwordToDelete then
                    // stays null and the user is told the entry no longer exists.
                    passwordToDelete =
                        MainList.Instance.MainObject._passwordEntries.Single(x => x.password_id == parameter.password_id);
                }
                catch (Exception ex)
                {
                    G.log("DoDeletePasswordEntry:Found more than one object, that use the same ID password_id. Error:" + ex.GetBaseException());
                    passwordToDelete = null;
                }

                if (passwordToDelete == null)
                {
                    G.log(
                        "Error on delete Password: The Password was not in the List, seems that the entry allready was deleted..");
                    WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.PasswordEntryDidNotExits);
                    return;
                }

                // The deletedItems list is created lazily on first delete, so the Add below never
                // runs on a null list.
                if (MainList.Instance.MainObject._safeEntry.deletedItems == null)
                {
                    MainList.Instance.MainObject._safeEntry.deletedItems = new System.Collections.Generic.List<string>();
                }
                
                // The id is recorded on the safe entry before the object is removed from the
                // password list.
                MainList.Instance.MainObject._safeEntry.deletedItems.Add(passwordToDelete.password_id);
                MainList.Instance.MainObject._passwordEntries.Remove(passwordToDelete);

                // decrease count of passwords for the category, to which the password was assigned, if such an category exists
                if (!string.IsNullOrEmpty(Instance.OldCategoryId))
                {
                    // SingleOrDefault returns null if the category no longer exists, so no counter
                    // is changed. Several categories with the same id would still throw, since
                    // nothing here catches it.
                    var categoryToEdit =
                        MainList.Instance.MainObject._categoryEntries.SingleOrDefault(x => x.category_id == Instance.OldCategoryId);
                    if (categoryToEdit != null)
                    {
                        categoryToEdit.passwordEntries -= 1;
                    }
                }

                MainList.Instance.MainObject._safeEntry.localChange = true;

                // The remaining count is checked after removal. Example: 31 entries before the
                // delete leaves 30, so MaxPasswordTestversion goes up by one; 40 entries leaves 39
                // and the value is unchanged.
                if (MainList.Instance.MainObject._passwordEntries.Count <= 30)
		            {
		                SecuListViewModel.Instance.MaxPasswordTestversion += 1;
		            }

                SecuCategoryListViewModel.Instance.SetUnActiveToAllCategory();
                SecuListViewModel.Instance.PasswordEntries = MainList.Instance.MainObject._passwordEntries;
                // PasswordCount is refreshed because the list shrank, unlike in an edit.
                SecuListViewModel.Instance.PasswordCount = MainList.Instance.MainObject._passwordEntries.Count;
                MainModel.Instance.FormSwitcher.FlowDirection = FlowDirection.LeftToRight;
                MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(),
                                                                 AbGui.FormSwitcher.MoveingTypes.Left);
            }
        }

        public System.Windows.Input.ICommand DeletePasswordEntry
        {
            get
            {
                if (_deletePasswordEntryCmd == null)
                {
                    _deletePasswordEntryCmd = new RelayCommand(o => DoDeletePasswordEntry((PasswordEntry) o));
                }
                return _deletePasswordEntryCmd;
            }
        }

        /// <summary>
        /// Creates a new stored entry from the form data. As in editing, a missing name stops the
        /// save before anything changes.
        /// </summary>
        void DoSaveNewPasswordEntry(PasswordEntry parameter)
        {
            if (string.IsNullOrEmpty(parameter.name))
            {
                WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.MissingFields);
                return;
            }

            // increase count of passwords for the category the password just got assigned, if such an category exists
            if (parameter.category_name != null)
            {
                try
                {
                    var categoryToEdit =
                        MainList.Instance.MainObject._categoryEntries.Single(x => x.category_id == parameter.category_id);
                    categoryToEdit.passwordEntries += 1;
                }
                catch (Exception ex)
                {
                    G.log(
                        "DoSaveNewPasswordEntry: Can´t increment the Category. Maybe the category did not exits? Error:" +
                        ex.GetBaseException());
                }
            }

            // Username, domain and comment are encrypted here with the entry's own salt, each only
            // when non-empty. The password is not touched; the generator's DoSavePassword writes
            // it already encrypted.
            if (!string.IsNullOrEmpty(parameter.username))
            {
                parameter.username = SimpleAes.AesEncryption(parameter.username, parameter.passwordsalt);
            }

            if (!string.IsNullOrEmpty(parameter.domain))
            {
                parameter.domain = SimpleAes.AesEncryption(parameter.domain, parameter.passwordsalt);
            }

            if (!string.IsNullOrEmpty(parameter.comment))
            {
                parameter.comment = SimpleAes.AesEncryption(parameter.comment, parameter.passwordsalt);
            }

            // The new entry is stamped with the safe's version plus one and its safe_id, and gets
            // a fresh BSON ObjectId as password_id.
            parameter.version = MainList.Instance.MainObject._safeEntry.version + 1;
            parameter.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
            parameter.password_id = ObjectId.NewObjectId();

            // Adding the entry and refreshing the views is queued on the UI dispatcher.
            // BeginInvoke returns at once, so the entry is not yet in the list when this method
            // returns.
            Application.Current.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() => {
                MainList.Instance.MainObject._passwordEntries.Add(parameter);
                MainList.Instance.MainObject._safeEntry.localChange = true;

                // Every new entry lowers MaxPasswordTestversion by one, with no count check,
                // unlike the delete path.
                SecuListViewModel.Instance.MaxPasswordTestversion -= 1;
                SecuCategoryListViewModel.Instance.SetUnActiveToAllCategory();
                SecuListViewModel.Instance.PasswordEntries = MainList.Instance.MainObject._passwordEntries;
                SecuListViewModel.Instance.PasswordCount = MainList.Instance.MainObject._passwordEntries.Count;
                MainModel.Instance.FormSwitcher.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview(),
                                                                 AbGui.FormSwitcher.MoveingTypes.Left);
            }));
        }

        public System.Windows.Input.ICommand SaveNewPasswordEntry
        {
            get
            {
                if (_saveNewPasswordEntryCmd == null)
                {
                    _saveNewPasswordEntryCmd = new RelayCommand(o => DoSaveNewPasswordEntry((PasswordEntry) o));
                }
                return _saveNewPasswordEntryCmd;
            }
        }
        #endregion
    }

    /// <summary>
    /// View model for the password generator dialog. It holds the generator options and the last
    /// generated password, and on save writes that password into the open entry form's entry.
    /// </summary>
    public class PasswordGenerateViewModel : ViewModelBase
    {
        /// <summary>
        /// Null when built with the parameterless constructor. DoSavePassword writes into the
        /// form's entry only in that case.
        /// </summary>
        private PasswordEntry passwordEntry;

        public PasswordGenerateViewModel()
        {
        }

        public PasswordGenerateViewModel(PasswordEntry passwordEntry)
        {
            this.passwordEntry = passwordEntry;
        }

        #region Variables

        /// <summary>
        /// Defaults: 16 characters, upper-case, lower-case and digits enabled, symbols disabled.
        /// </summary>
        int _passwordLength = 16;
        string _password;
        bool _alphaCaseUpper = true;
        bool _alphaCaseLower = true;
        bool _numeric = true;
        bool _symbolic = false;

        /// <summary>
        /// Each setter below raises a change notification so the dialog's bindings refresh.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                InvokePropertyChanged("Password");
            }
        }

        public int PasswordLength
        {
            get { return _passwordLength; }
            set
            {
                _passwordLength = value;
                InvokePropertyChanged("PasswordLength");
            }
        }

        public bool AlphaCaseUpper
        {
            get { return _alphaCaseUpper; }
            set
            {
                _alphaCaseUpper = value;
                InvokePropertyChanged("AlphaCaseUpper");
            }
        }

        public bool AlphaCaseLower
        {
            get { return _alphaCaseLower; }
            set
            {
                _alphaCaseLower = value;
                InvokePropertyChanged("AlphaCaseLower");
            }
        }

        public bool Numeric
        {
            get { return _numeric; }
            set
            {
                _numeric = value;
                InvokePropertyChanged("Numeric");
            }
        }

        public bool Symbolic
        {
            get { return _symbolic; }
            set
            {
                _symbolic = value;
                InvokePropertyChanged("Symbolic");
            }
        }

        #endregion
        #region Commands

		RelayCommand _generatePasswordCmd;
        RelayCommand _savePasswordCmd;
        /// <summary>
        /// Lengths up to 98 are passed to the generator together with the four character-set flags,
        /// and the result is published through Password. A length of 99 or more generates nothing
        /// and shows the "too long" label instead.
        /// </summary>
        void DoGeneratePassword(PasswordBox parameter)
        {
            if (_passwordLength < 99)
            {

                var passwordGenerator = new ImageNexus.BenScharbach.Common.PasswordGenerator.PasswordGenerator(_passwordLength)
                    {
                        UseSymbolSet = _symbolic,
                        UseAlphaUppercaseSet = _alphaCaseUpper,
                        UseAlphaLowercaseSet = _alphaCaseLower,
                        UseNumericSet = _numeric
                    };
                Password = passwordGenerator.Generate();
            }
            else
            {
				PasswordGeneratorWindow.Instance.LblInvalidPasswordToLong.Visibility = Visibility.Visible;
            }
        }

        public System.Windows.Input.ICommand GeneratePassword
        {
            get
            {
                if (_generatePasswordCmd == null)
                {
                    _generatePasswordCmd = new RelayCommand(o => DoGeneratePassword((PasswordBox) o));
                }
                return _generatePasswordCmd;
            }
        }

        public System.Windows.Input.ICommand SavePassword
        {
            get
            {
                if (_savePasswordCmd == null)
                {
                    _savePasswordCmd = new RelayCommand(o => DoSavePassword(o));
                }
                return _savePasswordCmd;
            }
        }
        
        /// <summary>
        /// A password must be non-null and longer than 4 characters, e.g. "abcd" is rejected and
        /// "abcde" accepted. A rejected one shows both invalid-password markers and leaves the
        /// window open.
        /// </summary>
        void DoSavePassword(object parameter)
        {
            if (_password != null && _password.Length > 4)
            {
                if (passwordEntry == null)
                {
                    try
                    {
                        // Encrypts with the salt of the form's entry, so it can later be decrypted
                        // with the same passwordsalt. A missing form Instance or entry throws; the
                        // exception is logged and the window still closes.
                        PasswordEntryFormViewModel model = PasswordEntryFormViewModel.Instance;
                        model.PasswordEntry.password = SimpleAes.AesEncryption(_password, model.PasswordEntry.passwordsalt);
                        model.InvokePropertyChanged("password");
                    }
                    catch (Exception ex)
                    {
                        G.log("DoSavePassword .Can´t load the ViewModel. Error:" + ex.GetBaseException());
                    }

                    PasswordGeneratorWindow.Instance.Close();
                }
                else
                {
                    // With an entry given at construction, the window closes without writing the
                    // password anywhere.
                    PasswordGeneratorWindow.Instance.Close();
                }
            }
            else
            {
				PasswordGeneratorWindow.Instance.LblInvalidPassword.Visibility = Visibility.Visible;
				PasswordGeneratorWindow.Instance.InvalidPassword.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds a new command on each get; running it closes the generator window through its
        /// static Instance without saving.
        /// </summary>
        public System.Windows.Input.ICommand AbortCmd
        {
            get
            {
                return new DelegateCommand((param) =>
                {
                    PasswordGeneratorWindow.Instance.CloseWindow();
                });
            }
        }
        #endregion

    }

}

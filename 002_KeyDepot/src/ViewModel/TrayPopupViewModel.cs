/*
 * Supplies the tray popup with a bindable list of password entries and the commands its items
 * invoke. The list is first loaded from MainList.GetPasswordList. Search, refresh and reset
 * replace it wholesale and raise PasswordEntries change notifications so the bound view rebinds.
 * Both copy commands close any open CopyPasswordEntryView before showing a new modal one. The
 * browser command also decrypts the entry's domain and opens it when it forms a valid URL.
 * App.SetNotifyIcon creates the first instance, which the static Instance then exposes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using AbCommons.Internet;
using AbSettings;
using KeyDepot.Controls.Forms;
using KeyDepot.Controls.Windows;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;

namespace KeyDepot.ViewModel
{
    internal class TrayPopupViewModel : ViewModelBase
    {

        #region Properties

        /// <summary>
        /// Set only by the first construction; later instances never replace it, so Instance keeps
        /// returning the first one.
        /// </summary>
        private static TrayPopupViewModel _instance;

        private ObservableCollection<PasswordEntry> _passwordEntries = new ObservableCollection<PasswordEntry>();

        private RelayCommand _openBrowserAndCopyPasswordWindowCmd;
        private RelayCommand _copyWindowCmd;

        public ObservableCollection<PasswordEntry> PasswordEntries
        {
            get { return _passwordEntries; }
            set 
            { 
                _passwordEntries = value;
                InvokePropertyChanged("PasswordEntries");
            }
        }

        public static TrayPopupViewModel Instance
        {
            get { return _instance; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Every construction loads its own password list, even when it does not become Instance.
        /// </summary>
        public TrayPopupViewModel()
        {
            if (_instance == null)
            {
                _instance = this;
            }

            _passwordEntries = MainList.Instance.GetPasswordList();
        }

        private void DoOpenBrowserAndCopyPasswordWindow(PasswordEntry parameter)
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

            // The domain is stored encrypted with the entry's salt. With no domain, the copy
            // window opens without touching the browser.
            if (parameter.domain != null)
            {
                var domain = SimpleAes.AesDecryption(parameter.domain, parameter.passwordsalt);

                if (!domain.StartsWith("http://") &&
                    !domain.StartsWith("https://"))
                {
                    domain = "http://" + domain;
                }

                if (IsValidUrl(domain))
                {
                    // The main window is minimised first so the browser and the copy dialog come
                    // forward. ShowDialog blocks until the copy window closes.
                    MainWindow.Instance.WindowState = System.Windows.WindowState.Minimized;
                    InternetTools.OpenURL(domain);
                    var window = new CopyPasswordEntryView(parameter);
                    window.ShowDialog();
                    return;
                }

                // An invalid domain still shows the copy window, but no browser is opened.
                G.log("Domain is not valid or not set.");
                
                var invalidDomainWindow = new CopyPasswordEntryView(parameter);
                invalidDomainWindow.ShowDialog();

                return;
            }

            var noDomainWindow = new CopyPasswordEntryView(parameter);
            noDomainWindow.ShowDialog();
        }

        public bool IsValidUrl(string url)
        {
            var urlReg = new Regex(@"^(http|https)://([\w+?\.\w+])+([a-zA-Z0-9\~\!\@\#\$\%\^\&\*\(\)_\-\=\+\\\/\?\.\:\;\'\,]*)?$");
            return urlReg.IsMatch(url);
        }

        public ICommand OpenBrowserAndCopyPasswordWindow
        {
            get
            {
                // Created lazily on the first get and reused for every later binding.
                if (_openBrowserAndCopyPasswordWindowCmd == null)
                {
                    _openBrowserAndCopyPasswordWindowCmd =
                        new RelayCommand(o => DoOpenBrowserAndCopyPasswordWindow((PasswordEntry) o));
                }
                return _openBrowserAndCopyPasswordWindowCmd;
            }
        }

        private void DoOpenCopyWindow(PasswordEntry parameter)
        {
            if (CopyPasswordEntryView.Instance != null)
            {
                CopyPasswordEntryView.Instance.Close();
            }

            var window = new CopyPasswordEntryView(parameter);
            window.ShowDialog();
        }

        public ICommand CopyWindowCmd
        {
            get
            {
                if (_copyWindowCmd == null)
                {
                    _copyWindowCmd =
                        new RelayCommand(o => DoOpenCopyWindow((PasswordEntry) o));
                }
                return _copyWindowCmd;
            }
        }

        public ICommand ExpandMainWindow
        {
            get
            {
                // Unlike the other commands, a new command object is created on each get.
                return new AbGui.Commands.DelegateCommand((param) => 
                {
                    App.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
                });
            }
        }

        public void RefreshPasswords()
        {
            PasswordEntries = MainList.Instance.GetPasswordList();
        }

        public void SearchByName(string name)
        {
            try
            {
                // Case-insensitive substring match on the entry name, done by upper-casing both
                // sides. A null search text or entry name throws here and is logged, leaving the
                // current list unchanged.
                PasswordEntries = new ObservableCollection<PasswordEntry>(MainList.Instance.MainObject._passwordEntries.Where(x => x.name.ToUpper().Contains(name.ToUpper())));
                InvokePropertyChanged("PasswordEntries");
            }
            catch (Exception e)
            {
                G.log("Can´t search by Name. Exception:" + e.GetBaseException());
            }

        }

        public void ResetFilter()
        {
            try
            {
                // Assigns the underlying collection itself, so the popup binds directly to
                // MainObject's entries rather than to the GetPasswordList result.
                PasswordEntries = MainList.Instance.MainObject._passwordEntries;
                InvokePropertyChanged("PasswordEntries");
            }
            catch (Exception e)
            {
                G.log("Can´t Reset Filter. Exception:" + e.GetBaseException());
            }
        }
        #endregion
    }
}

/*
 * Backs the import of a safe from the older .aps format. SelectTheSafe lets the user pick a file
 * into SafePath, and OldSafePassword holds the password from the form. ImportTheSafe hands both to
 * DalraDexOldImporter and shows an error box when the import reports failure. Instance holds the
 * most recently constructed view model.
 */
using System.Windows.Input;
using System.Windows.Threading;
using AbGui.Commands;
using KeyDepot.CustomDialog;
using KeyDepot.Importer;
using KeyDepot.Utils;
using Microsoft.Win32;
using System.Security;

namespace KeyDepot.ViewModel
{
    class ImportOldKeyDepotViewModel : ViewModelBase
    {

        private string _safePath;
        private bool _activeImport;
        private SecureString _oldSafePassword;

        public string SafePath
        {
            get { return _safePath; }
            set
            {
                _safePath = value;
                InvokePropertyChanged("SafePath");
            }
        }

        public bool ActiveImport
        {
            get { return _activeImport; }
            set
            {
                _activeImport = value;
                InvokePropertyChanged("ActiveImport");
            }
        }

        public SecureString OldSafePassword
        {
            get { return _oldSafePassword; }
            set
            {
                _oldSafePassword = value;
                InvokePropertyChanged("OldSafePassword");
            }
        }

        public static ImportOldKeyDepotViewModel Instance
        {
            get;
            set;
        }

        public ImportOldKeyDepotViewModel()
        {
            Instance = this;
        }

        public ICommand SelectTheSafe
        {
            get
            {
                return new DelegateCommand((param) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        dialog.Filter = "KeyDepot (2011 - 2014) (*.aps)|*.aps";
                        dialog.ShowDialog();

                        // FileName stays empty when the dialog is cancelled, so the previous
                        // SafePath is kept.
                        if (dialog.FileName.Length > 0)
                        {
                            SafePath = dialog.FileName;
                            
                        }      
                    });
            }
        }

        public ICommand ImportTheSafe
        {
            get
            {
                return new DelegateCommand((param) =>
                {
                    // Uses whatever SafePath and OldSafePassword hold at the moment the command
                    // runs.
                    var importer = new DalraDexOldImporter(SafePath, OldSafePassword);
                    if (!importer.BeginImport())
                    {
                        // A false result from BeginImport only shows this error box, with the
                        // title and text taken from Language; nothing else in the view model
                        // changes.
                        WPFMessageBox.Show(Language.Instance.SettingsForm_NoValidKeePassFile,Language.Instance.SettingsForm_NoValidKeePassFileLong,WPFMessageBoxImage.Error);
                    }
                });
            }
        }

     
    }
}

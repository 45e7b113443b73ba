using System.Windows;
using System.Windows.Input;
using KeyDepot.ViewModel;


namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Interaction logic for ImportKeyDepotOldVersion.xaml
    /// </summary>
    public partial class ImportKeyDepotOldVersion : Window
    {
        public ImportKeyDepotOldVersion()
        {
            InitializeComponent();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on KeyUp, after the key has reached the PasswordBox, so the copied password holds
        /// the typed text.
        /// </summary>
        private void EnterPassword(object sender, KeyEventArgs e)
        {
            ImportOldKeyDepotViewModel.Instance.OldSafePassword = OldSafePassword.SecurePassword;
            // Import stays enabled only while both the safe path and the password are non-empty.
            if (ImportOldKeyDepotViewModel.Instance.SafePath.Length > 0 && ImportOldKeyDepotViewModel.Instance.OldSafePassword.Length > 0  )
            {
                ImportOldKeyDepotViewModel.Instance.ActiveImport = true;
            }
            else
            {
                ImportOldKeyDepotViewModel.Instance.ActiveImport = false;
            }
        }

    }
}

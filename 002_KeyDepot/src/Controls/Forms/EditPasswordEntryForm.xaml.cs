using System.Windows;
using System.Windows.Controls;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Edits a copy of a stored entry, so Back leaves the entry unchanged; SavePasswordEntry
    /// writes the copy's fields into the stored entry with the same password_id.
    /// </summary>
    public partial class EditPasswordEntryForm : UserControl
    {
        public PasswordEntryFormViewModel PasswordEntryFormViewModel { get; set; }

        public EditPasswordEntryForm(PasswordEntry passwordEntry)
        {
            InitializeComponent();

            var copy = new PasswordEntry
            {
                password_id = passwordEntry.password_id,
                safe_id = passwordEntry.safe_id,
                category_id = passwordEntry.category_id,
                category_name = passwordEntry.category_name,
                passwordsalt = passwordEntry.passwordsalt,
                name = passwordEntry.name,
                domain = passwordEntry.domain,
                password = passwordEntry.password,
                username = passwordEntry.username,
                comment = passwordEntry.comment,
                version = passwordEntry.version,
                user_fields = passwordEntry.user_fields,
                brandpath = passwordEntry.brandpath
            };

            PasswordEntryFormViewModel = new PasswordEntryFormViewModel(copy);
            // Fields bind to the entry, the commands to the view model.
            DataContext = copy;
            PasswordButtons.DataContext = PasswordEntryFormViewModel;
            Buttons.DataContext = PasswordEntryFormViewModel;
        }

        private void btn_clickEye(object sender, RoutedEventArgs e)
        {
            if (ClearPasswordField.Visibility == Visibility.Visible)
            {
                ClearPasswordField.Text = "";
                ClearPasswordField.Visibility = Visibility.Collapsed;
                PasswordField.Visibility = Visibility.Visible;
                btnEye.Content = "\xE60B";
            }
            else
            {
                // The password is stored encrypted with the entry's salt; it may have been replaced
                // since the form opened, so it is read from the entry each time.
                PasswordEntry entry = (PasswordEntry)DataContext;
                ClearPasswordField.Text = string.IsNullOrEmpty(entry.password) ? "" : SimpleAes.AesDecryption(entry.password, entry.passwordsalt);
                ClearPasswordField.Visibility = Visibility.Visible;
                PasswordField.Visibility = Visibility.Collapsed;
                btnEye.Content = "\xE60C";
            }
        }
    }
}

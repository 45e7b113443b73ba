/*
 * Modal dialog that asks for the old safe password. Prompt builds the window, shows it modally and
 * returns the entered SecureString only when OK or the Return key accepted it, otherwise null.
 * Both accept paths reject passwords of three characters or fewer by showing an error and keeping
 * the dialog open. Cancel shuts down the whole application, while the close button only closes the
 * window, so Prompt returns null.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.Utils;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Request
{
    public partial class DalraDexOldSafePasswordWindow : Window
    {
        public DalraDexOldSafePasswordWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.DalraDexOldSafePasswordWindow_Loaded;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // At least four characters are needed; "abc" (length 3) shows the error and leaves the
            // dialog open.
            if (txtPasswordResponse.Password.Length <= 3)
            {
                WrongPassword.Visibility = Visibility.Visible;
                return;
            }

            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling ends the application instead of letting Prompt return null.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// a passwordwindow to get the old safe password from the user
        /// </summary>
        public static SecureString Prompt()
        {
            DalraDexOldSafePasswordWindow inputDialog = new DalraDexOldSafePasswordWindow();
            inputDialog.ShowDialog();
            // DialogResult is true only after an accepted password; any other close leaves it not
            // true, so null is returned.
            if (inputDialog.DialogResult == true) return inputDialog.txtPasswordResponse.SecurePassword;
            return null;
        }

        public SecureString ResponseText
        {
            get { return txtPasswordResponse.SecurePassword; }
        }

        private void DalraDexOldSafePasswordWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtPasswordResponse.Focus();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void SafePassword_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Same length rule as btnOk_Click; both must stay in step.
                if (txtPasswordResponse.Password.Length <= 3)
                {
                    WrongPassword.Visibility = Visibility.Visible;
                    return;
                }

                DialogResult = true;
                Close();
            }
        }
    }
}

/*
 * Modal dialog that asks for a new safe password twice. OK and the Return key both run
 * CheckPassword, which accepts only when SecureStringUtil reports the two SecureStrings equal. On
 * a mismatch the error label appears and the dialog stays open. Prompt returns the first field's
 * SecureString after acceptance, and null after Cancel or the close button.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.Utils;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Request
{
    public partial class NewSafePasswordWindow : Window
    {
        public NewSafePasswordWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.NewSafePasswordWindow_Loaded;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            CheckPassword();
        }

        private void CheckPassword()
        {
            // On a match the dialog closes and the return skips the error display; on a mismatch
            // only the error is shown.
            if (SecureStringUtil.IsEqualTo(txtPasswordResponse.SecurePassword, txtPasswordRepeatResponse.SecurePassword))
            {
                DialogResult = true;
                Close();
                return;
            }

            WrongPassword.Visibility = Visibility.Visible;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // An explicit false makes Prompt return null.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// get a safepassword
        /// </summary>
        public static SecureString Prompt()
        {
            NewSafePasswordWindow inputDialog = new NewSafePasswordWindow();
            inputDialog.ShowDialog();
            // Only the first field is returned, since CheckPassword already confirmed that the
            // repeat matches it.
            if (inputDialog.DialogResult == true) return inputDialog.txtPasswordResponse.SecurePassword;
            return null;
        }

        public SecureString ResponseText
        {
            get { return txtPasswordResponse.SecurePassword; }
        }

        private void NewSafePasswordWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtPasswordResponse.Focus();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void SafePassword_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return runs the same match check as the OK button.
            if (e.Key == Key.Return)
            {
                CheckPassword();
            }
        }
    }
}

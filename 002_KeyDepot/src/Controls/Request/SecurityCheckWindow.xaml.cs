/*
 * Modal password check that compares the typed secure password with the one held by
 * MainList.Instance and reports the outcome through Prompt. The OK button and the Return key run
 * the same check. A match sets DialogResult to true and closes the window; a mismatch shows the
 * wrong-password message and leaves the window open. Cancel shuts down the whole application,
 * while the close control only closes the window, so Prompt returns false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using System.Windows.Controls.Primitives;


namespace KeyDepot.Controls.Request
{
    /// <summary>
    /// Interaction logic for SecurityCheckWindow.xaml
    /// </summary>
    public partial class SecurityCheckWindow : System.Windows.Window
    {
        public SecurityCheckWindow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SecurityCheckWindow_Loaded);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            CheckPassword();
        }

        private void CheckPassword()
        {
            // MainList.Instance must already exist and hold SafePassword before this check runs;
            // both values stay SecureString objects for the comparison.
            if (SecureStringUtil.IsEqualTo(MainList.Instance.SafePassword, txtPasswordResponse.SecurePassword))
            {
                DialogResult = true;
                Close();
            }
            else
            {
                this.WrongPassword.Visibility = Visibility.Visible;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel ends the application instead of returning false to the caller.
            Application.Current.Shutdown();
        }

        public static bool Prompt()
        {
            SecurityCheckWindow inst = new SecurityCheckWindow();
            inst.ShowDialog();

            // DialogResult is nullable, and both null (closed by the close control) and false give
            // false.
            if (inst.DialogResult == true)
            {
                return true;
            }

            return false;
        }

        public System.Security.SecureString ResponseText
        {
            get { return txtPasswordResponse.SecurePassword; }
        }

        void SecurityCheckWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtPasswordResponse.Focus();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void SafePassword_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the password box runs the same check as the OK button.
            if (e.Key == Key.Return)
            {
                CheckPassword();
            }
        }
    }
}

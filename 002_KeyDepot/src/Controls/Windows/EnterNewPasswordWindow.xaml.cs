/*
 * Asks for a password twice: each box pushes its SecurePassword into the window's own view model
 * on every change, and that view model (the DataContext) does the checking and saving. Cancel, the
 * close button and dragging are handled here. Instance lets the view model close the window.
 */
using System.Security;
using System.Windows;
using System.Windows.Input;
using KeyDepot.Utils;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Windows
{
    /// <summary>
    /// Asks for an entry's password twice; EnterNewPasswordViewModel.SaveNewPassword writes it,
    /// encrypted, into the open entry form and closes this window through Instance.
    /// </summary>
    public partial class EnterNewPasswordWindow : Window
    {
        /// <summary>
        /// Each constructor overwrites this, so it refers to the most recently created window.
        /// </summary>
        public static EnterNewPasswordWindow Instance { get; set; }

        private readonly EnterNewPasswordViewModel _viewModel = new EnterNewPasswordViewModel();

        public EnterNewPasswordWindow()
        {
            InitializeComponent();
            Instance = this;
            DataContext = _viewModel;
            // Focus is set once the window is loaded, so typing goes into the first box from the
            // start.
            Loaded += (s, e) => NewPassword.Focus();
        }

        /// <summary>
        /// Opens with the entry's current password in both boxes.
        /// </summary>
        public EnterNewPasswordWindow(SecureString password) : this()
        {
            // PasswordBox.Password only takes a plain string; setting it raises PasswordChanged,
            // which passes the value on to the view model.
            NewPassword.Password = SecureStringUtil.SecureStringToString(password);
            RepeatPassword.Password = NewPassword.Password;
        }

        private void NewPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Runs after every edit, so the view model always holds the box's current text.
            _viewModel.NewPassword = NewPassword.SecurePassword;
        }

        private void RepeatPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            _viewModel.RepeatPassword = RepeatPassword.SecurePassword;
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}

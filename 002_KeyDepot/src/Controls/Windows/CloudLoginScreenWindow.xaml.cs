using System.Windows;
using System.Windows.Input;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Windows
{
    /// <summary>
    /// Cloud login: user e-mail and password; works on the login window's view model, whose
    /// CloudLoginCmd and AbortCmd close this window through Instance.
    /// </summary>
    public partial class CloudLoginScreenWindow : Window
    {
        public static CloudLoginScreenWindow Instance { get; set; }

        public CloudLoginScreenWindow()
        {
            InitializeComponent();
            Instance = this;
            DataContext = LoginScreenViewModel.Instance;
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            LoginScreenViewModel.Instance.SafePassword = passwordBox.SecurePassword;
        }

        private void OnEnterPassword(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                LoginScreenViewModel.Instance.CloudLoginCmd.Execute(null);
            }
        }
    }
}

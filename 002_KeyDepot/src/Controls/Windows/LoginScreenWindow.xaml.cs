/*
 * Handles the login window's events and hands them to the LoginScreenViewModel singleton: password
 * changes, the safe selection, the Enter key and import clicks, while the new-safe button opens
 * the CreateNewSafe dialog. On load, the registration check runs with notifications paused. If
 * registration is declined, the application shuts down; otherwise the view model's first-start
 * check follows. Starting the process with a "/minimize" argument hides the window at a fixed size
 * and shows the login tray icon instead.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using AbWpfRegistration;
using KeyDepot.Controls.UserControls;
using KeyDepot.ViewModel;
using KeyDepot.Controls.Wizard;


namespace KeyDepot.Controls.Windows {
  /// <summary>
  /// Interaktionslogik für LoginScreenWindow.xaml
  /// </summary>
  public partial class LoginScreenWindow : Window {
    /// <summary>
    /// Set by each constructor, so it refers to the most recently created login window.
    /// </summary>
    public static LoginScreenWindow Instance { get; set; }
    /// <summary>
    /// See if user clicked 'does not want to register'
    /// </summary>
    bool closedBecauseDoesntWantToRegister = false;
    public LoginScreenWindow() {
      InitializeComponent();
      Instance = this;

      // Element 0 is the program path. Any argument equal to "/minimize" starts the window hidden;
      // MainWindow's auto-close restart passes exactly this argument.
      string[] args = Environment.GetCommandLineArgs();
      foreach (string arg in args) {
        if (arg == "/minimize") {
          AbSettings.G.log("Start a Application in minimize mode.");
          Height = 300;
          Width = 560;
          this.WindowState = WindowState.Minimized;
          this.ShowInTaskbar = true;
          this.SizeToContent = SizeToContent.Height;
          Visibility = Visibility.Hidden;
          KeyDepot.App.Instance.SetNotifyIconOnLogin(Visibility.Visible);
        }
      }
    }

    void CloseButton_MouseDown(object sender, MouseButtonEventArgs e){
        Close();
    }

    private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
        this.DragMove();
    }

    private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e) {
      // Only the SecureString is handed on; the plain-text password is not read here.
      LoginScreenViewModel.Instance.SafePassword = passwordBox.SecurePassword;
    }

    private void CBSafeName_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
      // A null selection is ignored, so the previously active safe name stays in the view model.
      if (SafeName.SelectedItem != null) {
        LoginScreenViewModel.Instance.ActiveSafeName = SafeName.SelectedItem.ToString();
      }
    }

    private void NewSafe_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      
      using (var win = new CreateNewSafe()) {
        win.ShowDialog();
      }
    }

    private void m_window_Loaded(object sender, RoutedEventArgs e) {
      AppReady();
      AbSettings.G.log("LoginScreenWindow Loaded finished after calling Regscreen-Test after: " + (DateTime.Now - KeyDepot.App.startupTime).TotalMilliseconds + "ms (" + closedBecauseDoesntWantToRegister + ")");
      LoginScreenViewModel.Instance.FirstStartCheck();
    }

    private void AppReady() {
      // Notifications stay paused while the registration dialog may be showing and are resumed on
      // both paths, even after a shutdown was requested.
      C.N.PauseNotifications = true;
      if (!AbWpfRegistration.AbWpfRegistration.ShowRegistrationDialogIfNecessary(
                                                  AbSettings.G.Language,
                                                  AbSettings.G.Sk,
                                                  AbSettings.G.Affiliate,
                                                  AbSettings.G.S.AppName)) {
          // Recorded so the log line written in m_window_Loaded reports that registration was
          // declined.
          closedBecauseDoesntWantToRegister = true;
          Application.Current.Shutdown();
          this.Close();
      } else {
        if (AbWpfRegistration.AbWpfRegistration.NewlyRegistered) {
          var registrationSuccessful = new AbGui.NotifyIcon.RegistrationSuccessfulPopup();
          C.N.Balloon(registrationSuccessful);
        }
      }
      C.N.PauseNotifications = false;
    }

    private void OnEnterPassword(object sender, KeyEventArgs e) {
      if (e.Key == Key.Return) {
        // Enter triggers the same command as the login button, with no command parameter.
        LoginScreenViewModel.Instance.LoginCmd.Execute(null);
      }
    }

    private void ImportSafe_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      LoginScreenViewModel.Instance.StartToImport(null);
    }

    public void SetSafeName(string value) {
      if (!String.IsNullOrEmpty(value)) {
        // A null or empty name leaves the current selection unchanged.
        SafeName.SelectedValue = value;
      }
    }
  }
}

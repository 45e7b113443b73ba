/*
 * Drives a multi-page wizard that collects a safe name, an optional cloud e-mail address and a
 * password, then asks CreateNewSafeViewModel to create the safe. Each page's Leave handler
 * validates its input. On failure it sets the wizard's CurrentPage back to that page and raises a
 * view-model flag. The Previous, Next and Unloaded handlers set fields that the Leave handlers
 * read, so validation is skipped when going back or closing. Creation happens in Page4_Leave, at
 * most once, and its result code decides whether the wizard moves on or returns to an earlier
 * page.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using AbSettings;
using KeyDepot.CustomDialog;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using Xceed.Wpf.Toolkit;

namespace KeyDepot.Controls.Wizard
{
    /// <summary>
    ///     Interaction logic for CreateNewSafe.xaml
    /// </summary>
    public partial class CreateNewSafe : IDisposable
    {
        /// <summary>
        /// Set once creation succeeds, so leaving the summary page again does not create a second
        /// safe; it is reset when the wizard loads.
        /// </summary>
        private bool _userCreated;
        /// <summary>
        /// Set on unload so the Leave handlers stop validating while the window tears down.
        /// </summary>
        private bool _unloaded;

        public CreateNewSafe()
        {
            InitializeComponent();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Set by Previous and cleared by Next; while it is true the Leave handlers skip
        /// validation, so the user can always go back.
        /// </summary>
        private bool backPressed = false;
        /// <summary>
        /// Becomes true only after Next is pressed on the wizard's fifth item; until then
        /// Page4_Leave creates nothing.
        /// </summary>
        private bool checkedInput = false;

        private void Page1_Leave(object sender, RoutedEventArgs e)
        {
            //If back button in wizard was pressed, abort any checks, otherwise the page wouldn't be able to leave
            if (backPressed || _unloaded) return;

            // Both flags are cleared first so that a corrected name drops the earlier error
            // message.
            CreateNewSafeViewModel.Instance.SafeNameAlreadyExists = false;
            CreateNewSafeViewModel.Instance.NotValidSafeName = false;

            // Normalisation example: "  My Safe " becomes "  my safe ", then "my safe", then
            // "my_safe".
            string safename = SafeName.Text.ToLower();
            safename = safename.Trim();
            safename = safename.Replace(" ", "_");
            // The safe is created under this normalised name.
            CreateNewSafeViewModel.Instance.SafeName = safename;

            // The safe folder comes from settings and defaults to a Safe folder under the app data
            // path. The .akd check below joins it to the name by plain concatenation, so the
            // folder value needs a trailing separator, as the default has.
            string path = AbSettings.G.Sk.GetValue("SafeFolderPath", AbSettings.G.GetAppDataPath() + "\\Safe\\");

            var validName = !string.IsNullOrEmpty(safename) &&
                                 safename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                                 !File.Exists(Path.Combine(path, SafeName.Text));

            // Names of three characters or fewer are rejected: "abc" fails and "abcd" passes.
            // Setting CurrentPage to the sender keeps the wizard on this page.
            if (safename.Length <= 3 || !validName)
            {
                SafeName.BorderBrush = Brushes.Red;
                CreateNewSafeViewModel.Instance.NotValidSafeName = true;
                WizardCreateSafe.CurrentPage = (WizardPage)sender;
            }


            // This check runs independently of the one above, so both flags can be set for one
            // name.
            if (File.Exists(path + safename + ".akd"))
            {
                SafeName.BorderBrush = Brushes.Red;
                CreateNewSafeViewModel.Instance.SafeNameAlreadyExists = true;
                WizardCreateSafe.CurrentPage = (WizardPage)sender;
            }
        }


        private bool IsValidEmail(string emailAddress)
        {
          return  System.Text.RegularExpressions.Regex.IsMatch(emailAddress, @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
        }

        private void Page2_Leave(object sender, RoutedEventArgs e)
        {
            //If back button in wizard was pressed, abort any checks, otherwise the page wouldn't be able to leave
            if (backPressed || _unloaded) return;

            
            // The address is checked only while cloud is ticked. Unticked, the page always lets
            // the user leave. The flag is cleared first so that a corrected address drops the
            // earlier error.
            CreateNewSafeViewModel.Instance.NotValidUsername = false;
            if (CloudActive.IsChecked == true && !IsValidEmail(CloudUsername.Text))
            {
                CloudUsername.BorderBrush = Brushes.Red;
                CreateNewSafeViewModel.Instance.NotValidUsername = true;
                WizardCreateSafe.CurrentPage = (WizardPage)sender;
            }
        }

        private void Page3_Leave(object sender, RoutedEventArgs e)
        {
            //If back button in wizard was pressed, abort any checks, otherwise the page wouldn't be able to leave
            if (backPressed || _unloaded) return;

            // A mismatch is reported before strength is checked, and the early return leaves the
            // summary page unfilled.
            if (!SafePassword.SecurePassword.IsEqualTo(RepeatSafePassword.SecurePassword))
            {
                SafePassword.BorderBrush = Brushes.Red;
                WizardCreateSafe.CurrentPage = (WizardPage)sender;
                CreateNewSafeViewModel.Instance.NotValidSafePassword = true;
                return;
            }
            // Blank, VeryWeak and Weak scores are refused; any other score lets the page fill the
            // summary.
            PasswordStrengthMeter.PasswordScore passwordStrength =
                PasswordStrengthMeter.CheckStrength(SafePassword.Password);
            if (passwordStrength == PasswordStrengthMeter.PasswordScore.Blank ||
                passwordStrength == PasswordStrengthMeter.PasswordScore.VeryWeak ||
                passwordStrength == PasswordStrengthMeter.PasswordScore.Weak)
            {
                SafePassword.BorderBrush = Brushes.Red;
                WizardCreateSafe.CurrentPage = (WizardPage)sender;
                CreateNewSafeViewModel.Instance.NotValidSafePassword = true;
                return;
            }


            Page4_SafeName.Text = CreateNewSafeViewModel.Instance.SafeName;

            // The cloud address is shown only if it is longer than three characters. Otherwise the
            // localised no-cloud text appears, as it also does after cloud is unticked and the
            // address cleared.
            if (CloudUsername.Text.Length > 3)
            {
                Page4_CloudUser.Text = CloudUsername.Text;
            }else
            {
                Page4_CloudUser.Text = KeyDepot.Language.Instance.NoActiveCloudAccount;
            }

            
            // The summary password box receives the password as a plain string converted from the
            // SecureString.
            Page4_SafePassword.Password = SafePassword.SecurePassword.SecureStringToString();
        }

        private void WizardCreateSafe_OnLoaded(object sender, RoutedEventArgs e)
        {
            _userCreated = false;
        }

        private void WizardCreateSafe_OnPrevious(object sender, Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs e)
        {
            backPressed = true;
        }

        private void WizardCreateSafe_OnNext(object sender, Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs e)
        {
            var wizard = sender as Xceed.Wpf.Toolkit.Wizard;
            backPressed = false;
            // Only Next on the fifth item arms creation, and Page4_Leave checks this flag.
            if (wizard != null && wizard.CurrentPage == WizardCreateSafe.Items[4]) checkedInput = true;
        }

        private void Page4_Leave(object sender, RoutedEventArgs e)
        {
            // Returns without creating anything when a safe was already made, when Next has not
            // armed creation, or when there is no view-model instance.
            if (_userCreated || !checkedInput || CreateNewSafeViewModel.Instance == null) return;

            int returnval = CreateNewSafeViewModel.Instance.CreateNewSafe(SafePassword.SecurePassword);

            // A return of 1 is treated as success. After a 400 ms pause the login screen's safe
            // names are refreshed, and the new safe, with its .akd extension, becomes the last
            // active one.
            if (returnval == 1)
            {
                System.Threading.Thread.Sleep(400);
                LoginScreenViewModel.Instance.UpdateSafeNames();
                LoginScreenViewModel.Instance.LastActiveSafeName = CreateNewSafeViewModel.Instance.SafeName + ".akd";
                _userCreated = true;
            } else if (returnval == (int) CreateNewSafeViewModel.ProvisioningResponse.UsernameAlreadyExists)
            {
                // A taken cloud user name sends the user back to Page2 and swaps the format error
                // for the already-exists error.
                WizardCreateSafe.CurrentPage = Page2;
                CloudUsername.BorderBrush = Brushes.Red;
                CreateNewSafeViewModel.Instance.NotValidUsername = false;
                CreateNewSafeViewModel.Instance.UsernameAlreadyExists = true;

            }else if (returnval == (int) CreateNewSafeViewModel.ProvisioningResponse.MissingInformation)
            {
                // Missing information and any unlisted code keep the wizard on this page with an
                // error box; a lost internet connection instead returns to Page2.
                WizardCreateSafe.CurrentPage = (WizardPage) sender;
                WPFMessageBox.Show(
                    KeyDepot.Language.Instance.WizardCreateSafe_ErrorMissingInformation,
                    KeyDepot.Language.Instance.WizardCreateSafe_ErrorMissingInformationLong,
                    WPFMessageBoxImage.Error);
            }
            else if (returnval == (int) CreateNewSafeViewModel.ProvisioningResponse.NoInternetConnection)
            {
                WizardCreateSafe.CurrentPage = Page2;
                WPFMessageBox.Show(
                    KeyDepot.Language.Instance.NoInternetConnection,
                    KeyDepot.Language.Instance.WizardCreateSafe_ErrorSafeCreateNoInternet,
                    WPFMessageBoxImage.Error);
            }
            else
            {
                WizardCreateSafe.CurrentPage = (WizardPage) sender;
                WPFMessageBox.Show(
                    KeyDepot.Language.Instance.WizardCreateSafe_ErrorSafeCreate,
                    KeyDepot.Language.Instance.WizardCreateSafe_ErrorSafeCreate,
                    WPFMessageBoxImage.Error);
            }
        }


        private void SafePassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // The score is recomputed only for a non-empty password; an empty box leaves the last
            // score in the view model.
            if (SafePassword.SecurePassword.Length > 0)
            {
                CreateNewSafeViewModel.Instance.PasswordScore =
                    PasswordStrengthMeter.CheckStrength(SafePassword.SecurePassword.SecureStringToString());
            }

            // There are three outcomes. A matching pair scoring Medium or better enables Next. A
            // matching pair longer than three characters but weaker disables Next and sets the
            // invalid-password flag. Otherwise, on a mismatch or a short pair, Next is disabled
            // without that flag, so partial typing shows no error.
            if (SafePassword.SecurePassword.IsEqualTo(RepeatSafePassword.SecurePassword) && (CreateNewSafeViewModel.Instance.PasswordScore == PasswordStrengthMeter.PasswordScore.Medium
                                                                                             || CreateNewSafeViewModel.Instance.PasswordScore == PasswordStrengthMeter.PasswordScore.Strong ||
                                                                                             CreateNewSafeViewModel.Instance.PasswordScore == PasswordStrengthMeter.PasswordScore.VeryStrong ||
                                                                                             CreateNewSafeViewModel.Instance.PasswordScore == PasswordStrengthMeter.PasswordScore.Strongest))
            {
                CreateNewSafeViewModel.Instance.SafePasswordEqual = true;
                WizardCreateSafe.CurrentPage.CanSelectNextPage = true;
                CreateNewSafeViewModel.Instance.NotValidSafePassword = false;
            }
            else if (SafePassword.SecurePassword.Length > 3 && SafePassword.SecurePassword.IsEqualTo(RepeatSafePassword.SecurePassword))
            {
                WizardCreateSafe.CurrentPage.CanSelectNextPage = false;
                CreateNewSafeViewModel.Instance.SafePasswordEqual = false;
                CreateNewSafeViewModel.Instance.NotValidSafePassword = true;
            }
            else
            {
                WizardCreateSafe.CurrentPage.CanSelectNextPage = false;
                CreateNewSafeViewModel.Instance.SafePasswordEqual = false;
                CreateNewSafeViewModel.Instance.NotValidSafePassword = false;
            }
        }

        private void CloudActive_OnUnchecked(object sender, RoutedEventArgs e)
        {
            // Clearing both the box and the view-model value makes later steps treat the safe as
            // having no cloud account.
            CloudUsername.Text = "";
            CreateNewSafeViewModel.Instance.CloudUsername = "";
        }

        private void WizardCreateSafe_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _unloaded = true;
        }

        public void Dispose()
        {
            //Clears the formerly written inputs, otherwise they remain when the user wants to create a safe again
            CreateNewSafeViewModel.Instance.Clear();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Close();
        }

        private void btn_clickEye(object sender, RoutedEventArgs e)
        {
            // Toggles between the masked box and a plain text box filled with the same password,
            // swapping the button's icon glyph to match.
            if (Page4_SafePassword.IsVisible)
            {
                Page4_SafePassword.Visibility = Visibility.Collapsed;
                Page4_ClearSafePassword.Text = Page4_SafePassword.SecurePassword.SecureStringToString();
                Page4_ClearSafePassword.Visibility = Visibility.Visible;
                btnEye.Content = "\ue60b";
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return;
            }
            Page4_SafePassword.Visibility = Visibility.Visible;
            Page4_ClearSafePassword.Visibility = Visibility.Collapsed;
            btnEye.Content = "\ue60c";
        }
    }
}

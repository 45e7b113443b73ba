/*
 * Code-behind for a form that creates a new password entry, wraps it in a view model, binds the
 * fields to the entry and binds the button area to the view model. It switches between a masked
 * field and a plain text field that shows the decrypted password. Clicking a label puts the caret
 * at the end of its field. The website button opens the domain. When the domain field loses focus,
 * the form derives a brand logo from the host name, or falls back to a default logo. The handlers
 * depend on the view model and DataContext that the constructor sets.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using KeyDepot.Controls.Windows;
using AbCommons.Internet;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Interaction logic for NewPasswordEntryForm.xaml
    /// </summary>
    public partial class NewPasswordEntryForm : UserControl
    {
        public PasswordEntry PasswordEntry { get; set; }
        public PasswordEntryFormViewModel PasswordEntryFormViewModel { get; set; }


        public NewPasswordEntryForm()
        {
            InitializeComponent();

            PasswordEntry newEntry = new PasswordEntry();
            // The salt is stored with the entry and later passed, with the encrypted password, to
            // SimpleAes.AesDecryption when the password is revealed.
            newEntry.passwordsalt = SecurityUtil.GetSalt(6);
            // The domain is prefilled with a scheme, so the URL button starts in whatever state
            // IsValidUrl gives for that bare prefix.
            newEntry.domain = "https://";

            this.btnUrl.IsEnabled = AbCommons.Internet.InternetTools.IsValidUrl(newEntry.domain);

            PasswordEntryFormViewModel = new PasswordEntryFormViewModel(newEntry);
            // The input fields bind to the entry itself, while the Buttons area binds to the view
            // model that wraps it.
            this.DataContext = PasswordEntryFormViewModel.PasswordEntry;
            Buttons.DataContext = PasswordEntryFormViewModel;

            // The form starts in masked mode, so the eye handler's first click takes the reveal
            // branch.
            ClearPasswordField.Visibility = Visibility.Collapsed;

            BitmapImage defaultImageLogo = new BitmapImage();
            defaultImageLogo.BeginInit();
            // This pack URI points to a resource in the KeyDepot assembly, and Domain_LostFocus
            // reuses the same default when a brand logo cannot be loaded.
            defaultImageLogo.UriSource = new Uri("pack://application:,,,/KeyDepot;component/Brandlogo/Default/kein_logo.png");
            defaultImageLogo.EndInit();
            this.BrandLogo.Source = defaultImageLogo;
        }

        private void btn_clickEye(object sender, RoutedEventArgs e)
        {
            if (ClearPasswordField.Visibility.Equals(Visibility.Visible))
            {
                //Hide Password
                PasswordEntryFormViewModel.Instance.PasswordUnEncrypted = false;
                // Clearing the text takes the decrypted password out of the visible control
                // instead of only hiding it.
                ClearPasswordField.Text = "";
                ClearPasswordField.Visibility = Visibility.Collapsed;
                PasswordField.Visibility = Visibility.Visible;
                // The button content is swapped to the other of two characters, so it shows which
                // mode the form is in.
                btnEye.Content = "\xE60B";
            }
            else
            {
                //Show Password
                PasswordEntry entry = (PasswordEntry)this.DataContext;
                ClearPasswordField.Visibility = Visibility.Visible;
                // The DataContext is cast back to the PasswordEntry set in the constructor, and
                // the stored ciphertext is decrypted with that entry's own salt.
                ClearPasswordField.Text = SimpleAes.AesDecryption(entry.password, entry.passwordsalt);
                PasswordField.Visibility = Visibility.Collapsed;
                btnEye.Content = "\xE60C";
            }
        }

        private void btn_clickEdit(object sender, RoutedEventArgs e)
        {
            EnterNewPasswordWindow enterNewPasswordDialog = new EnterNewPasswordWindow();

            // ShowDialog blocks until the dialog closes, and its result is not read here.
            enterNewPasswordDialog.ShowDialog();
        }

        private void Click_Username(object sender, RoutedEventArgs e)
        {
            // Selecting zero characters at the end of the text puts the caret after the existing
            // text before focusing; the Domain, Comment and Name handlers work the same way.
            this.Username.Select(this.Username.Text.Length, 0);
            this.Username.Focus();
        }

        private void Click_Domain(object sender, RoutedEventArgs e)
        {
            this.Domain.Select(this.Domain.Text.Length, 0);
            this.Domain.Focus();
        }

        private void Click_Comment(object sender, RoutedEventArgs e)
        {
            this.Comment.Select(this.Comment.Text.Length, 0);
            this.Comment.Focus();
        }

        private void Click_Name(object sender, RoutedEventArgs e)
        {
            this.Name.Select(this.Name.Text.Length, 0);
            this.Name.Focus();
        }

        private void Click_Website(object sender, RoutedEventArgs e)
        {
            if (this.Domain.Text.Length > 0 && InternetTools.IsValidUrl(this.Domain.Text))
            {
                try
                {
                    string url = this.Domain.Text;
                    if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                    {
                        url = "http://" + url;
                    }
                    InternetTools.OpenURL(url);
                }
                catch (Exception ex)
                {
                    // Failures to open the URL are only written to the console, and the form stays
                    // unchanged.
                    Console.WriteLine(ex.Message);
                }
            }
        }
        
        private void ClearPasswordField_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Domain_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Domain.Text.Length > 5)
            {
                String url = null;
                if (!this.Domain.Text.StartsWith("http://") && !this.Domain.Text.StartsWith("https://"))
                {
                    url = "http://" + this.Domain.Text;
                }
                else
                {
                    url = this.Domain.Text;
                }

                // Only a well-formed absolute URI goes on to the logo lookup; anything else
                // disables the URL button and keeps the current logo.
                if (url != null && Uri.IsWellFormedUriString(url, UriKind.Absolute) == true)
                {
                    try
                    {
                        this.btnUrl.IsEnabled = AbCommons.Internet.InternetTools.IsValidUrl(url);
                        string host;
                        Uri uri = new Uri(url);
                        if (uri.Authority.StartsWith("www."))
                        {
                            host = uri.Authority.Substring(4);
                        }
                        else
                        {
                            host = uri.Authority;
                        }

                        string brandLogoName = string.Format("{0}.{1}", host, "png");

                        Uri brandImageUri = new Uri(@"pack://application:,,,/KeyDepot;component/Brandlogo/" + brandLogoName);
                        BitmapImage brandImage = new BitmapImage();
                        brandImage.BeginInit();
                        brandImage.UriSource = brandImageUri;
                        // If building the URI or loading the image throws, the catch block below
                        // shows the default logo instead.
                        brandImage.EndInit();
                        //Check if Logo exists and load the Brandlogo otherwise load the default logo

                        BrandLogo.Source = brandImage;
                        // The displayed image is also stored on the entry, so the logo chosen here
                        // is saved with the new entry.
                        PasswordEntryFormViewModel.PasswordEntry.brandpath = brandImage; 
                    }

                    catch (Exception)
                    {
                        BitmapImage defaultImageLogo = new BitmapImage();
                        defaultImageLogo.BeginInit();
                        defaultImageLogo.UriSource = new Uri("pack://application:,,,/KeyDepot;component/Brandlogo/Default/kein_logo.png");
                        defaultImageLogo.EndInit();
                        this.BrandLogo.Source = defaultImageLogo;
                        PasswordEntryFormViewModel.PasswordEntry.brandpath = defaultImageLogo; 
                    }
                }
                else
                {
                    // A malformed URL disables the button but leaves the previously shown logo in
                    // place.
                    this.btnUrl.IsEnabled = false;
                }
            }
            else
            {
                this.btnUrl.IsEnabled = false;
            }
        }
    }
}

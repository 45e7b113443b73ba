/*
 * Modal dialog that asks for a new category name. Prompt shows it and returns the typed text when
 * OK passes CheckLength, or null when the dialog is cancelled or closed. CheckLength also shows or
 * hides the error label, so a failed attempt leaves the dialog open with the message visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Request
{
    public partial class NewCategoryNameWindow : Window
    {
        public NewCategoryNameWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.NewCategoryNameWindow_Loaded;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (CheckLength())
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Any non-empty text passes, even whitespace only; a later valid attempt hides an error
        /// shown earlier.
        /// </summary>
        private bool CheckLength()
        {
            if (txtResponse.Text.Length > 0)
            {
                WrongCategory.Visibility = Visibility.Hidden;
                return true;
            }
            WrongCategory.Visibility = Visibility.Visible;
            return false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public static string Prompt()
        {
            NewCategoryNameWindow inputDialog = new NewCategoryNameWindow();
            inputDialog.ShowDialog();
            // Null means cancelled or closed, which callers can tell apart from a name because OK
            // never accepts empty text.
            if (inputDialog.DialogResult == true) return inputDialog.txtResponse.Text;
            return null;
        }

        public string ResponseText
        {
            get { return txtResponse.Text; }
        }

        private void NewCategoryNameWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtResponse.Focus();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}

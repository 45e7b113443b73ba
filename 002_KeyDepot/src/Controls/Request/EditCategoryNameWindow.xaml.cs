/*
 * Modal dialog that shows a category name for editing and returns the edited text through the
 * static Prompt method. Prompt builds the window, shows it modally, and returns the text only when
 * OK has set DialogResult to true. Cancel, the close control or any other way of closing makes
 * Prompt return null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.CoreClasses;
using System.Windows.Controls.Primitives;


namespace KeyDepot.Controls.Request
{
    /// <summary>
    /// Interaction logic for EditCategoryNameWindow.xaml
    /// </summary>
    public partial class EditCategoryNameWindow : System.Windows.Window
    {
        public EditCategoryNameWindow(string currentCategoryName)
        {
            InitializeComponent();
            // Focus goes to the text box once the window has loaded, so the user can type straight
            // away.
            Loaded += new RoutedEventHandler(EditCategoryNameWindow_Loaded);
            txtResponse.Text = currentCategoryName;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // OK with an empty box does nothing and the window stays open, so Prompt never returns
            // an empty string.
            if (txtResponse.Text.Length > 0)
            {
                DialogResult = true;
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public static string Prompt(string currentCategoryName)
        {
            EditCategoryNameWindow inst = new EditCategoryNameWindow(currentCategoryName);
            inst.ShowDialog();

            if (inst.DialogResult == true)
            {
                // The window is closed but the object still exists, so its text box can still be
                // read here.
                return inst.txtResponse.Text;
            }

            return null;
        }

        public String ResponseText
        {
            get { return txtResponse.Text; }
        }

        void EditCategoryNameWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.txtResponse.Focus();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}

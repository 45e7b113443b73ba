/*
 * Shows one PasswordEntry, bound as DataContext, in a small window placed at the right edge of the
 * primary screen. The window can be dragged, lets the user switch between the masked and the
 * clear-text password field, and asks the view model to clear the clipboard when closed with the
 * close button.
 */
using System.Security;
using System.Windows;
using System.Windows.Input;
using AbCommons;
using AbGui;
using KeyDepot.CoreClasses;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für CopyPasswordEntryView.xaml
    /// </summary>
    public partial class CopyPasswordEntryView : Window
    {
        /// <summary>
        /// Holds the most recently constructed window and is not reset when that window closes.
        /// </summary>
        public static CopyPasswordEntryView Instance { get; set; }

        public CopyPasswordEntryView(PasswordEntry passwordEntry)
        {
            InitializeComponent();
            Instance = this;

            // On a 1920x1080 screen a 300x200 window gets Left 1620 and Top 440, flush right and
            // vertically centred.
            Left = SystemParameters.PrimaryScreenWidth - Width;
            Top = (SystemParameters.PrimaryScreenHeight / 2) - (Height / 2);

            DataContext = passwordEntry;
            // The window starts masked; only the eye button reveals the clear text.
            ClearPasswordField.Visibility = Visibility.Hidden;
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clipboard is cleared only on this close path, before the window goes away.
            CopyPasswordEntryFormViewModel.ClearClipboard();
            Close();
        }

        private void btn_clickEye(object sender, RoutedEventArgs e)
        {
            // Swaps which field is visible and sets the button glyph to match the new state.
            if (ClearPasswordField.Visibility == Visibility.Visible)
            {
	            ClearPasswordField.Visibility = Visibility.Hidden;
	            PasswordField.Visibility = Visibility.Visible;
	            btnEye.Content = "\ue60b";
            }
            else
            {
				ClearPasswordField.Visibility = Visibility.Visible;
	            PasswordField.Visibility = Visibility.Hidden;
	            btnEye.Content = "\ue60c";
            }
	        
        }
    }
}

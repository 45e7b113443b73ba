/*
 * Code-behind for a password generator window bound to a PasswordGenerateViewModel, which is
 * created either empty or for a given PasswordEntry. Both constructors publish the window through
 * the static Instance, so other code can reach it, for example to call CloseWindow. The eye button
 * switches between masked and plain password fields, and pressing the left mouse button on the
 * move area drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using KeyDepot.Controls.Windows;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using Xceed.Wpf.Toolkit;
using System.Windows.Input;
using System;
using KeyDepot.ViewModel;
using AbCommons.Internet;


namespace KeyDepot.Controls.Windows
{
    /// <summary>
    /// Interaction logic for PasswordGeneratorWindow.xaml
    /// </summary>
    public partial class PasswordGeneratorWindow : Window
    {
        public static PasswordGeneratorWindow Instance { get; set; }
        public PasswordGenerateViewModel ViewModel { get; private set; }

        public PasswordGeneratorWindow()
        {
            InitializeComponent();
            // Instance holds the most recently constructed window; constructing another window
            // overwrites it.
            Instance = this;
            this.ViewModel = new PasswordGenerateViewModel();
            this.DataContext = this.ViewModel;
        }

        public PasswordGeneratorWindow(PasswordEntry passwordEntry)
        {
            InitializeComponent();
            Instance = this;
            // This constructor differs from the parameterless one only in passing the entry to the
            // view model.
            this.ViewModel = new PasswordGenerateViewModel(passwordEntry);
            this.DataContext = this.ViewModel;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Each time the grid raises Loaded, 10 is added to the window width.
            Width += 10;
            RenderSize = DesiredSize;
        }

        private void btn_clickEye(object sender, RoutedEventArgs e)
        {
            // Only visibility and the button content change here; this handler does not set or
            // clear the plain text field's content.
            if (this.ClearPasswordField.Visibility.Equals(Visibility.Visible))
            {
                //Hide Password
                this.ClearPasswordField.Visibility = Visibility.Collapsed;
                this.PasswordField.Visibility = Visibility.Visible;
                this.btnEye.Content = "\xE60B";
            }
            else
            {
                //Show Password
                this.ClearPasswordField.Visibility = Visibility.Visible;
                this.PasswordField.Visibility = Visibility.Collapsed;
                this.btnEye.Content = "\xE60C";
            }
        }
   
        public void CloseWindow()
        {
            Close();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is down, which is why it is called
            // from this handler.
            this.DragMove();
        }
    }
}

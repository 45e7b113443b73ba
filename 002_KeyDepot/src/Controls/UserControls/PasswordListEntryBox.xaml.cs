/*
 * Code-behind for a user control whose layout and bindings come entirely from its XAML, adding no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using KeyDepot.ViewModel;



namespace KeyDepot.Controls.UserControls
{
    /// <summary>
    /// Interaction logic for PasswordListEntryBox.xaml
    /// </summary>
    public partial class PasswordListEntryBox
    {
        public PasswordListEntryBox()
        {
            // Builds the XAML-declared elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}

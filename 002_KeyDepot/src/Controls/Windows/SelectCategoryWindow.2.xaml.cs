using System.Windows;
using System.Windows.Controls;
using KeyDepot.CoreClasses;
using KeyDepot.Model;

namespace KeyDepot.Controls.Windows
{
    /// <summary>
    /// Interaction logic for SelectCategoryWindow.xaml
    /// </summary>
    public partial class SelectCategoryWindow : Window
    {
        /// <summary>
        /// Set only by the first window created; a later window leaves it pointing at the first,
        /// possibly closed, one.
        /// </summary>
        private static SelectCategoryWindow _instance; 

        public static SelectCategoryWindow Instance 
        { 
            get
            {
                return _instance; 
            }
            private set
            {
                _instance = value; 
            }
        }

        public PasswordEntry PasswordEntry
        {
            get
            {
                return (PasswordEntry)GetValue(PwEntryProperty);
            }
            set
            {
                SetValue(PwEntryProperty, value);
            }
        }

        /// <summary>
        /// Registered under the name "PasswordEntry", so XAML bindings use that name rather than
        /// the field name.
        /// </summary>
        public static readonly DependencyProperty PwEntryProperty = DependencyProperty.Register("PasswordEntry", typeof(PasswordEntry), typeof(SelectCategoryWindow), new UIPropertyMetadata());

        public SelectCategoryWindow()
        {
            InitializeComponent();

            if (_instance == null)
            {
                _instance = this; 
            }
        }
    }
}

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using KeyDepot.CoreClasses;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Windows
{
    /// <summary>
    /// Interaktionslogik für SelectCategoryWindow.xaml
    /// </summary>
    public partial class SelectCategoryWindow
    {
        private static SelectCategoryWindow _instance;

        public static SelectCategoryWindow Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Static field shared by every instance, so constructing another window replaces the entry
        /// seen by the one already open.
        /// </summary>
        private static PasswordEntry _passwordEntry;

        /// <summary>
        /// Registered under the name "PasswordEntry", the name that XAML bindings use, matching
        /// the property below.
        /// </summary>
        public static readonly DependencyProperty PasswordEntryProperty = DependencyProperty.Register("PasswordEntry", typeof(PasswordEntry), typeof(SelectCategoryWindow), new UIPropertyMetadata());

        public SelectCategoryWindow() : this(null)
        {
        }

        /// <summary>
        /// Window for selecting the category.
        /// </summary>
        /// <param name="passwordEntry"></param>
        public SelectCategoryWindow(PasswordEntry passwordEntry)
        {
            InitializeComponent();
            DataContext = passwordEntry;
            PasswordEntry = passwordEntry;

            // Select the current category.
            if (passwordEntry != null && passwordEntry.category_name != null)
            {
                try
                {
                    // Single throws if no category or more than one has this category_id; the
                    // catch then selects the first entry. The guard checks category_name, but the
                    // lookup uses category_id. The entry itself is selected, since the box shows
                    // the categories sorted by position.
                    SelectCategory.SelectedItem =
                        SecuCategoryListViewModel.Instance.CategoryEntries.Single(x => x.category_id == passwordEntry.category_id);
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("Can´t find the current category in the list. Error:" + ex.GetBaseException());
                    SelectCategory.SelectedIndex = 0;
                }

            }
            
            // Set last, so Instance still returns the previous window, or null, while this
            // constructor runs.
            _instance = this;
        }

        public PasswordEntry PasswordEntry
        {
            get { return _passwordEntry; }
            set { _passwordEntry = value; SetValue(PasswordEntryProperty, value); }
        }


        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}

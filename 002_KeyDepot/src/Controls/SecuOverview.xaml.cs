namespace KeyDepot.Controls
{
    /// <summary>
    /// Overview control.
    /// </summary>
    public partial class SecuOverview
    {
        /// <summary>
        /// Only loads the XAML: the entry list of SecuListViewModel.Instance.
        /// </summary>
        public SecuOverview()
        {
            InitializeComponent();
        }
    }
}

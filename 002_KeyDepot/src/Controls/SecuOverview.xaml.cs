namespace KeyDepot.Controls
{
    /// <summary>
    /// Overview control.
    /// </summary>
    public partial class SecuOverview
    {
        /// <summary>
        /// Only loads the XAML, which is an empty grid.
        /// </summary>
        public SecuOverview()
        {
            InitializeComponent();
        }
    }
}

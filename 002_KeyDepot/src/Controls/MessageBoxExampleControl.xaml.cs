namespace KeyDepot.Controls
{
    /// <summary>
    /// Example content for a message box with a text field and a check box.
    /// </summary>
    public partial class MessageBoxExampleControl
    {
        /// <summary>
        /// Nullable because IsChecked is null when the check box is indeterminate.
        /// </summary>
        public bool? Checked
        {
            get { return checkBox1.IsChecked; }
        }

        public string Text
        {
            get { return textBox1.Text; }
        }

        public MessageBoxExampleControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control whose constructor only loads its XAML markup and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace KeyDepot.Controls.UserControls
{
    /// <summary>
    /// Interaction logic for ItemInClipboard.xaml
    /// </summary>
    public partial class ItemInClipboard : UserControl
    {
        public ItemInClipboard()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control that only loads its XAML-defined layout and adds no behavior of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using KeyDepot.CoreClasses;
using KeyDepot.Model;

namespace KeyDepot.Controls
{
    /// <summary>
    /// Interaction logic for SecuSaver.xaml
    /// </summary>
    public partial class SecuSaver : UserControl
    {
        public SecuSaver()
        {
            InitializeComponent();
        }
    }
}

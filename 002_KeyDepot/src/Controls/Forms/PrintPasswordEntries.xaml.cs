/*
 * Code-behind for a print/export window whose close control closes it and whose export-path button
 * opens a Windows Forms folder dialog, writing the chosen folder into the PrintViewModel that the
 * window expects as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyDepot.Utils;
using System.Windows.Forms;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// Interaction logic for PrintPasswordEntries.xaml
    /// </summary>
    public partial class PrintPasswordEntries : Window
    {
        public PrintPasswordEntries()
        {
            InitializeComponent();
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void ExportPath_OnClick(object sender, RoutedEventArgs e)
        {
            using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();
            // Only an OK result changes ExportLocation, so cancelling keeps the previous value.
            // The cast throws if DataContext is not a PrintViewModel.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ((PrintViewModel)DataContext).ExportLocation = folderBrowserDialog.SelectedPath;
            }
        }
    }
}

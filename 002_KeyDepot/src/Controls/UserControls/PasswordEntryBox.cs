using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AbCommons.Internet;
using ImageNexus.BenScharbach.Common.PasswordGenerator;
using KeyDepot.Controls.Forms;
using KeyDepot.Controls.Windows;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;
using CopyPasswordEntryView = KeyDepot.Controls.Forms.CopyPasswordEntryView;

namespace KeyDepot.Controls.UserControls
{
    /// <summary>
    /// Interaktionslogik für PasswordEntryBox.xaml
    /// </summary>
    public partial class PasswordEntryBox : UserControl
    {
        public PasswordEntryBox()
        {
            InitializeComponent();
        }


        private void HoverActivateEditMode(object sender, MouseButtonEventArgs e)
        {
        }

        private void BrandClick_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CopyPasswordEntryView.Instance != null)
                CopyPasswordEntryView.Instance.Close();

            // The cast needs the DataContext to be a PasswordEntry; any other type throws.
            var entry = (PasswordEntry)DataContext;
            var domain = SimpleAes.AesDecryption(entry.domain, entry.passwordsalt);
            if (!domain.StartsWith("http://") && !domain.StartsWith("https://"))
                domain = "http://" + domain;


            if (InternetTools.IsValidUrl(domain))
            {
                InternetTools.OpenURL(domain);
                MainWindow.Instance.WindowState = WindowState.Minimized;
                var view = new CopyPasswordEntryView(DataContext as PasswordEntry);
                // ShowDialog blocks until the copy view is closed.
                view.ShowDialog();
            }
            else
            {
                
                var view = new CopyPasswordEntryView(DataContext as PasswordEntry);
                view.ShowDialog();
                // This runs only after the dialog closes, because ShowDialog blocks.
                AbSettings.G.log("Not valid url:" + domain + " found. Can´t open in Browser.");
            }
        }
    }
}

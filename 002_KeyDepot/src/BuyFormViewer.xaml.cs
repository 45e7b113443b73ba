/*
 * Shows a buy prompt with a yes and a no choice, whose texts come from C.L in the constructor.
 * Choosing yes opens a purchase link, picked by language, and then closes the window; choosing no
 * only closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using KeyDepot.Controls;

namespace KeyDepot
{
    public partial class BuyFormViewer : AbGui.ShadowedWindow
    {
        //Buy Window
        public BuyFormViewer()
        {
            this.InitializeComponent();

            this.m_yes.Title = C.L.Buy_YesTitle;
            this.m_yes.Info = C.L.Buy_YesText;

            this.m_no.Title = C.L.Buy_NoTitle;

            this.m_header.MainWindow = this;

            //Person image for the German version
            if (KeyDepot.Language.IsGermanStatic())
            {
                BitmapImage bmp2 = new BitmapImage();
                // UriSource must be set between BeginInit and EndInit, because a BitmapImage
                // cannot be changed after EndInit.
                bmp2.BeginInit();
                bmp2.UriSource = new System.Uri("pack://application:,,,/AbGui;component/Images/person_v2.png");
                bmp2.EndInit();
                this.imagePerson.Source = bmp2;
            }
        }

        //Buy on this computer
        private void m_yes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Start Browser
            if (C.L.IsGerman())
            {
                AbGui.Helper.CreateProcess(AbSettings.G.S.BuyLink_de);
            }
            else
            {
                // Every language for which C.L.IsGerman() is false gets BuyLink_en.
                AbGui.Helper.CreateProcess(AbSettings.G.S.BuyLink_en);
            }

            //Close window
            this.Close();
        }

        //Dont buy
        private void m_no_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}

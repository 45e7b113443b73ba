/*
 * Wraps the WPF MessageBox in the program's own enums. The shorter overloads fill in an OK button
 * and no image. The full overload maps buttons and image to the system values, shows the box and
 * maps the clicked button back.
 */
using System.Windows;

namespace KeyDepot.CustomDialog
{
    public enum WPFMessageBoxButtons { OK, OKCancel, YesNo, YesNoCancel }

    /// <summary>
    /// Alert is shown with the system Warning icon.
    /// </summary>
    public enum WPFMessageBoxImage { None, Information, Question, Alert, Error }

    /// <summary>
    /// None is the answer for any system result other than OK, Cancel, Yes or No.
    /// </summary>
    public enum WPFMessageBoxResult { None, OK, Cancel, Yes, No }

    /// <summary>
    /// The program's message box: title, text, buttons and image, shown with the system box.
    /// </summary>
    public static class WPFMessageBox
    {
        public static WPFMessageBoxResult Show(string title, string text)
        {
            return Show(title, text, WPFMessageBoxButtons.OK, WPFMessageBoxImage.None);
        }

        public static WPFMessageBoxResult Show(string title, string text, WPFMessageBoxImage image)
        {
            return Show(title, text, WPFMessageBoxButtons.OK, image);
        }

        public static WPFMessageBoxResult Show(string title, string text, WPFMessageBoxButtons buttons)
        {
            return Show(title, text, buttons, WPFMessageBoxImage.None);
        }

        public static WPFMessageBoxResult Show(string title, string text, WPFMessageBoxButtons buttons, WPFMessageBoxImage image)
        {
            // Any value not matched, OK included, gives a single OK button.
            MessageBoxButton button = buttons == WPFMessageBoxButtons.OKCancel ? MessageBoxButton.OKCancel
                                    : buttons == WPFMessageBoxButtons.YesNo ? MessageBoxButton.YesNo
                                    : buttons == WPFMessageBoxButtons.YesNoCancel ? MessageBoxButton.YesNoCancel
                                    : MessageBoxButton.OK;
            // None and any unmatched value show no icon.
            MessageBoxImage icon = image == WPFMessageBoxImage.Information ? MessageBoxImage.Information
                                 : image == WPFMessageBoxImage.Question ? MessageBoxImage.Question
                                 : image == WPFMessageBoxImage.Alert ? MessageBoxImage.Warning
                                 : image == WPFMessageBoxImage.Error ? MessageBoxImage.Error
                                 : MessageBoxImage.None;
            // The system box takes the text before the caption, which is the reverse of this
            // method's title-then-text order.
            switch (MessageBox.Show(text, title, button, icon))
            {
                case MessageBoxResult.OK: return WPFMessageBoxResult.OK;
                case MessageBoxResult.Cancel: return WPFMessageBoxResult.Cancel;
                case MessageBoxResult.Yes: return WPFMessageBoxResult.Yes;
                case MessageBoxResult.No: return WPFMessageBoxResult.No;
                // Reached, for example, when the system box returns MessageBoxResult.None.
                default: return WPFMessageBoxResult.None;
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbGui;
using KeyDepot.Controls.Forms;
using Brushes = System.Windows.Media.Brushes;

namespace KeyDepot
{
    using System.Windows.Markup;

    /// <summary>
    /// Interaktionslogik für CustomWindowStyle.xaml
    /// </summary>
    [ContentProperty("Children")]
    [Localizability(LocalizationCategory.Ignore)]
    public partial class CustomWindowStyle : UserControl
    {
        private ShadowedWindow m_mainWindow;

        /// <summary>
        /// Link to the Gridpanel
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIElementCollection Children
        {
            // With ContentProperty("Children"), child elements written in XAML go into m_grid, the
            // row below the title bar.
            get { return this.m_grid.Children; }
        }

        /// <summary>
        /// Reintnder Close Button?
        /// </summary>
        public Boolean HasCloseBox
        {
            get { return this.m_closeBox.Visibility != Visibility.Collapsed; }
            set { this.m_closeBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Boolean HasMinimizeBox
        {
            get { return this.m_minBox.Visibility != Visibility.Collapsed; }
            set { this.m_minBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Boolean HasMinimizeMaximizeBox
        {
            get { return this.m_minMaxBox.Visibility != Visibility.Collapsed; }
            set { this.m_minMaxBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Link to MainWindow (For Moving, resizing and CloseButton)
        /// </summary>
        public ShadowedWindow MainWindow
        {
            get { return m_mainWindow; }
            set
            {
                // May be assigned once; a second assignment throws, so the handlers below are
                // attached to one window only.
                if (m_mainWindow != null) throw new System.Exception();
                this.m_mainWindow = value;

                //Init Resizer
                this.m_mainWindow.InitiResizer();
                this.m_mainWindow.WindowMoveElement = m_move;
                // Removes the system caption, so this control's row is the only title bar.
                this.m_mainWindow.WindowStyle = WindowStyle.None;

                //Gui Styels
                this.m_mainWindow.Deactivated += (s, e) => { this.m_titleColor.Opacity = 0.8; };
                this.m_mainWindow.Activated += (s, e) => { this.m_titleColor.Opacity = 1; };

                //Title
                this.m_title.Text = this.m_mainWindow.Title;
                // Re-syncs the button on activation to catch state changes made outside these
                // buttons, such as from the taskbar.
                this.m_mainWindow.Activated += (s, e) => { this.UpdateMinMaxButton(); };
                this.UpdateMinMaxButton();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomWindowStyle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the min/max button to match the window state
        /// </summary>
        private void UpdateMinMaxButton()
        {
            // Only Maximized shows the Minimize mode, which restores the window; every other
            // state, including Minimized, shows Maximize.
            if (this.m_mainWindow.WindowState == WindowState.Maximized)
            {
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Minimize;
            }
            else
            {
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
            }
        }

        /// <summary>
        /// Minimizes the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MinimizeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.m_mainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.m_mainWindow.Close();
        }

        /// <summary>
        /// Toggles between maximized and normal window state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_minMaxBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles by the button's Modus, not by WindowState, so it depends on UpdateMinMaxButton() keeping
            // the two in step.
            if (this.m_minMaxBox.Modus == MinMaxButton.ModusTyps.Maximize)
            {
                this.m_mainWindow.WindowState = WindowState.Maximized;
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Minimize;
            }
            else
            {
                this.m_mainWindow.WindowState = WindowState.Normal;
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
            }
        }

        /// <summary>
        /// Move action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_move_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging with the left button can change the window state, so the button mode is
            // refreshed while moving.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.UpdateMinMaxButton();
            }
        }

        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the title row toggles maximize, as the button does.
            if (e.ClickCount == 2)
            {
                this.m_minMaxBox_MouseDown(sender, e);
            }
        }
    }
}

/*
 * Click handlers for the settings panel that start outside processes: an update check, the folder
 * holding the log file, and a translation editor for default.lang. The update and editor handlers
 * show the Wait cursor while they run.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbSettingsKeeper;
using KeyDepot.CoreClasses;
using KeyDepot.ViewModel;
using KeyDepotRestInterface;

namespace KeyDepot.Controls.Forms
{
    /// <summary>
    /// User control with the SettingsForm
    /// </summary>
    public partial class SettingsForm
    {
        /// <summary>
        /// User Control with the SettingsForm
        /// </summary>
        public SettingsForm()
        {
            InitializeComponent();
        }

        private void Link_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.Wait;

            App.CheckForUpdates(false);

            Cursor = Cursors.Arrow;
        }

        private void LogFolderLink_Click(object sender, EventArgs e)
        {
            // GetDirectoryName strips the file name, so CreateProcess receives the folder and not
            // the log file itself.
            AbGui.Helper.CreateProcess(Path.GetDirectoryName(AbSettings.G.GetLogFilePath()));
        }

        private void Link_Click_Language_Missing(object sender, EventArgs e)
        {
            Cursor = Cursors.Wait;

            string editor = Path.Combine(AbSettings.G.GetAppDirectory(), "AbFlexTransEditor.exe");
            try
            {
                // The file name is appended to the path by plain concatenation, so the path must
                // end with a separator. If default.lang is missing, the editor gets only the
                // argument "default". Otherwise it gets the quoted file path, the app name and
                // showinstructions=true.
                if (!File.Exists(AbSettings.G.GetLocalAppDataLangPath() + "default.lang"))
                {
                    System.Diagnostics.Process.Start(editor, "default");
                }
                else
                {
                    System.Diagnostics.Process.Start(editor,
                        "filepath=\"" + AbSettings.G.GetLocalAppDataLangPath() + "default.lang\" appName=\"" +
                        AbSettings.G.S.AppName + "\" showinstructions=true");
                }

                Cursor = Cursors.Arrow;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Process.Start raises Win32Exception when the editor cannot be launched, and a
                // declined elevation prompt is one such case. The cursor is reset here too.
                AbSettings.G.log("User has disallow the SecurityQuestion. Error:" + ex.GetBaseException());
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Resize the main settings panel because the scrollbar overlays some text!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            //Increase for scrollbar
            Width += 10;

            //Recalc the RenderSize and resize!
            RenderSize = DesiredSize;
        }
    }
}

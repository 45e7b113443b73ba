using System;
using System.Windows;
using AbGui.Controls.NotifyIcon;
using AbSettings;

namespace KeyDepot
{
    /// <summary>
    /// Short ways to the texts (L), the tray icon resource of App.xaml (N) and the settings (S).
    /// </summary>
    public static class C
    {
        public static Language L { get { return Language.Instance; } }

        public static NotificationScheduler N
        {
            get { return Application.Current == null ? null : Application.Current.TryFindResource("NotifyIcon") as NotificationScheduler; }
        }

        public static Properties.Settings S { get { return Properties.Settings.Default; } }

        public static string VersionInfo { get { return "Version " + S.AppVersion; } }

        /// <summary>
        /// Records an unhandled error in the log.
        /// </summary>
        public static void ReportBug(Exception ex)
        {
            G.log("Unhandled error: " + ex);
        }
    }
}

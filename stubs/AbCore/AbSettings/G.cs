// Stand-in for the maker's AbSettings.G: the program's global settings, paths, language and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AbCommons.Enums;
using AbFlexTrans;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace AbSettings
{
    public static partial class G
    {
        private static readonly object s_lock = new object();
        private static SettingsKeeper s_sk;
        private static LanguageInfo s_language;

        /// <summary>The program's settings, filled from its own Properties.Settings at start.</summary>
        public static Properties.Settings S => Properties.Settings.Default;

        /// <summary>Program settings that AbSettings.Properties.Settings has no property for.</summary>
        public static Dictionary<string, string> S_OtherSettings { get; } = new Dictionary<string, string>();

        public static LicenseTypeEnum LicenseType { get; set; }
        public static bool IsPortable { get; set; }
        public static string Affiliate { get; set; }

        /// <summary>The program's settings store, kept under the application name.</summary>
        public static SettingsKeeper Sk
        {
            get
            {
                lock (s_lock)
                    return s_sk ?? (s_sk = new SettingsKeeper(ManagerType.Xml, AppName));
            }
        }

        public static event EventHandler CurrentLanguageChanged;

        /// <summary>The active language; chosen by the LanguageManager on first read.</summary>
        public static LanguageInfo Language
        {
            get
            {
                if (s_language == null) LanguageManager.InitializeLanguageManager(Sk);
                return s_language;
            }
            set
            {
                if (value == s_language) return;
                s_language = value;
                CurrentLanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        internal static LanguageInfo CurrentLanguage => s_language;

        internal static string AppName =>
            !string.IsNullOrEmpty(S.AppName) ? S.AppName : Assembly.GetEntryAssembly()?.GetName().Name ?? "App";

        public static string GetAppDataPath() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);

        public static string GetAppDirectory() => AppDomain.CurrentDomain.BaseDirectory;

        public static string GetLogFilePath() => Path.Combine(GetAppDataPath(), "Log", AppName + ".log");

        /// <summary>Folder of the user's language files, ending with a separator.</summary>
        public static string GetLocalAppDataLangPath() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName, "lang") + Path.DirectorySeparatorChar;

        public static void log(string message)
        {
            try
            {
                var path = GetLogFilePath();
                lock (s_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        public static void log(Exception ex) => log(ex?.ToString());
    }
}

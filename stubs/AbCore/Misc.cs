// Stand-ins for the maker's small services: bug reporter, autostart manager, lite registration.
using System;
using AbSettings;

namespace AbBugReporter
{
    /// <summary>Stand-in for the bug reporter: the report goes to the log.</summary>
    public static class BugReporter
    {
        public static void Report(Exception ex) => G.log("Bug report: " + ex);
    }
}

namespace AbAutostartManager
{
    /// <summary>Stand-in for the autostart manager: records the wished state in the log only.</summary>
    public class AutostartManager
    {
        private readonly string _appName, _appPath, _arguments;

        public AutostartManager(string appName, string appPath, string arguments)
        {
            _appName = appName; _appPath = appPath; _arguments = arguments;
        }

        public void SyncAutostart(bool enabled) =>
            G.log("Autostart of " + _appName + " (" + _appPath + " " + _arguments + "): " + (enabled ? "on" : "off"));
    }
}

namespace AbLiteRegistration
{
    /// <summary>Stand-in for the lite registration: never registered.</summary>
    public static class LiteRegistration
    {
        public static bool IsRegistered => false;
    }
}

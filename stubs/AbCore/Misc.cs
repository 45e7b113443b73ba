// Stand-ins for the maker's small services: autostart manager; bug reporter, lite registration and version tools
// are only named by using directives, so they hold a marker type that makes the namespace exist.
using AbSettings;

namespace AbBugReporter
{
    internal static class NamespaceMarker { }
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
    internal static class NamespaceMarker { }
}

namespace AbCommons.VersionTools
{
    internal static class NamespaceMarker { }
}

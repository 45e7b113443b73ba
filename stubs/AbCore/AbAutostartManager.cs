// Stand-in for the maker's autostart manager.
using AbSettings;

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

// Stand-in for the maker's logging entry point BelbeTia.G: appends to a log file under the app data folder.
using System;
using System.IO;

namespace BelbeTia
{
    public static class G
    {
        public static void log(string message) => AbSettings.G.log(message);
        public static void log(Exception ex) => AbSettings.G.log(ex);
    }
}

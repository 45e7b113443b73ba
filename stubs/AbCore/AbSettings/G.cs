// Stand-in for the maker's AbSettings.G: the program's global settings, paths and log.
using System;
using System.IO;

namespace AbSettings
{
    public static partial class G
    {
        public static void log(string message)
        {
            try
            {
                var path = Path.Combine(Path.GetTempPath(), "KeyDepot.log");
                File.AppendAllText(path, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
            }
            catch (IOException) { }
        }

        public static void log(Exception ex) => log(ex?.ToString());
    }
}

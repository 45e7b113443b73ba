// Stand-in for AbGui's helpers: process start, screens, single instance, DelegateCommand, converters.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace AbGui
{
    public static class Helper
    {
        /// <summary>Opens a file, folder or address with the system's default handler.</summary>
        public static void CreateProcess(string target) => Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
    }

    public static class ScreenHelper
    {
        public static Screen[] AllScreens() => Screen.AllScreens;
        public static Screen Primary => Screen.PrimaryScreen;
    }

    public static class WpfSingleInstance
    {
        private static Mutex s_mutex;

        /// <summary>Ends the other running instance of this program, then holds the named mutex.</summary>
        public static void Make(string name, Application app)
        {
            using (Process self = Process.GetCurrentProcess())
            {
                foreach (Process other in Process.GetProcessesByName(self.ProcessName))
                {
                    if (other.Id != self.Id)
                    {
                        AbSettings.G.log("Ending the other running instance of " + name + ".");
                        other.Kill();
                        other.WaitForExit();
                    }
                    other.Dispose();
                }
            }
            s_mutex = new Mutex(true, name);
        }
    }
}

namespace AbGui.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;

        public DelegateCommand(Action<object> execute) { _execute = execute; }

        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute(parameter);
    }
}

namespace AbGui.Converters
{
    /// <summary>
    /// The language type whose texts the maker's localized format converter applies; KeyDepot
    /// only sets it, so that is all this stand-in holds.
    /// </summary>
    public class StringToLocalizedStringFormatConverter
    {
        public static Type DefaultLanguageTypeToApplyToConversions { get; set; }
    }
}


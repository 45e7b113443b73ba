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

        /// <summary>Holds a named mutex for this program; a second instance shuts itself down.</summary>
        public static void Make(string name, Application app)
        {
            s_mutex = new Mutex(true, name, out bool createdNew);
            if (!createdNew)
            {
                AbSettings.G.log("Another instance of " + name + " is running; shutting down.");
                app.Shutdown();
            }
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
    /// Formats the bound value with the text that the parameter names on the language type's
    /// static Instance (the parameter itself is the format when the type has no such text).
    /// </summary>
    public class StringToLocalizedStringFormatConverter : System.Windows.Data.IValueConverter
    {
        public static Type DefaultLanguageTypeToApplyToConversions { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = parameter as string;
            var type = DefaultLanguageTypeToApplyToConversions;
            var instance = type?.GetProperty("Instance")?.GetValue(null, null);
            var format = key == null ? "{0}" : instance == null ? key : type.GetProperty(key)?.GetValue(instance, null) as string ?? key;
            return string.Format(culture, format, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => System.Windows.Data.Binding.DoNothing;
    }
}


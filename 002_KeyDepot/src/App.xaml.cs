/*
 * App-wide state: the main window, the current CloudState, and MainwindowViewEnum, whose two
 * values are Tray and Taskbar; none of the shown code reads or sets them.
 */
using KeyDepot.Model;

namespace KeyDepot
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public App()
        {

        }

        public System.Windows.Window KeyDepotMainWindow { get; set; }
        public CloudState CloudState { get; set; }

        public enum MainwindowViewEnum
        {
            Tray,
            Taskbar
        }

    }
}

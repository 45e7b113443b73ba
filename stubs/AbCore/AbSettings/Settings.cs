// Stand-in for the maker's AbSettings.Properties.Settings: the core settings the program hands in at start.
namespace AbSettings.Properties
{
    public class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string ApplicationTitle { get; set; }
        public string UpdateAppName { get; set; }
        public string Year { get; set; }
        public string BuyLink_de { get; set; }
        public string BuyLink_en { get; set; }
        public string ManualName_de { get; set; }
        public string ManualName_en { get; set; }
    }
}

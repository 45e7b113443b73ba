/*
 * Read-only, application-scoped settings. Each property reads its value from the base class's
 * store under its own name and falls back to its DefaultSettingValue when the configuration gives
 * none. No property has a setter, so values can only differ through the configuration file.
 */
using System.Configuration;

namespace KeyDepot.Properties
{
    /// <summary>
    /// The program's fixed settings; App's static constructor hands the string values on to G.S.
    /// Links and manual names left empty are treated as absent.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized. The
        /// program shares this one instance through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// C.S returns this, and C.VersionInfo puts "Version " in front of AppVersion.
        /// </summary>
        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// The indexer key must match the property name exactly, because the base class looks up
        /// the setting's attributes by that name.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("KeyDepot")]
        public string AppName { get { return (string)this["AppName"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1.0.0.0")]
        public string AppVersion { get { return (string)this["AppVersion"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("KeyDepot")]
        public string ApplicationTitle { get { return (string)this["ApplicationTitle"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("KeyDepot")]
        public string UpdateAppName { get { return (string)this["UpdateAppName"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("2015")]
        public string Year { get { return (string)this["Year"]; } }

        /// <summary>
        /// The settings come in pairs ending in _de and _en, one value per language, and each
        /// defaults to empty.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string BuyLink_de { get { return (string)this["BuyLink_de"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string BuyLink_en { get { return (string)this["BuyLink_en"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string WebsiteLink_de { get { return (string)this["WebsiteLink_de"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string WebsiteLink_en { get { return (string)this["WebsiteLink_en"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string WebSiteCompany_de { get { return (string)this["WebSiteCompany_de"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string WebSiteCompany_en { get { return (string)this["WebSiteCompany_en"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string ManualName_de { get { return (string)this["ManualName_de"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string ManualName_en { get { return (string)this["ManualName_en"]; } }
    }
}

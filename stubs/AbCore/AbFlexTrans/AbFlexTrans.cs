// Stand-in for the maker's translation library AbFlexTrans: language files and the language manager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AbSettings;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    /// <summary>One language: its id, culture name and its texts by key.</summary>
    public class LanguageInfo
    {
        public string LanguageId { get; set; }
        public string LanguageCultureName { get; set; }
        public Dictionary<string, string> Entries { get; } = new Dictionary<string, string>();

        /// <summary>The text for key, or null when the language has none.</summary>
        public string GetEntry(string key) => key != null && Entries.TryGetValue(key, out var v) ? v : null;
    }

    /// <summary>Reads and writes language files (XML: Language id/culture with Entry key elements).</summary>
    public static class AbFlexTrans
    {
        public static LanguageInfo LoadFromFile(string path)
        {
            var root = XDocument.Load(path).Root;
            var info = new LanguageInfo
            {
                LanguageId = (string)root.Attribute("id"),
                LanguageCultureName = (string)root.Attribute("culture")
            };
            foreach (var e in root.Elements("Entry")) info.Entries[(string)e.Attribute("key")] = e.Value;
            return info;
        }

        public static void WriteToFile(LanguageInfo info, string path)
        {
            new XDocument(new XElement("Language",
                new XAttribute("id", info.LanguageId ?? ""),
                new XAttribute("culture", info.LanguageCultureName ?? ""),
                info.Entries.Select(kv => new XElement("Entry", new XAttribute("key", kv.Key), kv.Value)))).Save(path);
        }
    }

    /// <summary>Finds the language files and makes the chosen one (setting "Language", else the UI culture) current.</summary>
    public class LanguageManager
    {
        public static LanguageManager Instance { get; private set; }

        public static void InitializeLanguageManager(SettingsKeeper sk)
        {
            Instance = new LanguageManager();
            var id = sk.GetValue("Language", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            var lang = Instance.GetSupportedLanguages().FirstOrDefault(l => l.LanguageId == id)
                       ?? new LanguageInfo { LanguageId = id, LanguageCultureName = id };
            if (G.CurrentLanguage == null || G.CurrentLanguage.LanguageId != lang.LanguageId) G.Language = lang;
        }

        /// <summary>The languages of the *.lang files in the user's and the program's lang folders (user's first).</summary>
        public List<LanguageInfo> GetSupportedLanguages()
        {
            var result = new List<LanguageInfo>();
            foreach (var dir in new[] { G.GetLocalAppDataLangPath(), Path.Combine(G.GetAppDirectory(), "lang") })
            {
                if (!Directory.Exists(dir)) continue;
                foreach (var file in Directory.GetFiles(dir, "*.lang"))
                {
                    try
                    {
                        var info = AbFlexTrans.LoadFromFile(file);
                        if (!result.Any(l => l.LanguageId == info.LanguageId)) result.Add(info);
                    }
                    catch (Exception ex) { G.log(ex); }
                }
            }
            return result;
        }
    }
}

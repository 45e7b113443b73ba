// Stand-in for the maker's AbSettingsKeeper: a key/value settings store kept as an XML file per name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AbSettingsKeeper.Managers;

namespace AbSettingsKeeper.Managers
{
    public enum ManagerType { Xml, Reg }
}

namespace AbSettingsKeeper
{
    public class SettingEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Entries live in ApplicationData\&lt;name&gt;\settings.xml; Xml and Reg keepers of one name share
    /// that store. With createIfMissing false nothing is written unless the store already exists.
    /// </summary>
    public class SettingsKeeper
    {
        private static readonly Dictionary<string, Dictionary<string, string>> s_stores = new Dictionary<string, Dictionary<string, string>>();
        private readonly Dictionary<string, string> _entries;
        private readonly string _file;
        private readonly bool _createIfMissing;

        public SettingsKeeper(ManagerType type, string name, bool createIfMissing = true)
        {
            AppName = name;
            _createIfMissing = createIfMissing;
            _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name, "settings.xml");
            lock (s_stores)
            {
                if (!s_stores.TryGetValue(_file, out _entries))
                {
                    _entries = new Dictionary<string, string>();
                    if (File.Exists(_file))
                        foreach (var e in XDocument.Load(_file).Root.Elements("Entry"))
                            _entries[(string)e.Attribute("key")] = e.Value;
                    s_stores[_file] = _entries;
                }
            }
        }

        public string AppName { get; }

        public string GetValue(string key, string defaultValue)
        {
            lock (_entries) return _entries.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public bool GetValue(string key, bool defaultValue) =>
            bool.TryParse(GetValue(key, (string)null), out var b) ? b : defaultValue;

        public int GetValue(string key, int defaultValue) =>
            int.TryParse(GetValue(key, (string)null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

        public void SetEntry(string key, object value)
        {
            var text = value is DateTime d ? d.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            lock (_entries) { _entries[key] = text; Save(); }
        }

        public SettingEntry GetEntry(string key)
        {
            lock (_entries) return _entries.TryGetValue(key, out var v) ? new SettingEntry { Key = key, Value = v } : null;
        }

        public List<SettingEntry> GetAllEntries() => GetEntriesThatStartWith("");

        public List<SettingEntry> GetEntriesThatStartWith(string prefix)
        {
            lock (_entries)
                return _entries.Where(kv => kv.Key.StartsWith(prefix, StringComparison.Ordinal))
                               .Select(kv => new SettingEntry { Key = kv.Key, Value = kv.Value }).ToList();
        }

        public void RemoveEntry(SettingEntry entry)
        {
            lock (_entries) { if (_entries.Remove(entry.Key)) Save(); }
        }

        private void Save()
        {
            if (!_createIfMissing && !File.Exists(_file)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            new XDocument(new XElement("Settings", _entries.Select(kv => new XElement("Entry", new XAttribute("key", kv.Key), kv.Value)))).Save(_file);
        }
    }
}

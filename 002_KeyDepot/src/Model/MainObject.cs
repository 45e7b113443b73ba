using System.Collections.ObjectModel;
using KeyDepot.CoreClasses;

namespace KeyDepot.Model
{
    /// <summary>
    /// Everything a safe file holds; MainList writes it with the XmlSerializer.
    /// </summary>
    public class MainObject
    {
        public UserEntry _userEntry { get; set; } = new UserEntry();
        public SafeEntry _safeEntry { get; set; } = new SafeEntry();
        public ObservableCollection<CategoryEntry> _categoryEntries { get; set; } = new ObservableCollection<CategoryEntry>();
        public ObservableCollection<PasswordEntry> _passwordEntries { get; set; } = new ObservableCollection<PasswordEntry>();
    }
}

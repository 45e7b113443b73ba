using System.Collections.Generic;

namespace KeyDepot.CoreClasses
{
    /// <summary>
    /// The safe's metadata with the ids deleted since the last sync and the local sync settings
    /// (synchronizeFreq in minutes).
    /// </summary>
    public class SafeEntry
    {
        public string safe_id { get; set; }
        public string safeName { get; set; }
        public string userID { get; set; }
        public int version { get; set; }
        public List<string> deletedItems { get; set; } = new List<string>();
        public List<string> deletedCategories { get; set; } = new List<string>();
        public bool localChange { get; set; }
        public bool synchronizeActive { get; set; }
        public int synchronizeFreq { get; set; }
        public bool cretedCloudUser { get; set; }
    }
}

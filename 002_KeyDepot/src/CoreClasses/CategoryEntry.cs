namespace KeyDepot.CoreClasses
{
    /// <summary>
    /// A category of the safe. passwordEntries is the local count of its passwords and active marks
    /// the category chosen as filter; neither is sent to the server.
    /// </summary>
    public class CategoryEntry : ViewModelBase
    {
        string _category_id, _safe_id, _category_name;
        int _position, _version, _passwordEntries;
        bool _active;

        public string category_id { get { return _category_id; } set { _category_id = value; InvokePropertyChanged("category_id"); } }
        public string safe_id { get { return _safe_id; } set { _safe_id = value; InvokePropertyChanged("safe_id"); } }
        public string category_name { get { return _category_name; } set { _category_name = value; InvokePropertyChanged("category_name"); } }
        public int position { get { return _position; } set { _position = value; InvokePropertyChanged("position"); } }
        public int version { get { return _version; } set { _version = value; InvokePropertyChanged("version"); } }
        public int passwordEntries { get { return _passwordEntries; } set { _passwordEntries = value; InvokePropertyChanged("passwordEntries"); } }
        public bool active { get { return _active; } set { _active = value; InvokePropertyChanged("active"); } }
    }
}

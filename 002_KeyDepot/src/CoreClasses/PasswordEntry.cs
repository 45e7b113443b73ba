using System.Collections.Generic;
using System.Xml.Serialization;

namespace KeyDepot.CoreClasses
{
    /// <summary>
    /// One stored secret. password, username, domain and comment hold text encrypted by SimpleAes
    /// with passwordsalt; every property notifies, since the lists and forms bind to them.
    /// </summary>
    public class PasswordEntry : ViewModelBase
    {
        string _password_id, _safe_id, _category_id, _category_name, _passwordsalt, _name, _domain, _password, _username, _comment;
        int _version;
        List<object> _user_fields = new List<object>();
        object _brandpath;

        public string password_id { get { return _password_id; } set { _password_id = value; InvokePropertyChanged("password_id"); } }
        public string safe_id { get { return _safe_id; } set { _safe_id = value; InvokePropertyChanged("safe_id"); } }
        public string category_id { get { return _category_id; } set { _category_id = value; InvokePropertyChanged("category_id"); } }
        public string category_name { get { return _category_name; } set { _category_name = value; InvokePropertyChanged("category_name"); } }
        public string passwordsalt { get { return _passwordsalt; } set { _passwordsalt = value; InvokePropertyChanged("passwordsalt"); } }
        public string name { get { return _name; } set { _name = value; InvokePropertyChanged("name"); } }
        public string domain { get { return _domain; } set { _domain = value; InvokePropertyChanged("domain"); } }
        public string password { get { return _password; } set { _password = value; InvokePropertyChanged("password"); } }
        public string username { get { return _username; } set { _username = value; InvokePropertyChanged("username"); } }
        public string comment { get { return _comment; } set { _comment = value; InvokePropertyChanged("comment"); } }
        public int version { get { return _version; } set { _version = value; InvokePropertyChanged("version"); } }
        public List<object> user_fields { get { return _user_fields; } set { _user_fields = value; InvokePropertyChanged("user_fields"); } }

        /// <summary>
        /// The brand logo shown for the domain (an image source); only kept in memory.
        /// </summary>
        [XmlIgnore]
        public object brandpath { get { return _brandpath; } set { _brandpath = value; InvokePropertyChanged("brandpath"); } }
    }
}

namespace KeyDepot.CoreClasses
{
    /// <summary>
    /// The safe's owner; password is the HMAC-SHA256 of the safe password with salt, which is also
    /// the cloud login password.
    /// </summary>
    public class UserEntry
    {
        public string user_id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string salt { get; set; }
        public string comment { get; set; }
        public double createTS { get; set; }
    }
}

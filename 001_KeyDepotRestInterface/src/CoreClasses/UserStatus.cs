namespace KeyDepotRestInterface.CoreClasses
{
    /// <summary>
    /// Contains Login and Stati Information
    /// </summary>
    public class UserStatus
    {
        /// <summary>
        /// The Sucess Flag
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Error Entry
        /// </summary>
        public ErrorEntry error {get;set;}

        /// <summary>
        /// User Entry
        /// </summary>
        public UserEntry user_information { get; set; }

        /// <summary>
        /// Safe Information
        /// </summary>
        public SafeEntry safe_information { get; set; }
    }
}

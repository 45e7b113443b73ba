namespace KeyDepotRestInterface.CoreClasses
{
    /// <summary>
    /// Deleted Password Entry
    /// </summary>
    public class DeletedPassword
    {
        /// <summary>
        /// The ID of the deleted Password
        /// </summary>
        public string password_id { get; set; }

        /// <summary>
        /// Success Flag
        /// </summary>
        public bool success {get;set;}

        /// <summary>
        /// Error
        /// </summary>
        public ErrorEntry error { get; set; }

    }
}

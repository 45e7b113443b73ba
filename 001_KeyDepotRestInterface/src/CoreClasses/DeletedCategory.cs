namespace KeyDepotRestInterface.CoreClasses
{
    /// <summary>
    /// Password Category Delete Reply Entry
    /// </summary>
    public class DeletedCategory
    {
        /// <summary>
        /// Category ID
        /// </summary>
        public string category_id { get; set; }

        /// <summary>
        /// Success Flag
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Error
        /// </summary>
        public ErrorEntry error { get; set; }

    }
}

using System.Collections.Generic;

namespace KeyDepotRestInterface.CoreClasses
{
    /// <summary>
    /// Delete Password Category Status
    /// </summary>
    public class StatusDeleteCategory
    {
        /// <summary>
        /// List of deleted categories
        /// </summary>
        public List<DeletedCategory> deleted_categories { get; set; }

        /// <summary>
        /// Success Flag
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Flag if the Safe Version is to be updated
        /// </summary>
        public bool update_version_safe { get; set; }

        /// <summary>
        /// New Version of the Safe
        /// </summary>
        public SafeEntry safe_version { get; set; }

        /// <summary>
        /// Error
        /// </summary>
        public ErrorEntry error { get; set; }

    }
}

/*
 * Carries a category's name, id and version plus a safe version given at construction, and can
 * turn the category id into UTF-8 bytes and back.
 */
using System.Text;

namespace KeyDepot.CoreClasses
{
    public class Filter
    {
        public Filter( int safeVersion  )
        {
            safe_version = safeVersion;
        }
        public string category_name { get; set; }
        public string version { get; set; }

        public string category_id { get; set; }
        public int safe_version { get; set; }
        private byte[] category_id_bytes { get; set; }
        public void convertToByteA()
        {
            category_id_bytes = UTF8Encoding.UTF8.GetBytes(category_id);
        }
        /// <summary>
        /// Decodes the bytes stored by convertToByteA, so that method must run first; otherwise the
        /// byte field is null and GetString throws ArgumentNullException.
        /// </summary>
        public void convertToStringId()
        {
            category_id = UTF8Encoding.UTF8.GetString(category_id_bytes);
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace KeyDepot.Utils
{
    /// <summary>
    /// Random salts and the salted HMAC-SHA256 that stands for the safe password (locally and as
    /// cloud login password).
    /// </summary>
    public static class SecurityUtil
    {
        /// <summary>
        /// Base64 of size random bytes.
        /// </summary>
        public static string GetSalt(int size)
        {
            byte[] salt = new byte[size];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            return Convert.ToBase64String(salt);
        }

        /// <summary>
        /// Base64 of HMAC-SHA256 over text, keyed with salt.
        /// </summary>
        public static string HashItWithHMACSHA256(string text, string salt)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(salt)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }
}

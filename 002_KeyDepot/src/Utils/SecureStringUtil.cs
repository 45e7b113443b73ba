/*
 * Converts between SecureString and plain string, and compares two SecureStrings by content.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace KeyDepot.Utils
{
    /// <summary>
    /// Conversions between SecureString and string, and comparison of two SecureStrings.
    /// </summary>
    public static class SecureStringUtil
    {
        public static string SecureStringToString(this SecureString secureString)
        {
            // The text is copied into unmanaged memory, which is zeroed before it is freed, so
            // only the returned string keeps it.
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public static SecureString ToSecureString(this string text)
        {
            SecureString secure = new SecureString();
            // A null text throws here, because foreach cannot run over null.
            foreach (char c in text)
                secure.AppendChar(c);
            return secure;
        }

        public static bool IsEqualTo(this SecureString first, SecureString second)
        {
            // Two nulls count as equal, and a single null as unequal.
            if (first == null || second == null)
                return first == second;
            // The length check comes first, so both strings are only converted when their lengths
            // match.
            return first.Length == second.Length && string.Equals(first.SecureStringToString(), second.SecureStringToString(), StringComparison.Ordinal);
        }
    }
}

// Stand-in for the maker's AbCommons library: internet helpers, command-line parsing, licence types.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace AbCommons.Internet
{
    public static class InternetTools
    {
        private static readonly Regex s_email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]{2,}$", RegexOptions.Compiled);

        public static bool IsEmailValidRegex(string email) => email != null && s_email.IsMatch(email);

        /// <summary>True for an absolute http(s)/ftp address with a dotted host (or localhost); "http://" is assumed when no scheme is given.</summary>
        public static bool IsValidUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url) || url.Contains(" ")) return false;
            if (!url.Contains("://")) url = "http://" + url;
            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp)
                   && (uri.Host.Contains(".") || uri.IsLoopback);
        }

        /// <summary>Opens the address with the system's default handler.</summary>
        public static void OpenURL(string url) => Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }
}

namespace AbCommons.Collections
{
    public static class DictionaryHelper
    {
        /// <summary>
        /// "key=value" gives key→value, a key named in keysWithValue takes the next argument as its
        /// value, any other argument gives key→"". Leading '/' or '-' are dropped from keys.
        /// </summary>
        public static Dictionary<string, string> CommandLineArgsToDictionary(string[] args, List<string> keysWithValue)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < (args?.Length ?? 0); i++)
            {
                var arg = args[i].TrimStart('/', '-');
                int eq = arg.IndexOf('=');
                if (eq > 0) result[arg.Substring(0, eq)] = arg.Substring(eq + 1);
                else if (keysWithValue != null && keysWithValue.Contains(arg) && i + 1 < args.Length) result[arg] = args[++i];
                else result[arg] = "";
            }
            return result;
        }
    }
}

namespace AbCommons.Enums
{
    public enum LicenseTypeEnum { Testversion, KeyDepotStarter }
}

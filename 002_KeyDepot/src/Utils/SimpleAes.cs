using System.Text;
using KeyDepot.Model;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;

namespace KeyDepot.Utils
{
    /// <summary>
    /// Encrypts an entry's fields with AES (BCEngine): the key is the SHA-256 of the open safe's
    /// password and the given entry salt. Text that does not decrypt gives an empty string.
    /// </summary>
    public static class SimpleAes
    {
        static BCEngine CreateEngine()
        {
            BCEngine engine = new BCEngine(new AesEngine(), Encoding.UTF8);
            engine.SetPadding(new Pkcs7Padding());
            return engine;
        }

        public static string AesEncryption(string text, string salt)
        {
            return CreateEngine().Encrypt(text, MainList.Instance.SafePassword, salt);
        }

        public static string AesDecryption(string text, string salt)
        {
            return CreateEngine().Decrypt(text, MainList.Instance.SafePassword, salt);
        }
    }
}

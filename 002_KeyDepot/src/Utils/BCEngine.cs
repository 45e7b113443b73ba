/*
 * Encrypts and decrypts strings with a Bouncy Castle block cipher supplied by the caller, turning
 * text into Base64 ciphertext and back. Each call derives a fresh 32-byte key as the SHA-256 of
 * the secure key's text plus the salt. It then rebuilds the padded cipher in _cipher and runs it
 * in a single DoFinal pass. A failure, like null or empty input, comes back as an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace KeyDepot.Utils {
    public class BCEngine {
        private readonly Encoding _encoding;
        private readonly IBlockCipher _blockCipher;
        /// <summary>
        /// Rebuilt on every BouncyCastleCrypto call, yet held as a field shared by all calls on the
        /// instance rather than as a local.
        /// </summary>
        private PaddedBufferedBlockCipher _cipher;
        private IBlockCipherPadding _padding;

        public BCEngine(IBlockCipher blockCipher, Encoding encoding) {
            _blockCipher = blockCipher;
            _encoding    = encoding;
        }

        public void SetPadding(IBlockCipherPadding padding) {
            // A null argument is ignored, so once padding is set it cannot be reset to the
            // default.
            if(padding != null) {
                _padding = padding;
            }
        }

        public string Encrypt(string plain, SecureString key, string salt) {
            byte[] cipher;

            // An empty result therefore means either empty input or a failure. Example: with a
            // 16-byte-block cipher, three bytes of plain text pad to one 16-byte block, which
            // Base64 turns into 24 characters.
            if(!string.IsNullOrEmpty(plain)) {
                try {
                    cipher = BouncyCastleCrypto(true, _encoding.GetBytes(plain), key, salt);
                    return Convert.ToBase64String(cipher);
                }
                catch(Exception) {
                    return string.Empty;
                }
            }
            else {
                return string.Empty;
            }
        }

        public string Decrypt(string cipher, SecureString key, string salt) {
            byte[] plain;

            if(!string.IsNullOrEmpty(cipher)) {
                try {
                    // Malformed Base64 throws FormatException, and a wrong key can surface as a
                    // padding error from DoFinal; both land in the catch below and give an empty
                    // string.
                    plain = BouncyCastleCrypto(false, Convert.FromBase64String(cipher), key, salt);
                    return _encoding.GetString(plain);
                }
                catch(Exception) {
                    return string.Empty;
                }
            }
            else {
                return string.Empty;
            }
        }

        private byte[] BouncyCastleCrypto(bool forEncrypt, byte[] input, SecureString key, string salt) {
            try {
                // When no padding was set, PaddedBufferedBlockCipher defaults to PKCS7.
                _cipher = _padding == null
                          ? new PaddedBufferedBlockCipher(_blockCipher)
                          : new PaddedBufferedBlockCipher(_blockCipher, _padding);

                // Key text and salt are joined before hashing, so key "ab" with salt "c" and key
                // "a" with salt "bc" yield the same 32 bytes.
                byte[] keyByte = GetHashSha256(SecureStringUtil.SecureStringToString(key) + salt);
                _cipher.Init(forEncrypt, new KeyParameter(keyByte));
                return _cipher.DoFinal(input);
            }
            catch(CryptoException ce) {
                // The rethrow keeps only the message; Encrypt and Decrypt catch it either way.
                throw new CryptoException(ce.Message);
            }
        }

        public byte[] GetHashSha256(string text) {
            // Hashes the UTF-16 bytes rather than _encoding's, so "pw" hashes 4 bytes and the key
            // never depends on the encoding given to the constructor.
            byte[]        bytes  = Encoding.Unicode.GetBytes(text);
            SHA256Managed sha256 = new SHA256Managed();
            byte[]        hash   = sha256.ComputeHash(bytes);
            return hash;
        }

        /// <summary>
        /// Same computation as GetHashSha256, byte for byte.
        /// </summary>
        public byte[] GetHashSha256Test(string text) {
            byte[]        bytes  = Encoding.Unicode.GetBytes(text);
            SHA256Managed sha256 = new SHA256Managed();
            byte[]        hash   = sha256.ComputeHash(bytes);
            return hash;
        }
    }
}

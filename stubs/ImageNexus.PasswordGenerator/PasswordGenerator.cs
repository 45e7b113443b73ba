// Stand-in for the ImageNexus password generator: a password of the given length from the chosen character sets.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ImageNexus.BenScharbach.Common.PasswordGenerator
{
    public class PasswordGenerator
    {
        private const string Symbols = "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
        private const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Lower = "abcdefghijklmnopqrstuvwxyz";
        private const string Digits = "0123456789";
        private readonly int _length;

        public PasswordGenerator(int length) { _length = length; }

        public bool UseSymbolSet { get; set; }
        public bool UseAlphaUppercaseSet { get; set; }
        public bool UseAlphaLowercaseSet { get; set; }
        public bool UseNumericSet { get; set; }

        /// <summary>Each character drawn uniformly with a cryptographic RNG from the union of the chosen sets.</summary>
        public string Generate()
        {
            var pool = (UseSymbolSet ? Symbols : "") + (UseAlphaUppercaseSet ? Upper : "") + (UseAlphaLowercaseSet ? Lower : "") + (UseNumericSet ? Digits : "");
            if (pool.Length == 0) throw new InvalidOperationException("No character set chosen.");
            if (_length < 0) throw new ArgumentOutOfRangeException("length");
            var result = new StringBuilder(_length);
            var buffer = new byte[4];
            uint limit = uint.MaxValue - uint.MaxValue % (uint)pool.Length;
            using (var rng = RandomNumberGenerator.Create())
            {
                while (result.Length < _length)
                {
                    rng.GetBytes(buffer);
                    uint n = BitConverter.ToUInt32(buffer, 0);
                    if (n < limit) result.Append(pool[(int)(n % (uint)pool.Length)]);
                }
            }
            return result.ToString();
        }
    }
}

/*
 * Maps a password to a score from Blank to Strongest.
 */
using System.Linq;

namespace KeyDepot.Utils
{
    /// <summary>
    /// Rates a password by its length (8, 12) and by digits, mixed case and symbols.
    /// </summary>
    public static class PasswordStrengthMeter
    {
        public enum PasswordScore
        {
            Blank = 0,
            VeryWeak = 1,
            Weak = 2,
            Medium = 3,
            Strong = 4,
            VeryStrong = 5,
            Strongest = 6
        }

        public static PasswordScore CheckStrength(string password)
        {
            if (string.IsNullOrEmpty(password))
                return PasswordScore.Blank;
            // Lengths from one to three stop here, whatever characters they contain.
            if (password.Length < 4)
                return PasswordScore.VeryWeak;

            // Five checks give 0 to 5 points, so the result lies between VeryWeak and Strongest.
            int score = 0;
            if (password.Length >= 8) score++;
            if (password.Length >= 12) score++;
            if (password.Any(char.IsDigit)) score++;
            if (password.Any(char.IsLower) && password.Any(char.IsUpper)) score++;
            if (password.Any(c => !char.IsLetterOrDigit(c))) score++;

            // Example: "Password1" has 9 characters, giving 1 point for length, 1 for the digit
            // and 1 for mixed case, with no symbol; the score is 3, so the result is Strong.
            return (PasswordScore)(score + 1);
        }
    }
}

using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    public static class PasswordValidator
    {
        /// <summary>
        /// "Weak" below eight characters or with fewer than three of the four kinds (lower case,
        /// upper case, digit, symbol); "Medium" with three kinds, or four kinds in under twelve
        /// characters; else "Strong".
        /// </summary>
        public static string CheckPasswordStrength(string password)
        {
            password = password ?? "";
            int kinds = (password.Any(char.IsLower) ? 1 : 0) + (password.Any(char.IsUpper) ? 1 : 0)
                + (password.Any(char.IsDigit) ? 1 : 0) + (password.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0);
            if (password.Length < 8 || kinds < 3)
                return "Weak";
            if (kinds == 3 || password.Length < 12)
                return "Medium";
            return "Strong";
        }
    }
}

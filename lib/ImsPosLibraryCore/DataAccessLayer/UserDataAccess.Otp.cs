using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace ImsPosLibraryCore.DataAccessLayer
{
    public partial class UserDataAccess
    {
        /// <summary>
        /// Checks a one-time password: the 6-digit time-based code (RFC 6238: HMAC-SHA1, 30-second
        /// steps) of the secret GlobalSetting.OtpSecret, as an authenticator app shows it. The code
        /// of the step before and after also passes, for clock drift. Without a secret no code
        /// passes.
        /// </summary>
        public static bool OtpAuthenticate(string otp)
        {
            byte[] key = Base32Decode(GlobalSetting.OtpSecret);
            if (key.Length == 0 || string.IsNullOrWhiteSpace(otp))
                return false;
            long step = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30;
            return Enumerable.Range(-1, 3).Any(d => TimeCode(key, step + d) == otp.Trim());
        }

        private static string TimeCode(byte[] key, long step)
        {
            byte[] counter = BitConverter.GetBytes(step);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(counter);
            byte[] hash = HMACSHA1.HashData(key, counter);
            int offset = hash[hash.Length - 1] & 0x0F;
            int binary = ((hash[offset] & 0x7F) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
            return (binary % 1000000).ToString("D6");
        }

        /// <summary>The bytes of a base32 text (RFC 4648); empty for no text or a bad character.</summary>
        private static byte[] Base32Decode(string text)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
            var bytes = new List<byte>();
            int buffer = 0, bits = 0;
            foreach (char c in (text ?? "").ToUpperInvariant().Replace(" ", "").TrimEnd('='))
            {
                int v = alphabet.IndexOf(c);
                if (v < 0)
                    return new byte[0];
                buffer = (buffer << 5) | v;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    bytes.Add((byte)(buffer >> bits));
                    buffer &= (1 << bits) - 1;
                }
            }
            return bytes.ToArray();
        }
    }
}

/*
 * Hashes passwords with PBKDF2-SHA256 and a fresh 16-byte random salt, storing "base64 salt:base64
 * hash". VerifyPassword splits that string, rederives the hash with the stored salt, and compares
 * the text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Calnevel.BusinessLayer.Helper
{
    public static class PasswordHasher
    {
        public static string HashPassword(string password)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt) + ":" + HashPassword(password, salt);
        }

        public static bool VerifyPassword(string enteredPassword, string storedHash)
        {
            var parts = storedHash.Split(':');
            // A stored value without exactly one colon fails. A salt that is not valid Base64
            // makes Convert.FromBase64String throw.
            return parts.Length == 2 && HashPassword(enteredPassword, Convert.FromBase64String(parts[0])) == parts[1];
        }

        private static string HashPassword(string password, byte[] salt)
        {
            // 10,000 iterations with a 32-byte output. Changing either makes existing stored
            // hashes no longer verify.
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, 10000, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }
    }
}

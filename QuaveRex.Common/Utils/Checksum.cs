/*
 * Hashes the UTF-8 bytes of a string with SHA-256 and returns the 32-byte digest as a 44-character
 * Base64 string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace QuaveRex.Common.Utils
{
    public static class Checksum
    {
        public static string Generate(string value)
        {
            using (var sha256 = new SHA256Managed())
            {
                sha256.Initialize();
                return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}

/*
 * Joins the values with a fixed separator and returns the SHA-256 of their UTF-16 bytes as 64
 * uppercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace QuaveRex.DataAccess.Sqlite.Key
{
    public class KeyGenerator
    {
        public string Generate(params string[] values)
        {
            var key = string.Join("82V1E", values);
            var hasher = new SHA256Managed();

            return BitConverter.ToString(hasher.ComputeHash(Encoding.Unicode.GetBytes(key))).Replace("-", string.Empty);
        }
    }
}

/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns 64 lowercase hexadecimal characters,
 * using one shared hasher instance.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RceBrokerUtils
{
    static class SHA256Utils
    {
        public static string Encode(string str)
        {
            if (str == null)
            {
                throw  new ArgumentNullException("str");
            }
            var result = Sha256.ComputeHash(Encoding.UTF8.GetBytes(str));
            // BitConverter produces text like AB-CD; the dashes are removed and the letters
            // lowered, giving abcd.
            return BitConverter.ToString(result).Replace("-", "").ToLower();
        }

        static SHA256 Sha256 { get; } = SHA256.Create(); 
    }
}

using System.Security.Cryptography;
using System.Text;

namespace Autodesk.iLogic.Common.Utility
{
    public static class SHA1HashFunction
    {
        /// <summary>
        /// The SHA-1 hash of the text's UTF-8 bytes, as 40 upper-case hex digits.
        /// </summary>
        public static string CalculateHash(string text)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }
    }
}

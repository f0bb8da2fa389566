/*
 * Turns a document path and rule name into an id: the SHA-256 of their UTF-8 concatenation as 64
 * lowercase hex characters, or an empty string when either is null.
 */
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.iLogic.Codeblocks.Client;

internal class RuleUtils
{
    internal static string GetRuleId(string? docFullPath, string? currentRuleName)
    {
        if (docFullPath != null && currentRuleName != null)
        {
            // The two strings are joined without a separator, so path "a" with rule "bc" and path
            // "ab" with rule "c" share an id.
            var hashBytes = SHA256.HashData(Encoding.UTF8.GetBytes(docFullPath + currentRuleName));
            var idStrBuilder = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
                idStrBuilder.Append(hashBytes[i].ToString("x2"));  // convert to hex string
            return idStrBuilder.ToString();
        }
        else 
            return string.Empty;
    }
}

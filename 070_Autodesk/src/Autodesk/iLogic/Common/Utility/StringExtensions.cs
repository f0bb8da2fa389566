using System;
using System.Text;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// String comparison and replacement that the file lists and the copy names use.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Compares ignoring case, with runs of digits compared by their value ("a2" before "a10").
        /// </summary>
        public static int CompareToLogical(this string x, string y)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string nx = x.Substring(si, i - si).TrimStart('0'), ny = y.Substring(sj, j - sj).TrimStart('0');
                    int byValue = nx.Length != ny.Length ? nx.Length.CompareTo(ny.Length) : string.CompareOrdinal(nx, ny);
                    if (byValue != 0)
                        return byValue;
                    continue;
                }
                int c = string.Compare(x, i, y, j, 1, StringComparison.CurrentCultureIgnoreCase);
                if (c != 0)
                    return c;
                i++;
                j++;
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }

        /// <summary>
        /// Replaces every occurrence of oldValue, found with the given comparison.
        /// </summary>
        public static string ReplaceString(this string text, string oldValue, string newValue, StringComparison comparison)
        {
            var result = new StringBuilder();
            int start = 0, index;
            while ((index = text.IndexOf(oldValue, start, comparison)) >= 0)
            {
                result.Append(text, start, index - start).Append(newValue);
                start = index + oldValue.Length;
            }
            return result.Append(text, start, text.Length - start).ToString();
        }
    }
}

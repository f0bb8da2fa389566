// Stand-in for the Actipro syntax editor's .NET/VB language add-on: gives typed VB keywords their usual case; the host's hook names words to leave alone (its parameter names).
namespace ActiproSoftware.Text.Languages.VB.Scanners
{
    using System;
    using System.Linq;

    public class VBAutoCaseCorrector
    {
        private static readonly string[] s_keywords = { "And", "As", "Dim", "Else", "End", "For", "Function", "If", "Next", "Sub", "Then", "Return", "Nothing", "True", "False" };

        public static Func<string, bool> IsIgnoredName { get; set; }

        public string Correct(string word)
        {
            if (IsIgnoredName?.Invoke(word) == true)
            {
                return word;
            }
            return s_keywords.FirstOrDefault(k => string.Equals(k, word, StringComparison.OrdinalIgnoreCase)) ?? word;
        }
    }
}

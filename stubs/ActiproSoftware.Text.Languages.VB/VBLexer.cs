// Stand-in for the Actipro syntax editor's .NET/VB language add-on: reads VB tokens; a host parameter name may hold colons, which its hook recognises while the name is read.
namespace ActiproSoftware.Text.Languages.VB.Implementation
{
    using System;
    using System.Collections.Generic;

    public class VBLexer
    {
        public static Func<string, bool> IsPartialParameterNameWithColon { get; set; }

        // The words of a line: letters, digits and underscores, and a colon inside a word that the hook accepts.
        public IEnumerable<string> GetWords(string text)
        {
            int start = -1;
            for (int i = 0; i <= text.Length; i++)
            {
                bool part = i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'
                    || (text[i] == ':' && start >= 0 && IsPartialParameterNameWithColon?.Invoke(text.Substring(start, i - start + 1)) == true));
                if (part && start < 0)
                {
                    start = i;
                }
                else if (!part && start >= 0)
                {
                    yield return text.Substring(start, i - start);
                    start = -1;
                }
            }
        }
    }
}

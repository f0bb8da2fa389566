namespace iLogic
{
    using System;

    /// <summary>
    /// Text helpers for rule code that the add-in writes: a string as a VB literal, the characters of a parameter
    /// name, a text's lines.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>The text with each double quote doubled, as a VB string literal holds it.</summary>
        public static string EscapeQuotes(string text) => (text ?? string.Empty).Replace("\"", "\"\"");

        /// <summary>The text as a VB string literal.</summary>
        public static string QuotedString(string text) => "\"" + EscapeQuotes(text) + "\"";

        /// <summary>Whether the character can stand in a parameter's name (a letter or '_'; a digit when digits count).</summary>
        public static bool IsCharOfCadParam(char c, bool includeDigits) =>
            char.IsLetter(c) || c == '_' || (includeDigits && char.IsDigit(c));

        /// <summary>The number of lines (an empty text has none; a last line without a line break counts).</summary>
        public static int CountLines(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            int lines = 1;
            foreach (char c in text)
                if (c == '\n')
                    lines++;
            return text.EndsWith("\n", StringComparison.Ordinal) ? lines - 1 : lines;
        }
    }
}

namespace Autodesk.iLogic.Common.Utility
{
    public static class VbParseStateUtils
    {
        /// <summary>
        /// VB takes the typographic quotes (U+201C, U+201D) as double quotes too.
        /// </summary>
        public static bool IsDoubleQuote(char ch)
        {
            return ch == '"' || ch == '\u201C' || ch == '\u201D';
        }
    }
}

/*
 * Holds the captured code text in one static field shared by the whole process. CodeWriter appends
 * to it through SetCode and the dialog reads it back. GetTextIfOurCode returns null until
 * something is stored. Clear leaves an empty string rather than null.
 */
namespace iLogic.ManagedDrawing
{
    internal class CodeClipboard
    {   
        internal const string CodeMarker = null;

        private static string _clipboardText;

        internal static string GetTextIfOurCode()
        {
            return _clipboardText;
        }

        internal static string GetUsefulTextIfOurCode()
        {
            // returns an empty string instead of null when nothing has been captured
            if (_clipboardText == null)
            {
                return string.Empty;
            }
            return _clipboardText;
        }

        internal static void SetCode(string code)
        {
            _clipboardText = code;
        }

        internal static void Clear()
        {
            _clipboardText = string.Empty;
        }
    }
}

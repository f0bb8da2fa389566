namespace iLogic.CaptureCurrentState
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// What the captures of an assembly's current state share: the document, the editor's cursor position, and the way
    /// rule code names a component (its name quoted, or MakePath of the names from the top).
    /// </summary>
    public class CaptureCurrentStateBase
    {
        protected CaptureCurrentStateBase(AssemblyDocument doc, int cursorPosition)
        {
            Document = doc;
            CursorPosition = cursorPosition;
        }

        protected AssemblyDocument Document { get; }
        protected int CursorPosition { get; }

        public static string FormatComponentOccurrencePath(IList<ComponentOccurrence> path)
        {
            if (path == null || path.Count == 0)
                return "";
            if (path.Count == 1)
                return Quote(path[0].Name);
            return "MakePath(" + string.Join(", ", path.Select(o => Quote(o.Name))) + ")";
        }

        internal static string Quote(string text) => "\"" + StringUtil.EscapeQuotes(text) + "\"";
    }
}

/*
 * Breakpoint rule for .uic files: any line may take a breakpoint except one that starts, after
 * spaces and tabs, with the root "<UiaCase" tag, an XML comment opener or a closing tag, so "
 * </Step>" is refused. The UiaUtil extension methods supply these tests, and the line type is not
 * consulted.
 */
using System;

namespace Autodesk.Inventor.UiaIDE.UIA
{
    internal class UiaCodeParser : CodePaserBase
    {
        protected override bool _CanToggleBreakPointCore(CodeLine line)
        {
            return !(line.IsUIARoot() || line.IsComment() || line.IsCodeEnding());
        }
    }

    static class UiaUtil
    {
        public const string XML_ELEMENT_LEADING = "<";
        public const string XML_ELEMENT_ENDING = "</";
        public const string XML_ELEMENT_COMMENT_LEADING = "<!--";
        public const string XML_ELEMENT_COMMENT_ENDING = "-->";

        public const string UIA_ROOT = "<UiaCase";

        public static bool IsUIARoot(this CodeLine line)
        {
            return line.Code.TrimStart(' ', '\t').StartsWith(UIA_ROOT);
        }

        public static bool IsComment(this CodeLine line)
        {
            return line.Code.TrimStart(' ', '\t').StartsWith(XML_ELEMENT_COMMENT_LEADING);
        }

        public static bool IsCodeEnding(this CodeLine line)
        {
            return line.Code.TrimStart(' ', '\t').StartsWith(XML_ELEMENT_ENDING);
        }
    }

}

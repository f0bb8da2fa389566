using System.Collections.Generic;

namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// File-type rules of the code view: where a breakpoint may go and which line gets the
    /// execution point.
    /// </summary>
    internal interface ICodeParser
    {
        bool CanToggleBreakPoint(CodeLine line);

        CodeLine SetIP(object source, IEnumerable<CodeLine> code);
    }
}

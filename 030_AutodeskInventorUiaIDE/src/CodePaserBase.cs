/*
 * Base parser giving default rules for breakpoints and instruction-pointer placement; each public
 * method forwards to a protected virtual core, so a subclass such as UiaCodeParser can override
 * just the rule.
 */
using System.Collections.Generic;

namespace Autodesk.Inventor.UiaIDE
{
    internal class CodePaserBase : ICodeParser
    {
        public bool CanToggleBreakPoint(CodeLine line)
        {
            return _CanToggleBreakPointCore(line);
        }

        protected virtual bool _CanToggleBreakPointCore(CodeLine line)
        {
            // By default only executable, workflow and script-block lines accept a breakpoint.
            return line.IsExecutable;
        }

        public CodeLine SetIP(object source, IEnumerable<CodeLine> code)
        {
            return _SetIPCore(source, code);
        }

        protected virtual CodeLine _SetIPCore(object source, IEnumerable<CodeLine> code)
        {
            // Clears only the first line found with IP set, then stops.
            foreach (var item in code)
            {
                if (item.IsIP)
                {
                    item.IsIP = false;
                    break;
                }
            }

            // A null source only clears the pointer, which OnDone relies on; otherwise the first
            // line whose Source is the same reference gets IP and is returned, or null if none
            // matches.
            if (source != null)
            {
                CodeLine ret = null;
                foreach (var item in code)
                {
                    if (source == item.Source)
                    {
                        item.IsIP = true;
                        ret = item;
                        break;
                    }
                }
                return ret;
            }

            return null;
        }
    }
}

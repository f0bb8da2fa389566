// Stand-in for the ribbon control library: the standard commands of the quick access toolbar.
using System;

namespace Autodesk.Windows.ToolBars
{
    [Flags]
    public enum QuickAccessStandardCommands
    {
        Create = 1,
        New = Create,
        Open = 2,
        Save = 4,
        Undo = 8,
        Redo = 16
    }
}

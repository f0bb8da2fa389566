// Stand-in for the host's task dialog library (Autodesk.Windows): the standard buttons of a task dialog (each returns the system's result number).
namespace Autodesk.Windows
{
    using System;

    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
    }
}

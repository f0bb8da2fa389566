// Stand-in for the host's task dialog library (Autodesk.Windows): what happened in a shown task dialog (for a click, the button's number).
namespace Autodesk.Windows
{
    using System;

    public class TaskDialogCallbackArgs
    {
        public TaskDialogNotification Notification { get; set; }
        public IntPtr ButtonId { get; set; }
    }
}

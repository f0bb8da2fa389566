// Stand-in for the host's task dialog library (Autodesk.Windows): what a task dialog's callback is told about.
namespace Autodesk.Windows
{
    public enum TaskDialogNotification
    {
        ButtonClicked,
    }
}

// Stand-in for the host's task dialog library (Autodesk.Windows): the icon of a task dialog.
namespace Autodesk.Windows
{
    public enum TaskDialogIcon
    {
        None,
        Information,
        Warning,
        Error,
        Shield,
    }
}

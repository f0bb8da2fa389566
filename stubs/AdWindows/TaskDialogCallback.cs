// Stand-in for the host's task dialog library (Autodesk.Windows): the handler a task dialog calls; returning true keeps the dialog open after a click.
namespace Autodesk.Windows
{
    public delegate bool TaskDialogCallback(ActiveTaskDialog activeDialog, TaskDialogCallbackArgs args, object callbackData);
}

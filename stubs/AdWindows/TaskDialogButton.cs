// Stand-in for the host's task dialog library (Autodesk.Windows): a button of a task dialog: its number (the dialog's result when pressed) and its text (a command link's second line after a line break).
namespace Autodesk.Windows
{
    public class TaskDialogButton
    {
        public int ButtonId { get; set; }
        public string ButtonText { get; set; }
    }
}

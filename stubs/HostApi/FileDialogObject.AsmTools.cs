// Stand-in for the CAD host's API: the open dialog: the host program's chooser picks the file (several joined by "|"
// when the dialog allows several); cancel throws, as the save dialog does.
namespace Inventor
{
    public partial class FileDialogObject
    {
        public bool CancelError { get; set; }
        public bool MultiSelectEnabled { get; set; }

        public void ShowOpen() => ShowSave();
    }
}

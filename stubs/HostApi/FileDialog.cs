// Stand-in for the CAD host's API: the host's file dialog.
namespace Inventor
{
    public interface FileDialog
    {
        string FileName { get; set; }
        string Filter { get; set; }
        int FilterIndex { get; set; }
        string InitialDirectory { get; set; }
        string DialogTitle { get; set; }
        bool OptionsEnabled { get; set; }
        FileDialogEvents FileDialogEvents { get; }
        void ShowSave();
        bool CancelError { get; set; }
        void ShowOpen();
        bool InsertMode { get; set; }
        bool MultiSelectEnabled { get; set; }
        NameValueMap OptionValues { get; }
    }
}

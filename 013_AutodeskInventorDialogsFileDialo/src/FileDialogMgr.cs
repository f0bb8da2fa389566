// The file dialogs that are open, by the host's handle of each; the term's ShowFileDialog opens one through it.
using System.Collections.Generic;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogMgr
    {
        private static readonly FileDialogMgr s_Instance = new FileDialogMgr();
        private readonly Dictionary<long, FileDialogUI> _Dialogs = new Dictionary<long, FileDialogUI>();

        public static FileDialogMgr Get() => s_Instance;

        public void AddFileDialogUI(long fileDialogInterface, FileDialogUI dialog)
        {
            _Dialogs[fileDialogInterface] = dialog;
        }

        public void RemoveFileDialgUI(long fileDialogInterface)
        {
            _Dialogs.Remove(fileDialogInterface);
        }

        /// <summary>
        /// Shows the dialog modally and tells whether it was closed with OK (the files went to the host through
        /// FileNameOK). A handle whose dialog is still open opens no second one.
        /// </summary>
        public bool ShowFileDialog(FileDialogData data, string title)
        {
            if (_Dialogs.ContainsKey(data.FileDialogInterface))
            {
                return false;
            }
            var dialog = new FileDialogUI(data) { Title = title ?? string.Empty };
            return dialog.ShowDialog() == true;
        }
    }
}

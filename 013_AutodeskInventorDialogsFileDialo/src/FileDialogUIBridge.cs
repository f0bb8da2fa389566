// What the dialog's data asks of the open window: FileDialogUI hands in its implementation while it is open.
using System;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal interface FileDialogUIBridge
    {
        void ShowErrorMessagebox(EPathNameResult res, params string[] args);
        void NavigateTo(IntPtr pidl);
        void RefreshShellView();
        void AddressBoxSelectAll();
    }
}

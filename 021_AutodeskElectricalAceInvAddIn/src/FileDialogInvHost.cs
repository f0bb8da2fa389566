/*
 * Browses for a file through Inventor's own open-file dialog instead of a separate window,
 * returning the chosen path, or null when Inventor gives back no dialog.
 */
using Autodesk.Electrical.SharedControl;
using System.Windows;

namespace Autodesk.Electrical.AceInvAddIn
{
    internal class FileDialogInvHost : FileDialogHost
    {
        private Inventor.Application _invApp;

        public FileDialogInvHost(Inventor.Application app)
        {
            _invApp = app;
        }

        protected override string BrowseFileInternal(string title, string filter, bool isLookupMode, Window win)
        {
            Inventor.FileDialog dlg;
            _invApp.CreateFileDialog(out dlg);
            if (dlg == null)
            {
                return null;
            }
            dlg.Filter = filter;
            dlg.FilterIndex = 1;
            dlg.DialogTitle = title;
            // With CancelError off, cancelling the dialog raises no error, so FileName is returned
            // as the dialog leaves it.
            dlg.CancelError = false;
            dlg.ShowOpen();
            return dlg.FileName;
        }
    }
}

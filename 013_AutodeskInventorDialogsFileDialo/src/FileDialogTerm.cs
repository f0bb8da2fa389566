// The file dialog's comm term: the dialog's messages to and from the host.
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogTerm : CommTermEx
    {
        public FileDialogTerm(IMessageChannel outputTransfer) : base(outputTransfer)
        {
            Register();
        }

        /// <summary>The one term, made by the factory on the host's first message.</summary>
        public static FileDialogTerm x { get; set; }
    }
}

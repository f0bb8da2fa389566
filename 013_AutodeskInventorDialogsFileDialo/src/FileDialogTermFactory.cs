// Registers the "InvFileDialog" channel; one FileDialogTerm serves it.
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogTermFactory : CommTermFactory
    {
        public FileDialogTermFactory() : base("InvFileDialog")
        {
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            if (FileDialogTerm.Instance == null)
            {
                FileDialogTerm.Instance = new FileDialogTerm(outputTransfer);
            }
            return FileDialogTerm.Instance.InputMessageTransfer;
        }
    }
}

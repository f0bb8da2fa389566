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
            if (FileDialogTerm.x == null)
            {
                FileDialogTerm.x = new FileDialogTerm(outputTransfer);
            }
            return FileDialogTerm.x.InputMessageTransfer;
        }
    }
}

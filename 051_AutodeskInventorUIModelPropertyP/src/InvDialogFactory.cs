using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>Registers under the name "InvDialog". Every Create call replaces InvDialogCommTerm.Current.</summary>
    internal class InvDialogFactory : CommTermFactory
    {
        public InvDialogFactory()
            : base("InvDialog")
        {
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            InvDialogCommTerm.Current = new InvDialogCommTerm(outputTransfer);
            return InvDialogCommTerm.Current.InputMessageTransfer;
        }
    }
}

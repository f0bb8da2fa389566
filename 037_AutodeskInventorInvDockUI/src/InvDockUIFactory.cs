/*
 * Creates the "DockUI" IPC terminal factory, which, when the IPC layer asks for a channel, builds
 * the InvDockCommTerm, stores it as Current, and returns its input channel.
 */
namespace Autodesk.Inventor.InvDockUI
{
    class InvDockUIFactory : Autodesk.Inventor.IPC.CommTermFactory
    {
        public InvDockUIFactory()
            : base("DockUI")
        {
            Register();
        }

        public override IPC.IMessageChannel Create(IPC.IMessageChannel outputTransfer)
        {
            InvDockCommTerm.Current = new InvDockCommTerm(outputTransfer);
            return InvDockCommTerm.Current.InputMessageTransfer;
        }
    }
}

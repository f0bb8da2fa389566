using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Registers under the term's name "InvBrowser". The term it creates is also the sink of the browser's
    /// events (BrowserUtil), through which the controls and entries talk to the host.
    /// </summary>
    internal class InvBrowserCommTermFactory : CommTermFactory
    {
        public InvBrowserCommTermFactory()
            : base("InvBrowser")
        {
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            var term = new InvBrowserCommTerm(outputTransfer);
            BrowserUtil.CommTerm = term;
            BrowserUtil.BrowserEvents = term;
            return term.InputMessageTransfer;
        }
    }
}

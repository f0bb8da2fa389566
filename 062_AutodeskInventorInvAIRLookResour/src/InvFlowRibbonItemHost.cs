namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>
    /// Where a ribbon item that the customize dialog lists came from (callers name the kinds as
    /// InvFlowRibbonItemHost.NoneItemHost, ...).
    /// </summary>
    public static class InvFlowRibbonItemHost
    {
        public abstract class InvFlowRibbonItemHostBase
        {
        }

        /// <summary>An item that sits on no ribbon (a macro or a command of its own).</summary>
        public class NoneItemHost : InvFlowRibbonItemHostBase
        {
        }

        /// <summary>An item of the application menu.</summary>
        public class AppMenuItemHost : InvFlowRibbonItemHostBase
        {
        }
    }
}

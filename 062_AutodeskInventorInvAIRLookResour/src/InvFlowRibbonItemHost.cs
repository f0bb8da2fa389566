// Where a ribbon item that the customize dialog lists came from (callers name the kinds as InvFlowRibbonItemHost.NoneItemHost, ...).
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvFlowRibbonItemHost
    {
        public abstract class InvFlowRibbonItemHostBase
        {
            public abstract InvFlowRibbonItemHostType HostType { get; }
        }

        /// <summary>An item that sits on no ribbon (a macro or a command of its own), with its name.</summary>
        public class NoneItemHost : InvFlowRibbonItemHostBase
        {
            public NoneItemHost(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public override InvFlowRibbonItemHostType HostType => InvFlowRibbonItemHostType.NONE;
        }

        /// <summary>An item of the application menu.</summary>
        public class AppMenuItemHost : InvFlowRibbonItemHostBase
        {
            public override InvFlowRibbonItemHostType HostType => InvFlowRibbonItemHostType.BUILDIN_APPLICATION_MENU;
        }

        /// <summary>An item of a ribbon panel.</summary>
        public class PanelItemHost : InvFlowRibbonItemHostBase
        {
            public PanelItemHost(RibbonPanel panel)
            {
                Panel = panel;
            }

            public RibbonPanel Panel { get; }

            public override InvFlowRibbonItemHostType HostType => InvFlowRibbonItemHostType.PANEL;
        }
    }
}

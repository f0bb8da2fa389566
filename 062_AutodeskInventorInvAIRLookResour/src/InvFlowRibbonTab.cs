// The host's ribbon tab: its panels, the user's custom panel, and whether it has panels to show.
using System.ComponentModel;
using System.Linq;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonTab : FlowRibbonTab, IInvFlowRibbonItemContainer
    {
        public bool IsAnonymous { get; set; }

        /// <summary>The tab's panels must be updated and laid out anew.</summary>
        public bool NeedsUpdateAndReflow { get; set; }

        /// <summary>Marks the tab for an update when one of its properties changes.</summary>
        public void AddPropertyChangedHandler()
        {
            Panels.CollectionChanged += (sender, e) => NeedsUpdateAndReflow = true;
        }

        /// <summary>The user's custom panel of this tab, made the first time it is asked for.</summary>
        public InvFlowRibbonCustomPanel GetCustomizedUserPanel()
        {
            InvFlowRibbonCustomPanel panel = Panels.OfType<InvFlowRibbonCustomPanel>().FirstOrDefault();
            if (panel == null)
            {
                panel = new InvFlowRibbonCustomPanel { Source = new InvFlowRibbonPanelSource { Id = Id + "_CustomPanel" }, IsVisible = false };
                Panels.Add(panel);
            }
            return panel;
        }
    }
}

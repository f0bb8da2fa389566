// The button that lists the active tab's hidden panels, to show them again.
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonShowPanelButton : RibbonMenuButton
    {
        private int m_listedCount = -1;

        /// <summary>Whether the list no longer matches the current ribbon's active tab.</summary>
        public bool NeedsUpdate()
        {
            return HiddenPanelCount() != m_listedCount;
        }

        /// <summary>Lists the active tab's hidden panels, one item each.</summary>
        public void AddItems()
        {
            FlowRibbonControl ribbon = FlowRibbonControl.CurrentRibbon();
            m_listedCount = 0;
            if (ribbon?.ActiveTab == null)
            {
                return;
            }
            foreach (RibbonPanel panel in ribbon.ActiveTab.Panels)
            {
                if (!panel.IsVisible && panel.Source != null)
                {
                    Items.Add(new RibbonButton { Id = panel.Source.Id, Text = panel.Source.Title });
                    m_listedCount++;
                }
            }
        }

        private int HiddenPanelCount()
        {
            FlowRibbonControl ribbon = FlowRibbonControl.CurrentRibbon();
            int count = 0;
            if (ribbon?.ActiveTab != null)
            {
                foreach (RibbonPanel panel in ribbon.ActiveTab.Panels)
                {
                    count += panel.IsVisible ? 0 : 1;
                }
            }
            return count;
        }
    }
}

/*
 * Stacks every child on the same rectangle: measuring takes the largest width and height among the
 * children, and arranging gives each child the full final size. Before measuring, if the current
 * flow ribbon is vertical, it limits the minimum width of flow ribbon combos in the active tab to
 * the width their panel can get.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;


namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Lays all children over the same area and fits the flow ribbon combo widths in AIR-Look.
    /// </summary>
    public class MultipleRibbonsPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            // Runs before the children are measured, so the new minimum widths take effect in this
            // same pass.
            AdjustComboMinWidthInActiveTab(availableSize.Width);
      
            Size desiredSize = new Size(0, 0);
            foreach (FrameworkElement child in InternalChildren)
            {
                // Each child gets the whole available size, not a share of it.
                child.Measure(availableSize);
                desiredSize.Width = Math.Max(child.DesiredSize.Width, desiredSize.Width);
                desiredSize.Height = Math.Max(child.DesiredSize.Height, desiredSize.Height);
            }
            return desiredSize;

        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect rect = new Rect(finalSize);
            foreach (FrameworkElement child in InternalChildren)
            {
                child.Arrange(rect);
            }
            return finalSize;
        }



               
        //AIR - Look requires adjust minWidth for flowribbon combobox to fit the display due to FVA #31811.
        private void AdjustComboMinWidthInActiveTab(double dContainerWidth)
        {
            FlowRibbonControl ribbon = FlowRibbonControl.CurrentRibbon();
            // With no ribbon, a horizontal ribbon or no active tab, the combos are left as they
            // are.
            if (ribbon == null || ribbon.RibbonOrientation != System.Windows.Controls.Orientation.Vertical  || ribbon.ActiveTab == null)
            {
                return;
            }

            foreach(RibbonPanel panel in ribbon.ActiveTab.Panels)
            {
                if( (panel.Source is FlowRibbonPanelSource)  && !panel.IsFloating)
                {
                    FlowRibbonPanelSource panelSource = panel.Source as FlowRibbonPanelSource;
                    // Floating panels are skipped; the width is worked out separately for each
                    // docked flow panel.
                    double maxAvailableWidth = ribbon.CalculateMaxAvailableWidthForPanel(dContainerWidth, panelSource);

                    if (maxAvailableWidth < 10.0)
                    {
                        // The available width is never taken below 10.
                        maxAvailableWidth = 10.0;
                    }
                    foreach(RibbonItem item in panelSource.GetFlowItemEnumerator())
                    {
                        if (item is FlowRibbonCombo)
                        {
                            // maxAvailableWidth carries over from one combo to the next in the
                            // same panel and only shrinks. With 120 available and combos 150, 80
                            // and 100 wide, the MinWidths become 120, 80 and 80.
                            if (maxAvailableWidth > item.Width)
                            {
                                maxAvailableWidth = item.Width;
                            }
                            item.MinWidth = maxAvailableWidth;   
                        }                        
                    }
                }
            }
            
        }
    }
}

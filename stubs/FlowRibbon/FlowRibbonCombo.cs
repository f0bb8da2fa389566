// Stand-in for the flow-ribbon library: a combo box of a ribbon.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonCombo : RibbonCombo
    {
    }
}

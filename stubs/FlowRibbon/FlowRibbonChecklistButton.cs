// Stand-in for the flow-ribbon library: a checklist button of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonChecklistButton : Autodesk.Windows.RibbonChecklistButton
    {
    }
}

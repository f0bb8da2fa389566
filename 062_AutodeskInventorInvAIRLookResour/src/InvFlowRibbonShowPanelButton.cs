// The button that shows a hidden panel.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonShowPanelButton : RibbonButton
    {
    }
}

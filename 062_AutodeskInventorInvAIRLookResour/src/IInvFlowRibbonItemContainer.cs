// A tab or panel of the host's ribbon, which holds items (its state is kept by InvControls as an item's is).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public interface IInvFlowRibbonItemContainer
    {
    }
}

// A ribbon item of the host's that holds other items.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public interface IInvFlowRibbonItemContainer
    {
    }
}

// A ribbon item of the host's that updates its own content when the ribbon's UI is updated.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public interface IInvFlowRibbonUpdateUI
    {
        /// <summary>Updates the item from the host's states; true when its visibility changed.</summary>
        bool DoUpdate(bool maintainHiddenItems, bool firstTime);
    }
}

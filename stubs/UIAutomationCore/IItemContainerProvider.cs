// Stand-in for UIAutomationCore: the item container pattern of a provider (012 had its own copy).
namespace interop.UIAutomationCore
{
    public interface IItemContainerProvider
    {
        /// <summary>
        /// The first item after pStartAfter (null: from the start) whose property has the value.
        /// </summary>
        IRawElementProviderSimple FindItemByProperty(IRawElementProviderSimple pStartAfter, int propertyId, object Value);
    }
}

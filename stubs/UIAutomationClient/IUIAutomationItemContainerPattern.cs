// Stand-in for the UI Automation client: the item container pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationItemContainerPattern
    {
        IUIAutomationElement FindItemByProperty(IUIAutomationElement pStartAfter, int propertyId, object value);
    }
}

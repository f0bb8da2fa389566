// Stand-in for the UI Automation client: the properties to fetch with the elements that a search finds, and the view it walks.
namespace UIAutomationClient
{
    public interface IUIAutomationCacheRequest
    {
        void AddProperty(int propertyId);

        IUIAutomationCondition TreeFilter { get; set; }
    }
}

// Stand-in for the UI Automation client: a cache request keeps the properties asked for and the view to walk.
using System.Collections.Generic;

namespace UIAutomationClient
{
    internal sealed class UiaCacheRequest : IUIAutomationCacheRequest
    {
        public List<int> Properties { get; } = new List<int>();

        public IUIAutomationCondition TreeFilter { get; set; }

        public void AddProperty(int propertyId)
        {
            Properties.Add(propertyId);
        }
    }
}

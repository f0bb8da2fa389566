// Stand-in for the UI Automation client: the elements that a search found.
using System.Collections.Generic;

namespace UIAutomationClient
{
    internal sealed class UiaElementArray : IUIAutomationElementArray
    {
        private readonly List<IUIAutomationElement> _elements;

        public UiaElementArray(List<IUIAutomationElement> elements)
        {
            _elements = elements;
        }

        public int Length
        {
            get { return _elements.Count; }
        }

        public IUIAutomationElement GetElement(int index)
        {
            return _elements[index];
        }
    }
}

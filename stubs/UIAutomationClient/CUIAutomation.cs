// Stand-in for the UI Automation client object (CUIAutomation): no UIA core runs here, so no window,
// point or focus leads to an element and the tree has no parents.
using System;

namespace UIAutomationClient
{
    public class CUIAutomation : IUIAutomation, IUIAutomationTreeWalker
    {
        public IUIAutomationElement ElementFromHandle(IntPtr hwnd)
        {
            return null;
        }

        public IUIAutomationElement ElementFromPoint(tagPOINT pt)
        {
            return null;
        }

        public IUIAutomationElement GetFocusedElement()
        {
            return null;
        }

        public IUIAutomationTreeWalker ControlViewWalker
        {
            get { return this; }
        }

        public IUIAutomationElement GetParentElement(IUIAutomationElement element)
        {
            return null;
        }
    }
}

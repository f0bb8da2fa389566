// Stand-in for the UI Automation client object (CUIAutomation): no UIA core runs here, so no window, point or focus
// leads to an element; the tree is the desktop's root element alone, with no parents, children or siblings.
using System;

namespace UIAutomationClient
{
    public class CUIAutomation : IUIAutomation2, IUIAutomationTreeWalker
    {
        private readonly IUIAutomationElement _root = new DesktopElement();

        public int AutoSetFocus { get; set; } = 1;

        public IUIAutomationElement ElementFromHandle(IntPtr hwnd)
        {
            // Every window handle gives null in this stub, unlike the UI Automation client, which
            // returns the element of that window.
            return null;
        }

        public IUIAutomationElement ElementFromHandleBuildCache(IntPtr hwnd, IUIAutomationCacheRequest cacheRequest)
        {
            return null;
        }

        public IUIAutomationElement ElementFromPoint(tagPOINT pt)
        {
            return null;
        }

        /// <summary>
        /// This gives null in this stub, unlike the UI Automation client, which returns the element
        /// that has keyboard focus.
        /// </summary>
        public IUIAutomationElement GetFocusedElement()
        {
            return null;
        }

        public IUIAutomationElement GetRootElement()
        {
            return _root;
        }

        public IUIAutomationTreeWalker ControlViewWalker
        {
            // This is the same walker as RawViewWalker in this stub, unlike the UI Automation
            // client, whose control view skips elements that are not controls.
            get { return this; }
        }

        public IUIAutomationTreeWalker RawViewWalker
        {
            get { return this; }
        }

        public IUIAutomationCondition RawViewCondition
        {
            get { return CreateTrueCondition(); }
        }

        public IUIAutomationCondition CreateTrueCondition()
        {
            return new UiaCondition(element => true);
        }

        public IUIAutomationCondition CreatePropertyCondition(int propertyId, object value)
        {
            return new UiaCondition(element => Equals(element.GetCurrentPropertyValue(propertyId), value));
        }

        public IUIAutomationCondition CreateAndCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2)
        {
            return new UiaCondition(element => UiaCondition.Test(condition1, element) && UiaCondition.Test(condition2, element));
        }

        public IUIAutomationCondition CreateOrCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2)
        {
            return new UiaCondition(element => UiaCondition.Test(condition1, element) || UiaCondition.Test(condition2, element));
        }

        public IUIAutomationCondition CreateNotCondition(IUIAutomationCondition condition)
        {
            return new UiaCondition(element => !UiaCondition.Test(condition, element));
        }

        public IUIAutomationCacheRequest CreateCacheRequest()
        {
            return new UiaCacheRequest();
        }

        public IUIAutomationElement GetParentElement(IUIAutomationElement element)
        {
            return null;
        }

        public IUIAutomationElement GetFirstChildElement(IUIAutomationElement element)
        {
            return null;
        }

        public IUIAutomationElement GetNextSiblingElement(IUIAutomationElement element)
        {
            return null;
        }

        public IUIAutomationElement GetPreviousSiblingElement(IUIAutomationElement element)
        {
            return null;
        }
    }
}

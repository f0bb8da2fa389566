// Stand-in for the UI Automation client: the entry interface that finds elements and builds conditions.
using System;

namespace UIAutomationClient
{
    /// <summary>
    /// Declares only some of the real interface's members; none of its event handler registration
    /// methods are here.
    /// </summary>
    public interface IUIAutomation
    {
        IUIAutomationElement ElementFromHandle(IntPtr hwnd);

        IUIAutomationElement ElementFromHandleBuildCache(IntPtr hwnd, IUIAutomationCacheRequest cacheRequest);

        IUIAutomationElement ElementFromPoint(tagPOINT pt);

        IUIAutomationElement GetFocusedElement();

        IUIAutomationElement GetRootElement();

        IUIAutomationTreeWalker ControlViewWalker { get; }

        IUIAutomationTreeWalker RawViewWalker { get; }

        IUIAutomationCondition RawViewCondition { get; }

        IUIAutomationCondition CreateTrueCondition();

        IUIAutomationCondition CreatePropertyCondition(int propertyId, object value);

        IUIAutomationCondition CreateAndCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2);

        IUIAutomationCondition CreateOrCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2);

        IUIAutomationCondition CreateNotCondition(IUIAutomationCondition condition);

        IUIAutomationCacheRequest CreateCacheRequest();
    }
}

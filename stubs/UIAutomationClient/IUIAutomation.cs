// Stand-in for the UI Automation client: the entry interface that finds elements.
using System;

namespace UIAutomationClient
{
    public interface IUIAutomation
    {
        IUIAutomationElement ElementFromHandle(IntPtr hwnd);

        IUIAutomationElement ElementFromPoint(tagPOINT pt);

        IUIAutomationElement GetFocusedElement();

        IUIAutomationTreeWalker ControlViewWalker { get; }
    }
}

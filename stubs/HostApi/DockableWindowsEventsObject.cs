// Stand-in for the CAD host's API: raises F1 on a dockable window.
namespace Inventor
{
    public class DockableWindowsEventsObject : DockableWindowsEvents
    {
        public event DockableWindowsEventsSink_OnHelpEventHandler OnHelp;
        public event DockableWindowsEventsSink_OnHideEventHandler OnHide;
        public event DockableWindowsEventsSink_OnShowEventHandler OnShow;

        /// <summary>F1 on the window: the add-in's handler, if any, says whether it handled it.</summary>
        public HandlingCodeEnum Help(DockableWindow window)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnHelp?.Invoke(window, new NameValueMapObject(), out handlingCode);
            return handlingCode;
        }

        /// <summary>The user hides the window: the handlers are told before it goes and after.</summary>
        public void Hide(DockableWindow window)
        {
            OnHide?.Invoke(window, EventTimingEnum.kBefore, new NameValueMapObject(), out _);
            window.Visible = false;
            OnHide?.Invoke(window, EventTimingEnum.kAfter, new NameValueMapObject(), out _);
        }
    }
}

// Stand-in for the CAD host's API: raises F1 on a dockable window.
namespace Inventor
{
    public class DockableWindowsEventsObject : DockableWindowsEvents
    {
        public event DockableWindowsEventsSink_OnHelpEventHandler OnHelp;

        /// <summary>F1 on the window: the add-in's handler, if any, says whether it handled it.</summary>
        public HandlingCodeEnum Help(DockableWindow window)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnHelp?.Invoke(window, new NameValueMapObject(), out handlingCode);
            return handlingCode;
        }
    }
}

// Stand-in for the CAD host's API: raises F1 in the host.
namespace Inventor
{
    public class HelpEventsObject : HelpEvents
    {
        public event HelpEventsSink_OnHelpEventHandler OnHelp;

        /// <summary>F1: the add-ins' handlers say whether one of them took it.</summary>
        public HandlingCodeEnum Help()
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnHelp?.Invoke(new NameValueMapObject(), out handlingCode);
            return handlingCode;
        }
    }
}

// Stand-in for the CAD host's API: raises the user interface's events.
namespace Inventor
{
    public partial class UserInterfaceEventsObject : UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        /// <summary>The user resets the ribbon: added controls are gone and add-ins put theirs back.</summary>
        public void ResetRibbonInterface() => OnResetRibbonInterface?.Invoke(new NameValueMapObject());
    }
}

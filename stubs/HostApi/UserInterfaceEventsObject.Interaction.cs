// Stand-in for the CAD host's API: raises the environment changes and the reset of the command bars.
namespace Inventor
{
    public partial class UserInterfaceEventsObject
    {
        public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;

        /// <summary>An environment is activated or terminated: the handlers hear of it before and after.</summary>
        public void EnvironmentChange(Environment environment, EnvironmentStateEnum state)
        {
            foreach (EventTimingEnum timing in new[] { EventTimingEnum.kBefore, EventTimingEnum.kAfter })
            {
                HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
                OnEnvironmentChange?.Invoke(environment, state, timing, new NameValueMapObject(), ref handlingCode);
            }
        }

        /// <summary>The user resets the command bars: added controls are gone and add-ins put theirs back.</summary>
        public void ResetCommandBars(CommandBarsObject commandBars)
        {
            commandBars.Bars.ForEach(bar => ((CommandBarControlsObject)bar.Controls).Items.Clear());
            OnResetCommandBars?.Invoke(commandBars, new NameValueMapObject());
        }
    }
}

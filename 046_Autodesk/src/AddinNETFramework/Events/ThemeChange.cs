/*
 * Reports the host application's active theme to subscribers as either "dark" or "light": the
 * handler, when invoked for a theme change, ignores every timing except the after-change one, then
 * dispatches a payload built from the active theme name.
 */
using Inventor;
using System;

namespace AddinNETFramework.Events
{
    public class ThemeChangeEvent
    {
        public string theme { get; set; }
    }

    public partial class ThemeChangePublisher : EventPublisher<ThemeChangeEvent>
    {
        private readonly ApplicationEvents applicationEvents;
        private readonly ThemeManager themeManager;

        private string GetCurrentTheme()
        {
            // A name containing "dark" in any case, such as "Dark Blue", maps to "dark"; every
            // other name maps to "light".
            return themeManager.ActiveTheme.Name.ToLower().Contains("dark") ? "dark" : "light";
        }

        private void HandleOnThemeChange(EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // Dispatching only after the change means the payload reads the newly active theme.
            if (timing != EventTimingEnum.kAfter)
            {
                return;
            }

            DispatchEvent();
            handlingCode = HandlingCodeEnum.kEventHandled;
        }


        protected override ThemeChangeEvent CreateEventPayload()
        {
            return new ThemeChangeEvent
            {
                theme = GetCurrentTheme()
            };
        }
    }
}

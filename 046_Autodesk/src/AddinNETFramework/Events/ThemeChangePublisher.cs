using Autodesk.InventorAddins.Common;

namespace AddinNETFramework.Events
{
    public partial class ThemeChangePublisher
    {
        /// <summary>Listens to the host's option changes, which tell of a theme change.</summary>
        public ThemeChangePublisher()
            : base("themeChange")
        {
            applicationEvents = FwGlobalUtils.InventorApplication.ApplicationEvents;
            themeManager = FwGlobalUtils.InventorApplication.ThemeManager;
            applicationEvents.OnApplicationOptionChange += HandleOnThemeChange;
        }
    }
}

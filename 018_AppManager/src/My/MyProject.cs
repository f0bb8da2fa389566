using Microsoft.VisualBasic.ApplicationServices;

namespace AppManager.My
{
    /// <summary>
    /// The application object of the My namespace, whose Shutdown saves the settings when SaveMySettingsOnExit is set.
    /// </summary>
    internal static class MyProject
    {
        internal static WindowsFormsApplicationBase Application { get; } = new WindowsFormsApplicationBase();
    }
}

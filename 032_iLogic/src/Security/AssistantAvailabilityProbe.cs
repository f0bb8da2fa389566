/*
 * Reports whether the running Inventor application has a dockable window registered under the
 * Assistant panel's internal name.
 */
namespace iLogic.Security;

using Inventor;
using System;

internal static class AssistantAvailabilityProbe
{
    internal const string AssistantAddInClientId = "F4BF6CE6-4EEC-4452-B66C-523317869690"; // Add-in CLSID

    // This is the DockableWindow.InternalName Assistant registers
    internal const string AssistantDockableInternalName = "AutodeskAssistantPanel";

    /// <summary>
    /// Checks Inventor.UserInterfaceManager.DockableWindows for the Assistant panel.
    /// </summary>
    internal static bool IsAvailable(Inventor.Application app)
    {
        // A null application, or any exception while enumerating the windows, is treated as not
        // available.
        if (app == null) return false;

        try
        {
            foreach (DockableWindow dw in app.UserInterfaceManager.DockableWindows)
            {
                // The comparison ignores case.
                if (dw.InternalName.Equals(AssistantDockableInternalName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
        }
        catch
        {
        }

        return false;
    }
}

/*
 * Shared helpers for the button managers that push icons onto an Inventor button and read the
 * active edit document.
 */
using Inventor;

namespace iLogic.CustomButtonDefinition
{
    internal static class ButtonManagerUtils
    {
        internal static void UpdateButtonIcons(ButtonDefinition button, SmallAndLargeIcons icons)
        {
            // Each assignment is wrapped separately, so a failure on one size still lets the other
            // size be set.
            try { button.StandardIcon = icons.SmallIcon; } catch { /* ignore */ }
            try { button.LargeIcon = icons.LargeIcon; } catch { /* ignore */ }
        }

        internal static Document GetActiveEditDocument() => StandardAddInServer.Instance.Application.ActiveEditDocument;
    }
}

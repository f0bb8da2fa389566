/*
 * Holds the Inventor theme color shared by the add-in and panel.
 */
using System.Windows;

namespace Autodesk.Inventor.AssistantAddin.UI;

internal static class InvTheme
{
    public static InvThemeColor CurrentThemeColor { get; set; }
}

/*
 * Shows OK-only message boxes through OurMessageBox with information, warning or error icons. The
 * information box and the one-argument warning use the iLogic title resource as their caption.
 */
using Autodesk.iLogic.CommonUI.UI;
using static System.Windows.Forms.MessageBoxButtons;
using static System.Windows.Forms.MessageBoxIcon;

namespace iLogic;

static class MessageUtil
{
    internal static void ShowInfoMessage(string message) =>
        _ = OurMessageBox.Show(message, My.Resources.Titles.iLogic,
                        OK, Information);

    internal static void ShowWarningMessage(string message) =>
        ShowWarningMessage(message, My.Resources.Titles.iLogic);

    internal static void ShowWarningMessage(string message, string caption) =>
        _ = OurMessageBox.Show(message, caption,
            OK, Warning);

    internal static void ShowErrorMessage(string message, string caption) =>
        _ = OurMessageBox.Show(message, caption,
            OK, Error);
}

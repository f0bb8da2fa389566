/*
 * Shows the delete dialog modally and returns its check box state however the dialog was closed.
 */
namespace iLogic
{
    internal class ManagedGroupsRuleDeleteDialogLauncher
    {
        internal static bool ShowDialog()
        {
            using (var dlg = new ManagedGroupsRuleDeleteDialog())
            {
                dlg.ShowDialog();
                return dlg.IsCheckedDeleteItems();
            }
        }
    }
}

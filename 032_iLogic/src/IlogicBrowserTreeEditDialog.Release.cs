namespace iLogic;

internal partial class IlogicBrowserTreeEditDialog
{
    /// <summary>
    /// The add-in is deactivated and its dockable window is gone: the dialog goes with it, so that a later activation
    /// makes its own (registered with that activation's dialog manager).
    /// </summary>
    internal static void ReleaseDialog()
    {
        _browserDialog?.Dispose();
        _browserDialog = null;
        _dialogIsInWindow = false;
    }
}

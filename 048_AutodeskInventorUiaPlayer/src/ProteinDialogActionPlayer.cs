/*
 * Finds a dialog by the action's window-ancestor name, returning a zero handle when that name is
 * null or empty, and pauses half a second after each played action.
 */
namespace Autodesk.Inventor.UiaPlayer
{
    using System;
    using System.Threading;
    using Autodesk.Inventor.UiaModel;


    [UISource(AutomationObjectSource.ProteinDialog)]
    class ProteinDialogActionPlayer : DialogActionPlayer
    {
        protected override IntPtr _FindDialogHandle(UserActionBase action)
        {
            if (String.IsNullOrEmpty(action.WindowAncestorName))
                return IntPtr.Zero;
            return NativeHelper.FindProteinDialog(action.WindowAncestorName);
        }

        protected override void _PostPlay(UserActionBase action)
        {
            Thread.Sleep(500);
        }
    }
}

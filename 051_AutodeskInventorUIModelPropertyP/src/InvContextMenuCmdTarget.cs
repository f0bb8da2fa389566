using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>The host's context menu (ShowContextMenuEx): its clicks, opening and closing go to the host with the anchor window.</summary>
    internal class InvContextMenuCmdTarget : UIMCmdTarget
    {
        private readonly ulong _hwndAnchor;

        public InvContextMenuCmdTarget(ulong hwndAnchor)
        {
            _hwndAnchor = hwndAnchor;
        }

        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            switch (code)
            {
                case EUIMNotifyCode.ContextMenuItemSelected:
                    InvDialogCommTerm.Current.ContextMenuItemClickEx(_hwndAnchor, (cmdItem ?? item)?.Id ?? "");
                    return true;
                case EUIMNotifyCode.ContextMenuOpened:
                case EUIMNotifyCode.ContextMenuClosed:
                    InvDialogCommTerm.Current.ContextMenuOpenCloseEx(_hwndAnchor, code == EUIMNotifyCode.ContextMenuOpened);
                    return true;
            }
            return false;
        }
    }
}

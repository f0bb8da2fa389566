// A tool bar of the dialog: its items' notifications go to the command target that the window sets.
using Autodesk.UIModel;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogToolBar : UIMToolBar
    {
        public UIMCmdTarget CmdTarget { get; set; }

        protected override UIMCmdTarget _GetCmdTargetOverride()
        {
            return CmdTarget ?? base._GetCmdTargetOverride();
        }
    }

    /// <summary>Sends a click on a tool bar's item to the host as a click of the extension control that its id numbers.</summary>
    internal class UIMToolBarHandler : UIMCmdTarget
    {
        private readonly FileDialogUI _Owner;

        public UIMToolBarHandler(FileDialogUI owner)
        {
            _Owner = owner;
        }

        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            int controlId = FileDialogUtil.GetIndexFromIdName(item?.Id);
            if (code != EUIMNotifyCode.ButtonClicked || controlId < 0)
            {
                return false;
            }
            FileDialogTerm.Instance.ClickedButton(_Owner.FileDialogData.FileDialogInterface, (int)FileDialogControlCategory.eExtensionControl, controlId, out System.IO.BinaryReader _);
            return true;
        }
    }
}

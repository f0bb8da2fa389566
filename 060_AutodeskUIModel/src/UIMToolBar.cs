using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public class UIMToolBar : UIMComplexItem,UIMCmdTarget
    {
        public ulong Handle { get; set; }
        /// <summary>
        /// The toolbar acts as its own command target.
        /// </summary>
        protected override UIMCmdTarget _GetCmdTargetOverride()
        {
            return this;
        }
        /// <summary>
        /// Returns false when no Owner is set; otherwise passes the event up unchanged and returns
        /// the owner's result.
        /// </summary>
        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            return Owner != null && Owner.fire_NotifyEvent(code, item, cmdItem, output);
        }
        public UIMCmdPanel Owner { get; set; }        

        public Orientation Orientation{set;get;} = Orientation.Vertical;//朝向，横向或者纵向
    }

}

/*
 * Models a toolbar that acts as its own command target and hands its notifications to an owning
 * UIMCmdPanel.
 */
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public class UIMToolBar : UIMComplexItem,UIMCmdTarget
    {
        public ulong Handle { get; set; }
        protected override UIMCmdTarget _GetCmdTargetOverride()
        {
            return this;
        }
        /// <summary>
        /// Returns false when there is no Owner, otherwise whatever the owner reports.
        /// </summary>
        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            return Owner != null && Owner.fire_NotifyEvent(code, item, cmdItem, output);
        }
        public UIMCmdPanel Owner { get; set; }        

        /// <summary>
        /// The toolbar's notifications go up to its Owner, so its subscribers are the owner's.
        /// </summary>
        public event System.EventHandler<UIMNotifyEventArgs> NotifyEvent
        {
            // Handlers added while Owner is null are dropped, and handlers added earlier stay on
            // the old owner if Owner is changed.
            add { if (Owner != null) Owner.NotifyEvent += value; }
            remove { if (Owner != null) Owner.NotifyEvent -= value; }
        }
        /// <summary>
        /// False when there is no Owner.
        /// </summary>
        public bool EnableRoutingUnhandledKeyboardMessages => Owner != null && Owner.EnableRoutingUnhandledKeyboardMessages;

        public Orientation Orientation{set;get;} = Orientation.Vertical;//朝向，横向或者纵向
    }

}

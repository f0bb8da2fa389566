using System;
using System.Collections.Generic;

namespace Autodesk.UIModel
{
    public class UIMNotifyEventArgs : EventArgs
    {
        private UIMItem Item;

        public UIMNotifyEventArgs(EUIMNotifyCode code, UIMCmdTarget cmdTarget, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            Code = code;
            CommandTarget = cmdTarget;
            Item = item;
            CmdItem = cmdItem;
            Output = output;
        }

        public EUIMNotifyCode Code { get; private set; }

        public UIMCmdTarget CommandTarget { get; private set; }

        public UIMItem TargetItem => CmdItem == null ? Item : CmdItem;
        
        /// <summary>
        /// it could be null
        /// </summary>
        public UIMItem CmdItem { get; private set; }

        public UIMNotifyEventOutputBase Output { private set; get; }

        /// <summary>
        /// if this event is ending here (false by default), the panel would break propagating the event afterwards.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// the item.id for non-global event; empty for global event. UI commandID can be not unique id, this is for Api.
        /// </summary>
        public string ItemId => !_IsCommandTargetEvent() ? Item.Id : "";

        private bool _IsCommandTargetEvent()
        {
            return Item == null || Item == CommandTarget;
        }
    }

    public class UIMADPNotifyEventArgs : UIMNotifyEventArgs
    {
        public UIMADPNotifyEventArgs(UIMItem item, string facetName, IDictionary<string, string> attributes)
            : base(EUIMNotifyCode.NoNotifyCode, CmdPanel.FindByItem(item).CmdPanelData, item)
        {
            FacetName = facetName;
            Attributes = attributes;
            if (Attributes == null || Attributes.Count == 0)
            {
                throw new Exception("Invalid input parameters");
            }
        }

        public string FacetName { get; private set; }

        public IDictionary<string, string> Attributes { get; private set; }
    }

}

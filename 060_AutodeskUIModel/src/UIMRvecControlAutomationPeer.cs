/*
 * Automation peer for UIMRvecControl that exposes the control's parameter list box as an
 * automation child, placed ahead of the children the base peer finds.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;

namespace Autodesk.UIModel
{
    public class UIMRvecControlAutomationPeer : UserControlAutomationPeer
    {
        public UIMRvecControlAutomationPeer(UIMRvecControl rvec)
            : base(rvec)
        {
            
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> peers = base.GetChildrenCore();

            Selector rvecParameterListBox = ((UIMRvecControl)Owner)._ParametersViewBox;

            if (rvecParameterListBox != null)
            {
                AutomationPeer peer = CreatePeerForElement(rvecParameterListBox);
                if (peer != null)
                {
                    // The base may return null when it finds no children, so a new list is made to
                    // keep the list box peer exposed.
                    if (peers == null)
                    {
                        peers = new List<AutomationPeer>();
                    }
                    peers.Insert(0, peer);
                }
            }
            return peers;
        }
    }
}

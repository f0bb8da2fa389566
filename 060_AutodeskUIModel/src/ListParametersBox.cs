/*
 * A ListBox whose only change is to supply ListParametersBoxAutomationPeer as its UI Automation
 * peer.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public class ListParametersBox: ListBox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ListParametersBoxAutomationPeer(this);
        }
    }
}

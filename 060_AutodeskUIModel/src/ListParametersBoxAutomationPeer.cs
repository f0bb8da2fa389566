/*
 * Automation peer for ListParametersBox: it gives every list item a
 * ListParametersBoxItemAutomationPeer with this peer as its parent, and reports
 * "ListParametersBox" as its class name.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public class ListParametersBoxAutomationPeer : ListBoxAutomationPeer
    {
        public ListParametersBoxAutomationPeer(ListParametersBox owner)
            : base(owner)
        {
            // empty
        }

        protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
        {
            return new ListParametersBoxItemAutomationPeer(item, this);
        }

        protected override string GetClassNameCore()
        {
            return "ListParametersBox";
        }
    }
}

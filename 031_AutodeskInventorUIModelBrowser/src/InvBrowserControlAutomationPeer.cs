/*
 * Exposes the browser control to UI Automation as a List and wraps each item in an
 * InvBrowserEntryAutomationPeer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserControlAutomationPeer : ItemsControlAutomationPeer
    {
        public InvBrowserControlAutomationPeer(InvBrowserControl owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.List;
        }

        protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
        {
            return new InvBrowserEntryAutomationPeer(item, this);
        }

        protected override string GetClassNameCore()
        {
            return "InvBrowserControl";
        }

        /// <summary>
        /// Takes the first run of digits in the id. Example: "Entry_42.7" skips "Entry_" and parses
        /// "42". "abc" yields an empty string, so it returns false with index 0. A digit run too
        /// large for an int also returns false.
        /// </summary>
        private static bool TryGetIndexFromAutomationId(string id, out int index)
        {
            if (id == null) {
                index = 0;
                return false;
            }
            else {
                return int.TryParse(new string((id.SkipWhile(x => !char.IsDigit(x)).TakeWhile(char.IsDigit)).ToArray()), out index);
            }
        }
    }
}

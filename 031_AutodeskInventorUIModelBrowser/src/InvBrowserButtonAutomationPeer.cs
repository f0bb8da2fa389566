/*
 * An automation peer for browser buttons that reports a fixed class name. It takes both its name
 * and its automation id from its parent peer, so these do not change with tooltip state.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserButtonAutomationPeer : ButtonAutomationPeer
    {
        public InvBrowserButtonAutomationPeer(Button owner)
            : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "InvBrowserButton";
        }

        protected override string GetNameCore()
        {
            //name should be identical whether tooltip is shown or not,
            //so it's not OK to use tooltip in name resolving

            if (!(Owner is InvBrowserButton))
                return base.GetNameCore();

            // Using the parent's name gives the button the same name as the row it sits in.
            var n1 = GetParent();

            if (n1 == null)
                return base.GetNameCore();

            return n1.GetName();
        }

        protected override string GetAutomationIdCore()
        {
            var choiceButton = Owner as InvBrowserButton;
            if (choiceButton != null)
            {
                var parent = GetParent();
                if (parent != null)
                {
                    // Example: parent id "P" and Name "Expand" give "P.Expand". An empty Name
                    // gives "P.InvBrowserButton".
                    return parent.GetAutomationId() + "." + (choiceButton.Name.Length > 0 ? choiceButton.Name : "InvBrowserButton");
                }
            }
            return base.GetAutomationIdCore();
        }
    }
}

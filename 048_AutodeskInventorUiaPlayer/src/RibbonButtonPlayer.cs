/*
 * Finds a ribbon button for the UIA-based player by walking Inventor's automation tree one child
 * level at a time: the "RibbonBar" child, its "Ribbon" child, the child named after the active
 * ribbon's id, then the child whose automation id matches the action. Any missing step, including
 * no active ribbon, returns null.
 */
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    using UIAutomationClient;


    [UISource(AutomationObjectSource.RibbonButton)]
    class RibbonButtonPlayer : UiaActionPlayer
    {
        public RibbonButtonPlayer()
            : base("RibbonButton")
        {
        }

        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            string tabId = CommonPage.Instance.ActiveRibbon?.Id;
            if (string.IsNullOrEmpty(tabId))
            {
                return null;
            }

            IUIAutomationElement panels = UiaContext.FindInventor()?.FindByName("RibbonBar", TreeScope.TreeScope_Children)?.FindByName("Ribbon", TreeScope.TreeScope_Children);
            if (panels == null)
            {
                return null;
            }

            IUIAutomationElement panel = panels.FindByName(tabId, TreeScope.TreeScope_Children);
            if (panel == null)
            {
                return null;
            }

            return panel.FindByAutomationId(action.AutomationId, TreeScope.TreeScope_Children);
        }
    }
}

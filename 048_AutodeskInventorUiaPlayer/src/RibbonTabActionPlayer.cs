/*
 * Activates a recorded ribbon tab by its automation id. It plays only when that tab is currently
 * available, and an empty id is rejected with a PlayerException.
 */
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.RibbonTab)]
    class RibbonTabActionPlayer : ActionPlayerBase
    {
        public RibbonTabActionPlayer()
            : base("RibbonTab")
        {
        }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            return CommonPage.Instance.IsRibbonTabAvailable(action.AutomationId);
        }

        protected override void _Play(UserActionInvoke action)
        {
            string tabId = action.AutomationId;

            if (string.IsNullOrEmpty(tabId))
                throw new PlayerException("NULL AutomationId");

            _SetActiveRibbonTab(tabId);
        }

        private void _SetActiveRibbonTab(string tabId)
        {
            CommonPage.Instance.SetActiveRibbonTab(tabId);
        }
    }
}

/*
 * Plays recorded actions on tabs in the document tab bar by resolving the action's AutomationId to
 * a WPF automation peer. _CanPlay runs first and skips the action when the tab bar is empty.
 * Otherwise it looks up the peer and stores it in the action player context, where the play step
 * can pick it up.
 */
using System.Windows.Automation.Peers;

using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// This class provides playback actions of document tabs in the Document Tab Bar
    /// </summary>
    [UISource(AutomationObjectSource.DocumentTab)]
    class DocumentTabActionPlayer : AutomationPeerActionPlayer
    {
        public DocumentTabActionPlayer() : base("DocumentTab")
        {
        }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // An empty tab bar sets the status to Skip rather than only returning false.
            if (DocTabBar.IsEmpty())
            {
                ctx.Status = ActionStatus.Skip;
                return false;
            }

            AutomationPeer peer = _FindAutomationPeer(action);
            if (peer == null)
            {
                // Only selection actions are marked as skipped when no peer matches; other actions
                // return false with the status left unchanged.
                if(action is UserActionSelection)
                {
                    ctx.Status = ActionStatus.Skip;
                }
                return false;
            }

            ctx.ActionPlayerContext = new _UserActionPlayerContext()
            {
                Peer = peer,
            };
            return true;
        }

        private AutomationPeer _FindAutomationPeer(UserActionBase action)
        {
            string[] idParts = action.AutomationId.Split('.');
            int idx = 0;
            // Only the first dot-separated part is checked, so an id whose first part does not
            // start with "DocumentTab" returns null before any tab bar is searched.
            if (!idParts[idx].StartsWith("DocumentTab"))
            {
                return null;
            }

            foreach (DocTabBar docTabBar in DocTabBar.GetAll())
            {
                AutomationPeer peer = UIElementAutomationPeer.FromElement(docTabBar);
                if (peer == null)
                {
                    peer = UIElementAutomationPeer.CreatePeerForElement(docTabBar); //force get the peer including all UIA providers
                }

                // Each bar is searched first for the full id under its own peer, then under its
                // child peer "Tabs"; the first match across all bars is returned.
                AutomationPeer peerTarget = _FindAutomationPeer(peer, action.AutomationId);
                if (peerTarget != null)
                {
                    return peerTarget;
                }
                var peerTabs = _FindAutomationPeer(peer, "Tabs");
                if (peerTabs != null)
                {
                    var peerToFind = _FindAutomationPeer(peerTabs, action.AutomationId);
                    if (peerToFind != null)
                    {
                        return peerToFind;
                    }
                }
            }

            return null;
        }

    }
}

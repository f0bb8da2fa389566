/*
 * Captures a synchronization context at construction and posts rule-browser or UI-launcher
 * refreshes to it, so callers queue the refresh instead of running it themselves. The document
 * argument is not used.
 */
using Autodesk.iLogic.Common.Utility;
using Inventor;
using System.Threading;

namespace iLogic
{
    class RulesBrowserUpdateTrigger
    {
        private readonly SynchronizationContext synchronizationContext;

        public RulesBrowserUpdateTrigger()
        {
            synchronizationContext = SynchronizationContextUtil.UsefulSynchronizationContext;
        }

        public void BrowserUpdateByTrigger(Document doc)
        {
            synchronizationContext.Post(o => { iLogicRuleBrowserNotify.Refresh(); }, null);
        }

        public void UiLauncherUpdateByTrigger(Document doc)
        {
            synchronizationContext.Post(o => { iLogicRuleBrowserNotify.RefreshUiLauncher(); }, null);
        }
    }
}

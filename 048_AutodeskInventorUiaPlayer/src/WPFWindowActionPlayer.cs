/*
 * Finds the element an action targets inside the active WPF window. Selection and toggle actions
 * first look for a descendant that has the AutomationId and also supports the selection-item or
 * toggle pattern. Any action then falls back to a match on AutomationId alone. The base lookup is
 * used only when no active WPF window is found.
 */
using System;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;
using System.Windows;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// WPFWindowActionPlayer
    /// </summary>
    [UISource(AutomationObjectSource.WPFWindowAction)]
    internal class WPFWindowActionPlayer : UiaActionPlayer
    {
        /// <summary>
        /// The base receives a display name for this player.
        /// </summary>
        public WPFWindowActionPlayer() : base("WPF Window UI Automation")
        {
        }

        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IUIAutomationElement mainWindowElement = _FindTopLevelWindowUIAutomation();
            if (mainWindowElement != null)
            {
                IUIAutomationElement target = null;
                if (action is UserActionSelection)
                    target = UiaContext.FindByAutomationIdAndPatternId(
                        mainWindowElement, action.AutomationId, UIA_PatternIds.UIA_SelectionItemPatternId, TreeScope.TreeScope_Descendants);
                else if (action is UserActionToggle)
                    target = UiaContext.FindByAutomationIdAndPatternId(
                        mainWindowElement, action.AutomationId, UIA_PatternIds.UIA_TogglePatternId, TreeScope.TreeScope_Descendants);

                // Once a window is found, a failed search returns null instead of falling back to
                // the base lookup.
                if (target == null)
                    target = UiaContext.FindByAutomationId(mainWindowElement, action.AutomationId, TreeScope.TreeScope_Descendants);

                return target;
            }
            return base._FindTarget(action);
        }

        private IUIAutomationElement _FindTopLevelWindowUIAutomation()
        {
            IntPtr mainWindow = NativeHelper.FindActiveWPFWindow();
            if (mainWindow == IntPtr.Zero)
            {
                return null;
            }
            return UiaContext.Automation.ElementFromHandle(mainWindow);
        }
    }
}

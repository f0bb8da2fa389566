/*
 * Plays actions against WinForms controls in client windows and popup menus. An invoke uses the
 * invoke pattern, or the legacy default action when there is none; a value is set through the
 * value pattern; and mouse actions are delegated. Target search goes in this order: popup items by
 * Name, then the active frame window, using either the single WPF id or a dotted id walked level
 * by level. After that it falls back to a WinForm window, or one inside the child dialog, searched
 * by Name or AutomationId. Any route that finds nothing ends in a PlayerException, except the WPF
 * id case.
 */
using Autodesk.Inventor.UiaModel;
using System;
using System.Threading.Tasks;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// WinFormActionPlayer
    /// </summary>
    [UISource(AutomationObjectSource.WinFormClientAction)]
    [UISource(AutomationObjectSource.WinFormPopupAction)]
    internal class WinFormActionPlayer : UiaActionPlayer
    {
        public WinFormActionPlayer()
        {
            RunOnThread = UiaThread.UIA; // WinForm invoke doesn't like UI Tread
        }

        protected override void _Play(UserActionInvoke action)
        {
            IUIAutomationInvokePattern pattern =
                 Target.GetCurrentPattern(
                     UIA_PatternIds.UIA_InvokePatternId
                 ) as IUIAutomationInvokePattern;

            if (pattern != null)
            {
                // Invoke runs on the thread pool and is not awaited, so _Play returns at once and
                // any exception from Invoke stays inside the task.
                Task.Run(() => pattern.Invoke( ));
                return;
            }

            // Both <Name> and <AutomationId> are empty for a lot of WinForm controls,
            // try Legacy Iaccessible pattern
            {
                // Reached when the control has no invoke pattern. The default action is likewise
                // started without waiting for it.
                IUIAutomationLegacyIAccessiblePattern legacyPattern =
                    Target.GetCurrentPattern(
                        UIA_PatternIds.UIA_LegacyIAccessiblePatternId
                    ) as IUIAutomationLegacyIAccessiblePattern;

                Task.Run(() => legacyPattern.DoDefaultAction( ));
            }
        }

        protected override void _Play(UserActionValue action)
        {
            IUIAutomationValuePattern pattern =
                 Target.GetCurrentPattern(
                     UIA_PatternIds.UIA_ValuePatternId
                 ) as IUIAutomationValuePattern;

            // SetValue runs on this thread and finishes before _Play returns.
            pattern.SetValue(action.NewValue);
        }

        protected override void _Play(MouseActionEx action)
        {
            _PlayMouseActionExOnWinFormControl(action);
        }

        /// <summary>
        /// _FindTarget for WinForm
        /// </summary>
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IUIAutomationElement target = null;
            // MenuItem in WinForm PopupMenu
            if (action.UISource == AutomationObjectSource.WinFormPopupAction)
            {
                // Popup menu items are matched by Name among the popup's descendants. If the popup
                // is found but nothing matches, the search continues in the main window; if there
                // is no popup at all, a PlayerException is thrown.
                IUIAutomationElement popupMenuElement = UiaContext.FindWinFormPopupMenu();
                if (popupMenuElement == null)
                    throw new PlayerException("Failed to find PopupMenu!");
                target = UiaContext.FindByName(popupMenuElement, action.Name, TreeScope.TreeScope_Descendants);
            }

            if (target != null)
                return target;

            // Retrive WinForm UiaElement by Hwnd
            IntPtr mainWindow = UiaTerm.Instance.GetActiveFrameHwnd();
            // The active frame window is the root for both the special WPF id and dotted ids.
            IUIAutomationElement mainWindowElement =
                UiaContext.Automation.ElementFromHandle(mainWindow);

            // The exact id checked by _IsFormWPFControl is searched as a whole and returned even
            // when null. This skips the dotted split, the fallback and the final throw below.
            if (_IsFormWPFControl(action.AutomationId))
            {
                return UiaContext.FindByAutomationId(mainWindowElement, action.AutomationId, TreeScope.TreeScope_Descendants);
            }
            else if (!string.IsNullOrEmpty(action.AutomationId) && action.AutomationId.Contains('.'))
            {
                // component element
                // The '.' symbol separates the parent and child AutomationId in FindWinFormUiaElement()
                target = FindWinFormUiaElement(action.AutomationId.Split('.'), mainWindowElement);
            }

            // Reached for ids without a dot and for dotted paths that failed. The search restarts
            // from a WinForm window, or from one inside the child dialog when none is found
            // directly.
            if (target == null)
            {
                //try winform window, then dialog window
                mainWindowElement = UiaContext.FindWinFormWindows();
                if (mainWindowElement == null)
                {
                    mainWindowElement = UiaContext.FindWinFormWindows(UiaContext.FindChildDialog());
                }

                if (mainWindowElement == null)
                    throw new PlayerException("Failed to find WinForm!");

                // An empty AutomationId switches the search to Name. Either way, the
                // WinForm-specific finder is tried before the generic one.
                if (string.IsNullOrEmpty(action.AutomationId))
                {
                    target = UiaContext.FindWinFormElementByName(mainWindowElement, action.Name, TreeScope.TreeScope_Descendants);
                    if (target == null)
                    {
                        target = UiaContext.FindByName(mainWindowElement, action.Name, TreeScope.TreeScope_Descendants);
                    }
                }
                else
                {
                    target = UiaContext.FindWinFormElementByAutomationId(mainWindowElement, action.AutomationId, TreeScope.TreeScope_Descendants);
                    if (target == null)
                    {
                        target = UiaContext.FindByAutomationId(mainWindowElement, action.AutomationId, TreeScope.TreeScope_Descendants);
                    }
                }

            }


            // If no route produced a target, a PlayerException is thrown.
            if (target == null)
                throw new PlayerException("Failed to find WinForm!");

            return target;
        }

        /// <summary>
        /// Walks a dotted id one level at a time, looking up each later level by the accumulated id
        /// rather than by its own segment. Example: {"P","Q","R"} finds "P" under subRoot (among
        /// descendants when isDockPanelAct is set, otherwise among children), then "P.Q" under it,
        /// then "P.Q.R". A blank first segment skips the first lookup and starts from subRoot.
        /// </summary>
        public static IUIAutomationElement FindWinFormUiaElement(
              string[] splitedId, IUIAutomationElement subRoot, bool isDockPanelAct = false)
        {
            if (splitedId == null || splitedId.Length < 1)
                return null;

            string descendantPath = splitedId[0];
            IUIAutomationElement subRootElement = subRoot;
            if (!string.IsNullOrWhiteSpace(descendantPath))
            {
                TreeScope treeScope = isDockPanelAct ?
                   TreeScope.TreeScope_Descendants : TreeScope.TreeScope_Children;
                subRootElement =
                   UiaContext.FindByAutomationId(subRootElement, descendantPath, treeScope);
            }             
            // A missing level at any point ends the walk with null.
            if (subRootElement == null)
                return null;

            for (int i = 1; i < splitedId.Length; ++i)
            {
                descendantPath += "." + splitedId[i];
                if (!_TryFindUiaElement(descendantPath, ref subRootElement))
                    return null;
            }

            return subRootElement;
        }

        /// <summary>
        /// Looks for the id through the item-container pattern first, which can find items that the
        /// children view does not list, then among direct children. The ref argument is overwritten
        /// with the result, which is null on failure, and the return value reports which case
        /// occurred.
        /// </summary>
        private static bool _TryFindUiaElement(string automationId, ref IUIAutomationElement subRoot)
        {
            IUIAutomationElement uiaElement = null;
            IUIAutomationItemContainerPattern pattern =
                 subRoot.GetCurrentPattern(UIA_PatternIds.UIA_ItemContainerPatternId)
                 as IUIAutomationItemContainerPattern;
            if (pattern != null)
            {
                // A null start element makes the search begin at the first item.
                uiaElement =
                  pattern.FindItemByProperty(null, UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId);
            }

            if (uiaElement == null)
            {
                uiaElement =
                   UiaContext.FindByAutomationId(subRoot, automationId, TreeScope.TreeScope_Children);
            }

            subRoot = uiaElement;
            return subRoot != null;
        }

        /// <summary>
        /// _IsWPFAutomationId is to distinguish original WinForm command with custom WPF control
        /// "iLogic.CodeEditor" is a custom WPF control in iLogic solution configuration
        /// </summary>
        private bool _IsFormWPFControl(string automationId)
        {
            // string.Equals compares ordinally, so only this exact, case-sensitive id counts.
            return string.Equals(automationId, "iLogic.CodeEditor");
        }
    }
}

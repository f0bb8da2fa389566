/*
 * Finds and plays recorded actions in the AppHome page through UI Automation. _CanPlay first waits
 * for the home element and its web root, then chooses a search by action type and by the action's
 * AutomationId and Name, and stores what it finds with SetTarget; the _Play overrides then act on
 * Target. Most searches walk the raw view. FindRecentItem rewrites the action's AutomationId to
 * "AppHomeItemGrid" or "AppHomeItemList", and the toggle override reads that value later to decide
 * where to click. When a pattern is missing, or for selectable items, playback falls back to a
 * simulated click at the middle of the element's bounding rectangle.
 */
using System.Threading;
using System.Windows.Input;

using Autodesk.Inventor.UiaModel;
using Autodesk.UiaSupport;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// This player handles AppHome actions. 
    /// 
    /// Main Features:
    /// 1. Used UI automation. The UI automation tree is complicated, use only raw view to reduce number of nodes.
    /// 2. All AppHome items have no names but app-specific resource ids, so use automation to find target.
    /// </summary>
    [UISource(AutomationObjectSource.AppHome)]
    class AppHomeActionPlayer : UiaActionPlayer
    {
        /// <summary>
        /// An invoke id ending in this suffix is looked up, and the element's parent is returned as
        /// the target.
        /// </summary>
        private const string sDropdownBtnPostfix = "-btn";
        /// <summary>
        /// Value actions are searched for only under the element with this id.
        /// </summary>
        private const string sTopContainer = "top-container";
        /// <summary>
        /// Invoke actions with this id are found by name inside the first list control under the
        /// home element.
        /// </summary>
        private const string sActionMenu = "ActionMenu";

        /// <summary>
        /// Four attempts with a 3000 ms sleep after each failure, including the last one, can block
        /// the calling thread for about 12 seconds before the search gives up.
        /// </summary>
        private const int APPHOME_LOAD_SEARCH_ATTEMPTS = 4;
        private const int APPHOME_LOAD_TIMEOUT = 3000;

        /// <summary>
        /// Both fields are overwritten on every _FindTarget call, and FindRecentItem reads
        /// currentWebRootElement, so they are only meaningful after TryFindWebRoot succeeds.
        /// </summary>
        private UIAutomationClient.IUIAutomationElement currentWebRootElement;
        private UIAutomationClient.IUIAutomationElement currentInvHomeElement;

        #region ActionPlayerBase overrides

        /// <summary>
        /// Returns false when no target is found, including the case where the action was marked
        /// Skip.
        /// </summary>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            var target = _FindTarget(action, ctx);
            if (target != null)
            {
                SetTarget(target, ctx);
                return true;
            }
            return false;
        }
        #endregion ActionPlayerBase override

        private UIAutomationClient.IUIAutomationElement _FindTarget(UserActionBase action, UserActionContext ctx)
        {
            if (!TryFindWebRoot(out currentInvHomeElement, out currentWebRootElement))
                return null;

            var invokeAction = action as UserActionInvoke;
            if (invokeAction != null)
            {
                // An invoke action with neither an id nor a name cannot be located, so it is
                // marked Skip instead of searched for.
                if (string.IsNullOrEmpty(invokeAction.AutomationId) && string.IsNullOrEmpty(invokeAction.Name))
                {
                    ctx.Status = ActionStatus.Skip;
                    return null;
                }
                else if (invokeAction.AutomationId != null && invokeAction.AutomationId.EndsWith(sDropdownBtnPostfix))
                {
                    var dropDownTarget = UiaContext.FindRawElementByAutomationId(
                        currentWebRootElement, invokeAction.AutomationId, UIAutomationClient.TreeScope.TreeScope_Descendants);
                    return dropDownTarget == null ? null : UiaContext.GetParent(dropDownTarget);
                }
                else if (invokeAction.AutomationId != null && invokeAction.AutomationId == sActionMenu)
                {
                    // If no list or no named item is found here, the search falls through to the
                    // name and id searches below.
                    var pageRoot = UiaContext.FindByControlType(currentInvHomeElement, UIAutomationClient.UIA_ControlTypeIds.UIA_ListControlTypeId, UIAutomationClient.TreeScope.TreeScope_Descendants);
                    if (pageRoot != null)
                    {
                        return UiaContext.FindByName(pageRoot, action.Name, UIAutomationClient.TreeScope.TreeScope_Descendants);
                    }
                }

                // A named invoke matches a button by name; if none matches, the id search below is
                // tried next.
                if (invokeAction.Name != null)
                {
                    UIAutomationClient.IUIAutomationElement target = UiaContext.FindButtonByName(
                        currentWebRootElement, invokeAction.Name, UIAutomationClient.TreeScope.TreeScope_Descendants);
                    if (target != null)
                    {
                        return target;
                    }
                }
                else
                {
                    // finding a button by control type works because AppHome pages have only one button.
                    var appRoot = UiaContext.FindRawElementByAutomationId(currentWebRootElement, invokeAction.AutomationId, UIAutomationClient.TreeScope.TreeScope_Descendants);
                    // The first choice is a button with an empty Name inside the element carrying
                    // the action's id; failing that, any button in that element's subtree.
                    var target = FindRawEmptyButton(appRoot);
                    target = target != null ? target : UiaContext.FindByControlType(appRoot, UIAutomationClient.UIA_ControlTypeIds.UIA_ButtonControlTypeId, UIAutomationClient.TreeScope.TreeScope_Subtree);
                    if (target != null)
                    {
                        return target;
                    }
                }

                // Last resort for invoke actions: the element carrying the id itself, whatever its
                // control type.
                if (invokeAction.AutomationId != null)
                {
                    var target = UiaContext.FindRawElementByAutomationId(currentWebRootElement, invokeAction.AutomationId,
                        UIAutomationClient.TreeScope.TreeScope_Descendants);
                    if (target != null)
                    {
                        return target;
                    }
                }

                return null;
            }

            if (action is UserActionValue)
            {
                // The top container must exist; without it a value action gets no target.
                var parent = UiaContext.FindRawElementByAutomationId(currentWebRootElement, sTopContainer, UIAutomationClient.TreeScope.TreeScope_Descendants);
                if (parent == null)
                {
                    return null;
                }

                return UiaContext.FindRawElementByAutomationId(parent, action.AutomationId, UIAutomationClient.TreeScope.TreeScope_Descendants);
            }

            // Every mouse action is resolved as an item in the recent list.
            if (action is MouseActionEx)
            {
                return FindRecentItem(action);
            }

            // A toggle with any other id falls through to the generic id and name searches.
            if (action is UserActionToggle)
            {
                // Create Project pane, projects list.
                if (action.AutomationId == "AppHomeItem")
                {
                    return FindRecentItem(action);
                }
            }

           
            // Generic fallback for the remaining actions: id first, then name. It uses
            // FindByAutomationId and FindByName rather than the Raw helpers used above.
            if (action.AutomationId != null)
            {
                var target = UiaContext.FindByAutomationId(currentWebRootElement, action.AutomationId,
                UIAutomationClient.TreeScope.TreeScope_Descendants);

                if (target != null)
                {
                    return target;
                }
            }

            // search by name
            if (action.Name != null)
            {
                var target = UiaContext.FindByName(currentWebRootElement, action.Name, 
                    UIAutomationClient.TreeScope.TreeScope_Descendants);
                if (target != null)
                {
                    return target;
                }

            }

            return null;
        }

        private bool TryFindWebRoot(out UIAutomationClient.IUIAutomationElement invHomeElement, out UIAutomationClient.IUIAutomationElement webRootElement)
        {
            // The page may still be loading, so the lookup is retried APPHOME_LOAD_SEARCH_ATTEMPTS
            // times.
            for (int i = 0; i < APPHOME_LOAD_SEARCH_ATTEMPTS; i++)
            {
                if(UiaContext.FindWebRoot(out invHomeElement, out webRootElement))
                    return true;

                Thread.Sleep(APPHOME_LOAD_TIMEOUT);
            }

            invHomeElement = null;
            webRootElement = null;
            return false;
        }

        /// <summary>
        /// Recent items appear either in a table view or in a grid. In the grid, the whole Name is
        /// used as an AutomationId. In the table, Name is split at its last backslash: the tail is
        /// matched against record names, and the head picks between duplicates through the Location
        /// column.
        /// </summary>
        private UIAutomationClient.IUIAutomationElement FindRecentItem(UserActionBase action)
        {
            // NOTE: finding item in the grid 
            // 1. table-view does not exist if the item dragged far left off screen
            // 2. so no microsoft.accessibility.row-header found 
            var foundInTableView = UiaContext.FindRawElementByAutomationId(currentWebRootElement, "recent-table-view", UIAutomationClient.TreeScope.TreeScope_Children);
            if(foundInTableView == null)
            {
                // This changes the action itself; _Play(UserActionToggle) sees "AppHomeItemGrid"
                // and clicks near the target's top-left corner, while "AppHomeItemList" makes it
                // click the first child.
                action.AutomationId = "AppHomeItemGrid";
                return UiaContext.FindRawElementByAutomationId(currentWebRootElement, action.Name, UIAutomationClient.TreeScope.TreeScope_Descendants);
            }

            action.AutomationId = "AppHomeItemList";
            // find the records whose name matches the part part
            var nameStartInd = action.Name.LastIndexOf('\\');
            var nameEnd = action.Name.Substring(nameStartInd + 1);
            var records = foundInTableView != null ? UiaContext.FindAllRawItemsByName(foundInTableView, nameEnd, UIAutomationClient.TreeScope.TreeScope_Descendants) : null;
            if (records == null || records.Length == 0)
            {
                return null;
            }

            if(nameStartInd == -1 || records.Length == 1)
            {
                return UiaContext.GetParent(records.GetElement(0));
            }

            // if there are records that have the exact name, find the right one by checking the location
            var projecPath = action.Name.Substring(0, nameStartInd);
            var firstRecord = UiaContext.GetParent(records.GetElement(0));
            // Climbs from the first record to its enclosing table. The raw sibling just before
            // that table must expose GridPattern and contain a DataGrid header with a "Location"
            // cell.
            while(firstRecord != null && firstRecord.CurrentControlType != UIAutomationClient.UIA_ControlTypeIds.UIA_TableControlTypeId)
            {
                firstRecord = UiaContext.GetParent(firstRecord);
            }
            var foundedTable = firstRecord != null ? UiaContext.GetPreviousRawSibling(firstRecord) : null;
            var foundedTablePat = foundedTable?.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_GridPatternId) as UIAutomationClient.IUIAutomationGridPattern;
            var header = foundedTable?.FindFirst(UIAutomationClient.TreeScope.TreeScope_Children, 
                UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_DataGridControlTypeId));
            var target = header != null ? UiaContext.FindByName(header, "Location", UIAutomationClient.TreeScope.TreeScope_Descendants) : null;
            var targetPat = target?.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_GridItemPatternId) as UIAutomationClient.IUIAutomationGridItemPattern;
            // Without the grid pattern or the column's grid-item pattern the location cannot be
            // read, so the first match is used.
            if(foundedTablePat == null || targetPat == null)
            {
                return UiaContext.GetParent(records.GetElement(0));   // default to the first matched record
            }

            // similar to find in data table.
            for (int i = 0; i < records.Length; i++)
            {
                var obj = records.GetElement(i);
                if (obj?.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_GridItemPatternId) is 
                    UIAutomationClient.IUIAutomationGridItemPattern instPattern)
                {
                    int row = instPattern.CurrentRow;
                    var item = foundedTablePat.GetItem(row, targetPat.CurrentColumn);
                    if (item?.CurrentName == projecPath)
                    {
                        return UiaContext.GetParent(obj);
                    }
                }
            }

            // No location matched, so the first record is used.
            return UiaContext.GetParent(records.GetElement(0));
        }
        protected override void _Play(MouseActionEx action)
        {
            // A right click opens the context menu of Target's first raw child through
            // IUIAutomationElement3 instead of simulating the mouse; other buttons use the base
            // playback.
            if (action.Button == MouseButton.Right)
            {
                var show = (UIAutomationClient.IUIAutomationElement3)UiaContext.Automation.RawViewWalker.GetFirstChildElement(Target);
                if (show == null)
                    return;

                show.ShowContextMenu();
                return;
            }
            base._Play(action);
        }

        protected override void _Play(UserActionInvoke action)
        {
            // The Invoke pattern is used only when the target has no SelectionItem pattern.
            // Selectable items, and targets with neither pattern, are clicked at their centre
            // instead.
            var selectItem = Target.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_SelectionItemPatternId) as UIAutomationClient.IUIAutomationSelectionItemPattern;

            if (selectItem is null)
            {
                var invoke = Target.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_InvokePatternId) as UIAutomationClient.IUIAutomationInvokePattern;
                if (invoke != null)
                {
                    invoke.Invoke();
                    return;
                }
            }

            // invoke might not work
            var rect = Target.CurrentBoundingRectangle;
            // Each side is halved before adding; with integer division, left 100 and right 301
            // give 50 + 150 = 200.
            var x = rect.left / 2 + rect.right / 2;
            var y = rect.top / 2 + rect.bottom / 2;
            InputHelper.SimulateMouseClick(x, y);
        }

        protected override void _Play(UserActionToggle action)
        {
            // Ids starting with "AppHomeItem" include both values FindRecentItem writes and the
            // recorded "AppHomeItem".
            if (action.AutomationId != null && action.AutomationId.StartsWith("AppHomeItem"))
            {
                var target = UiaContext.FindRawElementBySingleProperty(Target,
                    UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId,
                    UIAutomationClient.UIA_ControlTypeIds.UIA_CheckBoxControlTypeId,
                    UIAutomationClient.TreeScope.TreeScope_Descendants);
                var toggle = target?.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_TogglePatternId) as UIAutomationClient.IUIAutomationTogglePattern;
                // With no checkbox under the target, only a toggle to On does anything; a toggle
                // to Off returns without acting.
                if (target == null)       // app home recent list
                {
                    if (action.NewValue != (int)UIAutomationClient.ToggleState.ToggleState_On)
                        return;

                    if (action.AutomationId == "AppHomeItemList")
                    {
                        var recent = UiaContext.FindFirstRawElement(Target, UIAutomationClient.TreeScope.TreeScope_Children);
                        if (recent == null)
                        {
                            return;
                        }

                        var rect = recent.CurrentBoundingRectangle;
                        var x = rect.left / 2 + rect.right / 2;
                        var y = rect.top / 2 + rect.bottom / 2;
                        InputHelper.SimulateMouseClick(x, y);
                    }
                    else
                    {
                        // so we just click within titlebar
                        // titlebar length at least 15
                        var rect = Target.CurrentBoundingRectangle;
                        // Clicks 15 pixels right of and below the target's top-left corner.
                        int x = rect.left + 15, y = rect.top + 15;
                        InputHelper.SimulateMouseClick(x, y);
                    }
                    
                }
                else
                {
                    // NewValue is cast to ToggleState (0 Off, 1 On, 2 Indeterminate), and Toggle
                    // is called only when the current state differs.
                    if (toggle.CurrentToggleState != (UIAutomationClient.ToggleState)action.NewValue)
                    {
                        toggle.Toggle();
                    }
                }
            }
            else
            {
                base._Play(action);
            }
        }

        // notice this is in raw view, so IUIAutomationElement. target could be button or not.
        private static UIAutomationClient.IUIAutomationElement FindRawEmptyButton(UIAutomationClient.IUIAutomationElement parent)
        {
            int[] props = { UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId };
            UIAutomationClient.IUIAutomationCondition cond1 = 
                UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_ButtonControlTypeId);
            UIAutomationClient.IUIAutomationCondition cond2 =
                UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, string.Empty);
            // find button's labels
            if (parent == null)
                return null;
            return UiaContext.FindRawElementByProperties(parent, props, UiaContext.Automation.CreateAndCondition(cond1, cond2), UIAutomationClient.TreeScope.TreeScope_Subtree);
        }
    }
}

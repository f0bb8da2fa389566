/*
 * Replays recorded property-panel actions by one of two routes. Actions with a plain top-level id,
 * and selector items, are applied straight to the command panel's data model. Other actions, such
 * as dotted ids, breadcrumbs, expand/collapse toggles, activators and table-row toggles, are
 * played through WPF automation peers by the base player. _CanPlay picks the route through
 * _GoWithDataModelPlayer. On the peer route it looks the peer up and stores it in
 * ctx.ActionPlayerContext. When a peer is missing but sits under a collapsed expander, the
 * expander is opened and a follow-up step is queued in _NextOperationQueue, so that action needs
 * further _CanPlay calls before it plays.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Input;
    using Autodesk.UIModel;

    [UISource(AutomationObjectSource.PropertyPanel)]
    class PropertyPanelActionReplayer : AutomationPeerActionPlayer
    {
        /// <summary>
        /// Pending follow-up steps, keyed by action. An entry is added only when a peer was not
        /// found and its collapsed parent expander was just opened. The next _CanPlay call for that
        /// action runs the step, removes the entry and reports false. Only the call after that
        /// searches for the peer again.
        /// </summary>
        private Dictionary<UserActionBase, NEXT_OPERATION_REQ> _NextOperationQueue = new Dictionary<UserActionBase, NEXT_OPERATION_REQ>();

        public PropertyPanelActionReplayer()
            : base("PropertyPanel")
        {
        }

        /// <summary>
        /// Both expand and collapse requests act on the nearest expander above the action's
        /// top-level data-model id: ExpandParent opens it and CollapseParent closes it. None does
        /// nothing.
        /// </summary>
        private void _ExecuteNextOperation(UserActionBase act, NEXT_OPERATION_REQ req)
        {
            switch (req)
            {
                case NEXT_OPERATION_REQ.ExpandParent:
                case NEXT_OPERATION_REQ.CollapseParent:
                    string id = _GetDataModelId(act);
                    _ExpandParentExpander(id, req == NEXT_OPERATION_REQ.ExpandParent);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: default selections (null id) and validations are decided
        /// first, then data-model actions, then any queued follow-up, then the peer search. On the
        /// data-model route, selections are always accepted, and other actions need their id to
        /// exist in the target panel.
        /// </summary>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            if (action is UserActionSelection && action.AutomationId == null) // Selection to default - better pay attention to this one
                return true;

            if (action is ActionValidation)
            {
                return ValidationActionPlayer.CanPlay(action, ctx);
            }

            if (_GoWithDataModelPlayer(action))
            {
                //Some actions fail if we wait for an item that isn't there is the current datamodel (for example selection triggers tab activation
                //The old player worked this way, so I'll do the same.
                if (action is UserActionSelection)
                {
                    return true;
                }
                return _TargetPanel.Find(action.AutomationId, true) != null;
            }

            // The dictionary indexer throws when the action has no queued step, and the empty
            // catch turns that into a fall-through to the peer search. When a step exists, it is
            // run and removed, and the action is not played on this call.
            try
            {
                NEXT_OPERATION_REQ op = _NextOperationQueue[action];
                _ExecuteNextOperation(action, op);
                _NextOperationQueue.Remove(action);
                return false;
            }
            catch { }

            //Better pay attention
            // If it was found, then you have what to play next time. If not, don't remove it from queue since it will be executed as "next" operation next iteration
            AutomationPeer peer;
            if (_IsHUDId(action.AutomationId))
            {
                peer = _FindHUDAutomationPeer(action);
            }
            else if (_IsBreadCrumbId(action.AutomationId))
            {
                peer = _FindBreadCrumbAutomationPeer(action);
            }
            else
            {
                peer = _FindAutomationPeer(action);
            }
            if (peer != null)
            {
                ctx.ActionPlayerContext = new _UserActionPlayerContext { Peer = peer };
                return true;
            }

            // Only the top-level id before the first dot is used to find the expander, so for
            // "Extents.Distance" the expander above "Extents" is opened. If that expander is
            // already open, nothing is queued and the action simply reports false.
            UIMExpander expander = _GetParentExpander(_GetDataModelId(action));

            if (expander != null && !expander.IsExpanded)
            {
                expander.IsExpanded = true;
                // Queues a follow-up expand so the expander stays open while the peer is
                // searched for again.
                _NextOperationQueue[action] = NEXT_OPERATION_REQ.ExpandParent;
            }

            return false;
        }


        /// <summary>
        /// The data-model invoke uses the same automation id three times: it focuses the item in
        /// the peeked command panel, invokes it as a button, then selects it in its parent
        /// selector.
        /// </summary>
        protected override void _Play(UserActionInvoke action)
        {
            if (_GoWithDataModelPlayer(action))
            {
                _CmdPanel.FocusItemById(action.AutomationId);
                _TargetPanel.InvokeButton(action.AutomationId);
                _TargetPanel.SelectorSelectItem(action.AutomationId, action.ParentAutomationId);


            }
            else
                base._Play(action);
        }
        /// <summary>
        /// Only click selections are replayed. Other selection types and default selections (null
        /// id) return without doing anything, and the base player is used only for ids that fail
        /// the data-model route.
        /// </summary>
        protected override void _Play(UserActionSelection action)
        {
            if (action.SelectionType == SelectionType.Click)
            {
                if (action.AutomationId == null) // Selection to default
                    return;
                if (_GoWithDataModelPlayer(action))
                {
                    _TargetPanel.SelectorSelectItem(action.AutomationId, action.ParentAutomationId);
                }
                else
                    base._Play(action);
            }

        }

        /// <summary>
        /// Any non-zero recorded value counts as on. For a no-label switch, NewValue 1 becomes
        /// false and returns 0u; for every other item, NewValue 1 returns 1u.
        /// </summary>
        private uint GetCheckValueForDataModel(UserActionToggle action)
        {
            UIMItem item = _TargetPanel.Find(action.AutomationId, true);
            bool newValue = action.NewValue != 0;
            // Label-less switches are recorded with the opposite sense to their data-model value,
            // so the state is flipped for them only.
            // The label-less switch's template is of a newer UI model: this build's UITemplate has none.
            if (item is ICheckableItem && item.Template.ToString() == "SWITCH_NOLABEL_TEMPLATE")
            {
                // In data model, UIMNoLabelSwitchButton is NOT inverted (On = value is True)
                newValue = !newValue;
            }
            return newValue ? 1u : 0u;
        }

        /// <summary>
        /// Finds the WPF control with this id under the panel UI, makes it the focused element of
        /// its focus scope, then gives it keyboard focus. If the control or its scope is not found,
        /// focus is left unchanged.
        /// </summary>
        private void _SetFocusToControl(string id)
        {
            System.Windows.FrameworkElement control = Helpers.FindChildControl(_TargetPanel.UI, id);
            if (control != null)
            {
                DependencyObject containingScope = FocusManager.GetFocusScope(control);
                if (containingScope != null)
                {
                    // Set logical focus
                    FocusManager.SetFocusedElement(containingScope, control);
                    Keyboard.Focus(control);
                }
            }
        }

        /// <summary>
        /// The data-model toggle focuses the control, sets the check value (inverted for no-label
        /// switches) and invokes the item. It then sets the expander state from the raw recorded
        /// value, which is not inverted.
        /// </summary>
        protected override void _Play(UserActionToggle action)
        {
            if (_GoWithDataModelPlayer(action))
            {
                _SetFocusToControl(action.AutomationId);
                _TargetPanel.CheckButton(action.AutomationId, GetCheckValueForDataModel(action));
                _TargetPanel.InvokeButton(action.AutomationId);
                _TargetPanel.OpenExpander(action.AutomationId, action.NewValue != 0);
            }
            else
                base._Play(action);
        }

        protected override void _Play(UserActionValue action)
        {
            if (_GoWithDataModelPlayer(action))
            {
                _TargetPanel.SetItemText(action.AutomationId, action.NewValue);
            }
            else
                base._Play(action);
        }

        protected override void _Play(ActionValidation action)
        {
            ValidationActionPlayer.Play(action);
        }

        /// <summary>
        /// Decides the replay route, and the order of the checks matters. Breadcrumb ids,
        /// expand/collapse toggles and activator ids go to the peer route. Selector items go to the
        /// data model even when their id contains dots or is a file path. Table-row toggles go to
        /// the peer route. Anything else uses the data model only when its id has no dot, so
        /// "Extents" takes the data-model route and "Extents.Distance" does not.
        /// </summary>
        private bool _GoWithDataModelPlayer(UserActionBase action)
        {
            if (_IsBreadCrumbId(action.AutomationId))
                return false;

            if (_IsExpandCollapse(action))
                return false;

            if (_IsSketchOrFeatureActivatorId(action.AutomationId))
                return false;

            if (_IsSelectorComboBoxItem(action))
                return true;

            if (_IsTableListViewItemToggle(action))
                return false;

            return !action.AutomationId.Contains('.'); //Should only check at top level. the rest are handled by data model action player.
        }

        /// <summary>
        /// Returns the part before the first dot, so "Extents.Distance" gives "Extents"; an id
        /// without a dot is returned whole.
        /// </summary>
        private string _GetDataModelId(UserActionBase action)
        {
            int indexOfDot = action.AutomationId.IndexOf('.');
            if (indexOfDot >= 0)
            {
                return action.AutomationId.Substring(0, indexOfDot);
            }
            return action.AutomationId;
        }

        private enum NEXT_OPERATION_REQ
        {
            None = 0,
            ExpandParent = 1,
            CollapseParent = 2
        }

        /// <summary>
        /// Starts from the item found by id and walks up the Parent chain, returning the nearest
        /// ancestor that is an expander; the item itself is not tested. Returns null when the id is
        /// not found or no ancestor is an expander.
        /// </summary>
        private UIMExpander _GetParentExpander(string itemId)
        {
            UIMItem item = _TargetPanel.Find(itemId, true);
            while (item != null)
            {
                if (item.Parent is UIMExpander parent)
                    return parent;

                item = item.Parent;
            }
            return null;
        }

        private void _ExpandParentExpander(string itemId, bool bExpand)
        {
            var expander = _GetParentExpander(itemId);
            if (expander != null)
                expander.IsExpanded = bExpand;
        }

        private CmdPanel _CmdPanel
        {
            get { return CmdPanel.PeekCmdPanel(); }
        }

        /// <summary>
        /// Prefers the data of the command panel returned by PeekCmdPanel, and falls back to
        /// CmdPanel.FindByItem(null) when that panel or its data is null.
        /// </summary>
        private UIMCmdPanel _TargetPanel
        {
            get
            {
                CmdPanel cmdPanel = CmdPanel.PeekCmdPanel();
                return (cmdPanel != null && cmdPanel.CmdPanelData != null) ? cmdPanel.CmdPanelData : CmdPanel.FindByItem(null).CmdPanelData;
            }
        }

        private static bool _IsBreadCrumbId(string automationId)
        {
            return automationId.StartsWith("BreadCrumb_");
        }
        private static bool _IsSketchOrFeatureActivatorId(string automationId)
        {
            return automationId.Equals("SketchActivatorId") || automationId.Equals("FeatureActivatorId");
        }
        private static bool _IsExpandCollapse(UserActionBase action)
        {
            UserActionToggle toggle = action as UserActionToggle;
            return toggle != null && toggle.IsExpandCollapse == true;
        }
        private static bool _IsHUDId(string automationId)
        {
            return automationId.Contains("_HUD");
        }
        /// <summary>
        /// A selection counts as a selector item when its id equals its name, or when its id is a
        /// rooted path whose file name equals the name. For example, id "C:\parts\a.ipt" with name
        /// "a.ipt" matches.
        /// </summary>
        private static bool _IsSelectorComboBoxItem(UserActionBase action)
        {
            UserActionSelection uas = action as UserActionSelection;
            if (uas != null)
            {
                if (uas.AutomationId == uas.Name)
                    return true;
                else if (System.IO.Path.IsPathRooted(uas.AutomationId) && System.IO.Path.GetFileName(uas.AutomationId) == uas.Name) //Hull tab drop down selection uses the full path. don't ask...
                    return true;
            }
            return false;
        }
        private static bool _IsTableListViewItemToggle(UserActionBase action)
        {
            return action is UserActionToggle && action.AutomationId.Contains("_row_");
        }

        /// <summary>
        /// Resolves dotted ids one segment at a time. For id "A.B" it first finds "PropertyPanel_A"
        /// under the panel's root peer, then "PropertyPanel_A.B" under that peer. Only the first
        /// segment carries the prefix, and the search stops with null as soon as any step finds
        /// nothing.
        /// </summary>
        private AutomationPeer _FindAutomationPeer(UserActionBase action)
        {
            string id = "PropertyPanel_" + action.AutomationId;
            string[] ids = id.Split('.');


            var elem = _TargetPanel.UI;

            string partialId = ids[0];
            var peer = _FindAutomationPeer(_GetAutomationPeerFromUiElement(elem), partialId);
            for (int i = 1; peer != null && i < ids.Length; i++)
            {
                partialId = partialId + "." + ids[i];
                peer = AutomationPeerActionPlayer._FindAutomationPeer(peer, partialId);
            }
            return peer;
        }

        /// <summary>
        /// HUD ids are searched in one step, with the prefix but without splitting on dots, under
        /// the HUD controller's UI rather than the panel UI.
        /// </summary>
        private AutomationPeer _FindHUDAutomationPeer(UserActionBase action)
        {
            string id = "PropertyPanel_" + action.AutomationId;
            var elem = Autodesk.UIModel.HUD.HUDController.Instance.HUDUI;

            var peer = _FindAutomationPeer(_GetAutomationPeerFromUiElement(elem), id);

            return peer;
        }

        /// <summary>
        /// Breadcrumb ids are searched in one step under the panel UI, without the "PropertyPanel_"
        /// prefix.
        /// </summary>
        private AutomationPeer _FindBreadCrumbAutomationPeer(UserActionBase action)
        {
            string id = action.AutomationId;
            var elem = _TargetPanel.UI;

            var peer = _FindAutomationPeer(_GetAutomationPeerFromUiElement(elem), id);

            return peer;
        }

        /// <summary>
        /// Reuses the peer WPF already holds for the element, and creates one only when FromElement
        /// returns null.
        /// </summary>
        private AutomationPeer _GetAutomationPeerFromUiElement(UIElement elem)
        {
            AutomationPeer peer = UIElementAutomationPeer.FromElement(elem);
            return peer ?? UIElementAutomationPeer.CreatePeerForElement(elem);
        }
    }
}

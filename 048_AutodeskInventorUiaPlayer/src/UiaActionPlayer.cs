/*
 * Replays recorded user actions against a desktop application through Windows UI Automation. For
 * each action, _CanPlay asks _FindTarget to walk the action's element path from the element
 * returned by UiaContext.FindInventor, then stores the found element in the action context through
 * SetTarget. The _Play overloads read that element back through Target, so _CanPlay must succeed
 * for the same context before any _Play runs. Each overload drives one UI Automation pattern,
 * records element properties for validation, or turns a mouse action into simulated input at a
 * point taken from the element's bounds or, for some Windows Forms controls, from the control's
 * own geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using UIAutomationClient;

using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UiaModel.Custom;
using Autodesk.UiaSupport;
using Autodesk.DevExpressUiaSupport;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// Specialized action player based on MS UI Automation
    /// http://msdn.microsoft.com/en-us/library/ms747327(v=vs.110).aspx
    /// </summary>
    [UISource(AutomationObjectSource.MSUIAutomation)]
    class UiaActionPlayer : ActionPlayerBase
    {
        /// <summary>
        /// Per-action holder for the element found by _CanPlay; an instance is created by SetTarget
        /// and assigned to the action context, and it is read back through the Target property.
        /// </summary>
        class _UserActionPlayerContext : UserActionPlayerContextBase
        {
            public IUIAutomationElement Target { get; set; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UiaActionPlayer()
            : this("MS UI Automation")
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public UiaActionPlayer(string name)
            : base(name)
        {
            // Sets the RunOnThread value that the base class reads, choosing UiaThread.UIA for
            // this player.
            this.RunOnThread = UiaThread.UIA;
        }

        /// <summary>
        /// Return true if given action can be played on this UiaActionPlayer
        /// It finds the target automation element that the action should be invoked on.
        /// It records the element found in UserActionContext.ActionPlayerContext for future use in _Play().
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // Only ElementValidation and MouseActionEx get a non-null target, so for every other
            // action type this player reports that it cannot play. A path that does not resolve
            // throws instead of returning false.
            IUIAutomationElement target = _FindTarget(action);
            if (target == null)
                return false;

            // The element is kept in the context rather than in a field, so each action carries
            // its own target into the matching _Play call.
            SetTarget(target, ctx);
            return true;
        }

        /// <summary>
        /// Try to find the target automation element that the action should be invoked on.
        /// For validation action: target is based on ElementPath
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        protected virtual IUIAutomationElement _FindTarget(UserActionBase action)
        {
            // The walk starts at one fixed root element, and each path identifier narrows the
            // search one level down. An empty path therefore returns that root element itself.
            if (action is ElementValidation || action is MouseActionEx)
            {
                // The target is based on ElementPath
                IUIAutomationElement target = UiaContext.FindInventor();   // the search scope starts from Inventor

                if (target == null)
                {
                    throw new PlayerException("Failed to find Inventor!");
                }

                //
                // The path root might be "Desktop 1", starting from Inventor 2014.
                // For backward compatibility, it needs to exclude the "Desktop 1" path from the path,
                // but use Inventor IUIAutomationElement as base for searching.
                //
                var path = new PathIdentifiers();
                ElementValidation validation = action as ElementValidation;
                if (validation != null)
                {
                    path = validation.ElementPath;
                }
                else
                {
                    var m = action as MouseActionEx;
                    if (m != null)
                        path = m.ElementPath;
                }

                // Example: for the path "Desktop 1 / A / B", the root moves up one level to the
                // root's parent, and the walk then matches A and then B among children.
                bool skipped = false;
                if (path.Count > 0 && path[0].Type == UiaElementPathIdentifierType.Name
                    && path[0].Value == "Desktop 1")
                {
                    target = UiaContext.GetParent(target); //Desktop element
                    skipped = true;
                }

                // The first identifier is dropped only when the root was moved up; otherwise every
                // identifier is matched, the first one included.
                var elements = skipped? path.Skip(1) : path;
                foreach (var identifier in elements)
                {
                    switch (identifier.Type)
                    {
                        case UiaElementPathIdentifierType.AutomationID:
                            {
                                // The window handle is read before the search because the search
                                // replaces target with null when it fails. The fallback still
                                // needs the handle of the element being searched.
                                var parentHandle = target.CurrentNativeWindowHandle;
                                target = UiaContext.FindByAutomationId(target, identifier.Value, TreeScope.TreeScope_Children);
                                if (target == null)//try again to find MFC dialog controls: kInventorRadioButton for example
                                {
                                    // The fallback treats the automation id as a numeric native
                                    // control id and looks among native child windows under the
                                    // saved handle. A null result here falls through to the
                                    // exception below.
                                    target = _FindTargetFromControlById((IntPtr)parentHandle, identifier.Value);
                                }
                                break;
                            }
                        case UiaElementPathIdentifierType.Name:
                            target = UiaContext.FindByName(target, identifier.Value, TreeScope.TreeScope_Children);
                            break;
                        case UiaElementPathIdentifierType.Index:
                            // An index that does not parse as an integer leaves target unchanged,
                            // so that identifier is skipped instead of failing. An identifier type
                            // that is not listed also leaves target unchanged.
                            int index;
                            if (Int32.TryParse(identifier.Value, out index))
                                target = UiaContext.FindByIndex(target, index);
                            break;
                        case UiaElementPathIdentifierType.Feature:
                            target = UiaContext.FindByFeature(target, identifier.Value);
                            break;
                    }

                    // Any failed step stops the whole walk, and the message names the step and the
                    // full path. That is why _CanPlay never sees a null target for a path-based
                    // action.
                    if (target == null)
                    {
                        throw new PlayerException($"Failed to find element with {identifier.Type} \"{identifier.Value}\" in Path \"{path}\"!");
                    }
                }

                return target;
            }

            return null;
        }

        //try again to find MFC dialog controls: kInventorRadioButton for example
        IUIAutomationElement _FindTargetFromControlById(IntPtr parentHandle, string automationId)
        {
            // Only the first matching native window is used; when there are several, the rest are
            // ignored.
            var controls = _FindControlsById(parentHandle, automationId);
            if (controls == null || controls.Count == 0)
                return null;

            return UiaContext.Automation.ElementFromHandle(controls[0]);
        }

        protected List<IntPtr> _FindControlsById(IntPtr parentHandle, string automationId)
        {
            // A zero handle or an empty id gives null, which the caller turns into the path-walk
            // exception. No native lookup is made in that case.
            if (parentHandle == IntPtr.Zero || string.IsNullOrEmpty(automationId))
                return null;

            int controlId = 0;
            // A non-numeric automation id cannot stand for a native control id, so it fails loudly
            // here instead of returning null.
            if (!Int32.TryParse(automationId, out controlId))
            {
                throw new PlayerException("Failed to convert the automation id to integer for MFC dialog controls: " + automationId);
            }

            return NativeHelper.FindControls(parentHandle, controlId);
        }

        /// <summary>
        /// Reads the element stored by SetTarget for the current action context. It is only
        /// meaningful after _CanPlay has returned true for that same context.
        /// </summary>
        protected IUIAutomationElement Target
        {
            get { return ((_UserActionPlayerContext)_UserActionContext.ActionPlayerContext).Target; }
        }

        protected void SetTarget(IUIAutomationElement target, UserActionContext ctx)
        {
            ctx.ActionPlayerContext = new _UserActionPlayerContext() { Target = target };
        }

        /// <summary>
        /// Handling of UserActionInvoke for UI Automation
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(UserActionInvoke action)
        {
            (Target.GetCurrentPattern(UiaInvokePatternInfo.Id) as IUIAutomationInvokePattern).Invoke();
        }

        /// <summary>
        /// Handling of LegacyAction(MSAA) for UI Automation
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(LegacyAction action)
        {
            (Target.GetCurrentPattern(UiaLegacyIAccessiblePatternInfo.Id) as IUIAutomationLegacyIAccessiblePattern).DoDefaultAction();
        }

        /// <summary>
        /// Handling of UserActionToggle for UI Automation
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(UserActionToggle action)
        {
            // Elements that cannot toggle fall back to expand/collapse, and elements with neither
            // pattern are left unchanged. NewValue is cast straight to the UI Automation
            // ToggleState enumeration (Off 0, On 1, Indeterminate 2).
            IUIAutomationTogglePattern togglePattern = Target.GetCurrentPattern(UiaInfoPatternBase.UIA_TogglePatternId) as IUIAutomationTogglePattern;
            if (togglePattern != null)
            {
                // Toggle cycles the state one step, so it is only called when the current state
                // differs. This keeps a replay from flipping an element that is already in the
                // recorded state.
                if (togglePattern.CurrentToggleState != (ToggleState)action.NewValue)
                {
                    togglePattern.Toggle();
                }
            }
            else
            {
                var expandCollapsePattern = Target.GetCurrentPattern(UiaInfoPatternBase.UIA_ExpandCollapsePatternId) as IUIAutomationExpandCollapsePattern;
                if (expandCollapsePattern != null)
                {
                    // For expand/collapse, any positive NewValue means expand, and zero or a
                    // negative value means collapse. The state check before each call makes the
                    // step idempotent.
                    if (action.NewValue > 0)
                    {
                        //Expand it
                        if (expandCollapsePattern.CurrentExpandCollapseState != ExpandCollapseState.ExpandCollapseState_Expanded)
                            expandCollapsePattern.Expand();
                    }
                    else
                    {
                        //Collapse it
                        if (expandCollapsePattern.CurrentExpandCollapseState != ExpandCollapseState.ExpandCollapseState_Collapsed)
                            expandCollapsePattern.Collapse();
                    }
                }
            }
        }

        /// <summary>
        /// Handling of UserActionValue for UI Automation
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(UserActionValue action)
        {
            IUIAutomationValuePattern valuePattern = Target.GetCurrentPattern(UiaInfoPatternBase.UIA_ValuePatternId) as IUIAutomationValuePattern;
            // The value is written only when it differs under a current-culture comparison, so
            // replaying an unchanged value makes no SetValue call.
            if (!String.Equals(valuePattern.CurrentValue, action.NewValue, StringComparison.CurrentCulture))
            {
                valuePattern.SetValue(action.NewValue);
            }
        }

        /// <summary>
        /// Handling of UserActionSelection 
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(UserActionSelection action)
        {
            // Elements without the SelectionItem pattern are ignored, as are unknown selection
            // types. Ordinary replaces the selection, while AddTo and RemoveFrom change it one
            // item at a time.
            IUIAutomationSelectionItemPattern selPattern = Target.GetCurrentPattern(UiaInfoPatternBase.UIA_SelectionItemPatternId) as IUIAutomationSelectionItemPattern;
            if (selPattern != null)
            {
                switch (action.SelectionType)
                {
                    case SelectionType.Ordinary: selPattern.Select(); break;
                    case SelectionType.AddTo: selPattern.AddToSelection(); break;
                    case SelectionType.RemoveFrom: selPattern.RemoveFromSelection(); break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handling of UserActionManipulation
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(UserActionManipulation action)
        {
            var gesturePattern = Target.GetCurrentPattern(UiaGesturePatternInfo.Id) as IUIAutomationGesturePattern;
            // Started, Updated and Completed map to the three gesture calls, so a manipulation
            // replays as a start, any number of position updates, and then a completion. Other
            // types do nothing.
            switch (action.ManipulationType)
            {
                case ManipulationType.Started:
                    gesturePattern.StartGesture();
                    break;
                case ManipulationType.Updated:
                    gesturePattern.UpdatePosition(action.Position);
                    break;
                case ManipulationType.Completed:
                    gesturePattern.CompleteGesture();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handling of ActionValidation
        /// Here validation to be done similar manner. It finds the element first, and then evaluates property
        /// </summary>
        /// <param name="action"></param>
        protected override void _Play(ActionValidation action)
        {

            ElementValidation validation = action as ElementValidation;
            if (validation != null)
            {
                // Only ElementValidation actions produce a result; other ActionValidation types
                // reach this method but do nothing.
                var target = Target;

                // If the control is a button, move mouse to target first to avoid EC checking failure
                if (target.CurrentControlType == UIA_ControlTypeIds.UIA_ButtonControlTypeId)
                {
                    // This goes through the MouseActionEx overload, so the pointer is moved to a
                    // point computed from Target's bounding rectangle, and the call then waits for
                    // the delay in _PlayMouseActionEx.
                    _Play(new MouseMoveEx());
                }
                // A Windows Forms tree that turns out to be a DevExpress TreeList is dumped
                // through DevExpressTreeCollection, and the method returns early, so no
                // UIAElementResult is appended for it.
                if (target.CurrentFrameworkId == "WinForm" && target.CurrentControlType == UIA_ControlTypeIds.UIA_TreeControlTypeId)
                {
                    var ctl = System.Windows.Forms.Control.FromHandle(target.CurrentNativeWindowHandle);
                    var treelistCtl = ctl as DevExpress.XtraTreeList.TreeList;
                    if (treelistCtl != null)
                    {
                        var dumper = new DevExpressTreeCollection();
                        dumper.DumpCollection(treelistCtl);
                        return;
                    }
                }
                // Pattern-based properties are added only when the element supports that pattern,
                // so the result's property set differs from one control type to another.
                var result = new UIAElementResult();

                // Check if Toggle, Value, or IsSelected property values has been specified
                var togglePattern = target.GetCurrentPattern(UiaInfoPatternBase.UIA_TogglePatternId) as IUIAutomationTogglePattern;
                if (togglePattern != null)
                    result.AddProperty("Toggle", togglePattern.CurrentToggleState.ToString());

                var valuePattern = target.GetCurrentPattern(UiaInfoPatternBase.UIA_ValuePatternId) as IUIAutomationValuePattern;
                if (valuePattern != null)
                    result.AddProperty("Value", valuePattern.CurrentValue.ToString());

                var selItemPattern = target.GetCurrentPattern(UiaInfoPatternBase.UIA_SelectionItemPatternId) as IUIAutomationSelectionItemPattern;
                if (selItemPattern != null)
                    result.AddProperty("IsSelected", selItemPattern.CurrentIsSelected.ToString());

                result.UISource = action.UISource;

                // General element properties are filled from the UI Automation element. For WPF
                // elements they are then also filled from the automation peer found through the
                // validation path, when one is found.
                Helpers.FillWith(result, target);
                if (target.CurrentFrameworkId == "WPF")//need some help
                {
                    var peer = target.ToAutomationPeer(validation.ElementPath);
                    if (peer != null)
                    {
                        Helpers.FillWith(result, peer);
                    }
                }

                CaseResult.Append(result);
            }
        }
        #region InnerLabel testing related code
        /// <summary>
        /// Handle of MouseActionEx
        /// </summary>
        /// <param name="action"></param>
       
        protected override void _Play(MouseActionEx action)
        {            
            var boundRect = Target.CurrentBoundingRectangle;
            // Each side is halved before adding, which keeps the sum within int range. Each half
            // truncates, so left 101 and right 201 give 150. This center is kept for any position
            // the switch does not override.
            int actual_xOffset = boundRect.left / 2 + boundRect.right / 2;
            int actual_yOffset = boundRect.top / 2 + boundRect.bottom / 2;

            // The inset from an edge is 5 pixels, or half the size when the element is smaller. A
            // width of 40 gives 5, and a width of 6 gives 3, so the point never crosses the
            // element's midline.
            int xOffsetMarginRight = Math.Min((boundRect.right - boundRect.left) / 2, 5);
            int yOffsetMarginBottom = Math.Min((boundRect.bottom - boundRect.top) / 2, 5);
            switch (action.MousePosition)
            {
                case MouseActionEx.Position.MiddleLeft:
                    actual_xOffset = boundRect.left + xOffsetMarginRight;
                    break;
                case MouseActionEx.Position.TopLeft:
                    actual_xOffset = boundRect.left + xOffsetMarginRight;
                    actual_yOffset = boundRect.top + yOffsetMarginBottom;
                    break;
                case MouseActionEx.Position.TopCenter:
                    actual_yOffset = boundRect.top + yOffsetMarginBottom;
                    break;
                case MouseActionEx.Position.TopRight:
                    actual_xOffset = boundRect.right - xOffsetMarginRight;
                    actual_yOffset = boundRect.top + yOffsetMarginBottom;
                    break;
                case MouseActionEx.Position.MiddleRight:
                    actual_xOffset = boundRect.right - xOffsetMarginRight;
                    break;
                case MouseActionEx.Position.BottomRight:
                    actual_xOffset = boundRect.right - xOffsetMarginRight;
                    actual_yOffset = boundRect.bottom - yOffsetMarginBottom;
                    break;
                case MouseActionEx.Position.BottomCenter:
                    actual_yOffset = boundRect.bottom - yOffsetMarginBottom;
                    break;
                case MouseActionEx.Position.BottomLeft:
                    actual_xOffset = boundRect.left + xOffsetMarginRight;
                    actual_yOffset = boundRect.bottom - yOffsetMarginBottom;
                    break;
                default:
                    break;
            }
            // Each coordinate is an absolute screen position taken from the bounding rectangle,
            // not an offset inside the element.
            _PlayMouseActionEx(action, new Point(actual_xOffset, actual_yOffset));
        }

        protected void _PlayMouseActionEx(MouseActionEx action, Point pt)
        {            
            // The concrete subtype chooses the simulated input. Moves ignore the button and
            // modifiers, and any other subtype is rejected.
            if (action is MouseDownEx)
            {
                InputHelper.SimulateMouseDown(pt.X, pt.Y, action.Button.ToWindowsInputMouseButton(), action.Modifier);
            }
            else if (action is MouseUpEx)
            {
                InputHelper.SimulateMouseUp(pt.X, pt.Y, action.Button.ToWindowsInputMouseButton(), action.Modifier);
            }
            else if (action is MouseClickEx)
            {
                InputHelper.SimulateMouseClick(pt.X, pt.Y, action.Button.ToWindowsInputMouseButton(), action.Modifier);
            }
            else if (action is MouseDoubleClickEx)
            {
                InputHelper.SimulateMouseDoubleClick(pt.X, pt.Y, action.Button.ToWindowsInputMouseButton(), action.Modifier);
            }
            else if (action is MouseMoveEx)
            {
                InputHelper.SimulateMouseMove(pt.X, pt.Y);
            }
            else
            {
                throw new ArgumentException("invalid mouse command.");
            }
            // The pause is longer than the system double-click interval, so a following simulated
            // click cannot combine with this one into a double click. Every mouse action pays this
            // delay, including plain moves.
            Thread.Sleep(System.Windows.Forms.SystemInformation.DoubleClickTime * 2);
        }

        /// <summary>
        /// Handle of MouseActionEx on control in WinForm with WindowHandle
        /// Use winform method to activate control
        /// </summary>
        /// <param name="action"></param>
        protected void _PlayMouseActionExOnWinFormControl(MouseActionEx action)
        {
            // NewValue is read as a tab index for a TabControl, as "row,column" (for example
            // "3,1") for a DevExpress tree list, and as an item index for a ListView.
            var value = action.NewValue;
            var windowHandle = Target.CurrentNativeWindowHandle;
            var control = System.Windows.Forms.Control.FromHandle(windowHandle);
            // The control is measured and the mouse action played inside
            // UiaPlayer.InventorDispatcher.Invoke, so the geometry is read on that dispatcher's
            // thread.
            UiaPlayer.InventorDispatcher.Invoke(() =>
            {
                Point boundPt;
                var tabCtl = control as System.Windows.Forms.TabControl;
                // Support the control with multiple tabs
                if (tabCtl != null)
                {
                    int xOffset = 0, yOffset = 0;
                    // Example: a tab rect at X 10, Y 2 with width 60 and height 20 gives the
                    // client point (40, 12), which is then converted to screen coordinates.
                    var tabRect = tabCtl.GetTabRect(Int32.Parse(value));
                    xOffset = tabRect.X + tabRect.Width / 2;
                    yOffset = tabRect.Y + tabRect.Height / 2;
                    boundPt = tabCtl.PointToScreen(new Point(xOffset, yOffset));
                }
                else if (WinformControlUtil.IsXtraTreeList(control))
                {
                    var views = value.Split(',');
                    // Anything other than exactly two comma-separated parts is rejected.
                    // Non-numeric parts make Int32.Parse throw.
                    if (views.Length != 2)
                        throw new ArgumentException("wrong arguments");

                    int row = Int32.Parse(views[0]);
                    int column = Int32.Parse(views[1]);
                    boundPt = WinformControlUtil.GetTreeListNodeClickablePosition(control, row, column);
                }
                else
                {
                    var listview = control as System.Windows.Forms.ListView;
                    if (listview != null)
                    {
                        int item_index = Int32.Parse(value);
                        var item = listview.Items[item_index];
                        // A null item ends the delegate without playing any mouse action.
                        if (item == null)
                        {
                            return;
                        }
                        var ownerForm = listview.TopLevelControl as System.Windows.Forms.Form;
                        if (ownerForm != null)
                        {
                            // The owning form is maximized before the item rectangle is measured,
                            // so the rectangle reflects the maximized layout at the time of the
                            // click.
                            ownerForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                        }

                        var rcBound = listview.GetItemRect(item.Index);
                        int xOffset = rcBound.X + rcBound.Width / 2;
                        int yOffset = rcBound.Y + rcBound.Height / 2;
                        boundPt = listview.PointToScreen(new Point(xOffset, yOffset));
                    }
                    else
                        throw new ArgumentException("wrong arguments");
                }
                // The mouse action is played with the computed screen point, including the delay
                // that _PlayMouseActionEx adds.
                _PlayMouseActionEx(action, boundPt);
            });
        }
    }
    #endregion
}

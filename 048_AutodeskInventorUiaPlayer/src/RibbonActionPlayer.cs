/*
 * Replays ribbon, context-menu and dockable-window ribbon actions by running commands through
 * Inventor's command handling rather than clicking controls. Right-click mouse actions are the
 * exception and are simulated at a screen point. Ids are translated through GlobalCommandHandler
 * before the enabled check and before execution. Undo and redo items are recognised by their raw
 * id and sent to the quick access toolbar instead. Toggles that are disabled or already in the
 * recorded state are marked to be skipped.
 */
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.UiaModel;
using Autodesk.Windows;

namespace Autodesk.Inventor.UiaPlayer
{
    using System.Windows;
    using System.Windows.Input;

    using Autodesk.UiaSupport;

    using UIAutomationClient;


    [UISource(AutomationObjectSource.Ribbon)]
    [UISource(AutomationObjectSource.ContextMenu)]
    [UISource(AutomationObjectSource.ContextTabRibbon)]
    [UISource(AutomationObjectSource.DockableWindowRibbon)]
    [UISource(AutomationObjectSource.DockableWindowRibbonContextMenu)]
    class RibbonActionPlayer : ActionPlayerBase
    {
        public RibbonActionPlayer()
            : base("Ribbon")
        {
            this.RunOnThread = UiaThread.Inventor;
        }

        /// <summary>
        /// Returns true only for enabled commands, undo or redo items, and right-click mouse
        /// actions; everything else reports false without setting a status.
        /// </summary>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            if (this.IsProgramToggleAction(action))
            {
                ctx.Status = ActionStatus.Skip;
                return false;
            }

            string buttonId = GlobalCommandHandler.TranslateCommandId(action.AutomationId);
            if (ContentUtil.RibbonMessageHandler.IsCommandEnabled(buttonId))
            {
                return true;
            }

            if (GlobalCommandHandler.IsUndoItem(action.AutomationId))
            {
                return true;
            }

            if (GlobalCommandHandler.IsRedoItem(action.AutomationId))
            {
                return true;
            }

            MouseActionEx mae = action as MouseActionEx;
            return mae != null && mae.Button == MouseButton.Right;
        }

        protected override void _Play(UserActionInvoke action)
        {
            var id = action.AutomationId;
            if (string.IsNullOrEmpty(id))
                throw new PlayerException("NULL AutomationId");

            _InvokeCommand(id);
        }

        protected override void _Play(UserActionToggle action)
        {
            var id = action.AutomationId;
            if (string.IsNullOrEmpty(id))
                throw new PlayerException("NULL AutomationId");

            _InvokeCommand(id);
        }

        /// <summary>
        /// Any button other than the right one is ignored. With no resolvable target, the click
        /// lands at point (10, 10) inside the active ribbon, converted to screen coordinates;
        /// otherwise it lands at the target's clickable point. The click itself runs on the
        /// Inventor dispatcher.
        /// </summary>
        protected override void _Play(MouseActionEx action)
        {
            if (action.Button != MouseButton.Right)
                return;

            var tgt = this.FindMouseTarget(action);
            int x;
            int y;
            if (tgt == null)
            {
                var p = CommonPage.Instance.ActiveRibbon.PointToScreen(new Point(10, 10));
                x = (int)p.X;
                y = (int)p.Y;
            }
            else
            {
                tagPOINT pt;
                tgt.GetClickablePoint(out pt);
                x = pt.x;
                y = pt.y;
            }

            UiaPlayer.InventorDispatcher.Invoke(() => { InputHelper.SimulateMouseClick(x, y, action.Button.ToWindowsInputMouseButton()); });
        }

        /// <summary>
        /// The target is the descendant of Inventor's window matching AutomationId, then that
        /// element's descendant matching NewValue. An empty NewValue or any failed lookup returns
        /// null, which selects the fallback point.
        /// </summary>
        private IUIAutomationElement FindMouseTarget(MouseActionEx action)
        {
            if (action.NewValue.Length == 0)
            {
                return null;
            }

            IUIAutomationElement inventor = UiaContext.FindInventor();
            IUIAutomationElement button = inventor?.FindByAutomationId(action.AutomationId, TreeScope.TreeScope_Descendants);
            if (button == null)
            {
                return null;
            }

            return button.FindByAutomationId(action.NewValue, TreeScope.TreeScope_Descendants);
        }

        /// <summary>
        /// Only toggles whose ribbon item is a flow toggle button can be skipped, and they are
        /// skipped when the button is disabled or already in the recorded state. NewValue 1 means
        /// checked and any other value means unchecked, so NewValue 0 with an unchecked button
        /// returns true. An id not found in the active ribbon throws.
        /// </summary>
        private bool IsProgramToggleAction(UserActionBase action)
        {
            UserActionToggle ta = action as UserActionToggle;
            if (ta == null)
            {
                return false;
            }

            string t = "";
            string sectionName = "";

            RibbonItem item = CommonPage.Instance.ActiveRibbon.FindRibbonItemById(ta.AutomationId, ref t, ref sectionName);
            if (item == null)
            {
                throw new PlayerException("Invalid ribbon toggle action " + ta.AutomationId);
            }

            if (item is InvFlowRibbonToggleButton tb)
            {
                if (!tb.IsEnabled)
                {
                    return true;
                }

                if ((ta.NewValue == 1) == tb.IsChecked)
                {
                    return true;
                }
            }

            return false;
        }

        private void _InvokeCommand(string cmd)
        {
            if (GlobalCommandHandler.IsUndoItem(cmd))
            {
                QATUtil.ExecuteUndoItem(cmd);
                return;
            }

            if (GlobalCommandHandler.IsRedoItem(cmd))
            {
                QATUtil.ExecuteRedoItem(cmd);
                return;
            }

            cmd = GlobalCommandHandler.TranslateCommandId(cmd);
            ContentUtil.InventorExecuteCommand(cmd);
        }
    }
}

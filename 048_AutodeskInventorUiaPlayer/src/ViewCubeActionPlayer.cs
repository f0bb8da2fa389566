/*
 * Plays recorded actions against the ViewCube drawn inside the active scene view. Target lookup
 * runs on the UIA thread: it fetches the scene view window handle on the Inventor dispatcher, uses
 * the item-container pattern of that window's element to reach the ViewCube accessible node, and
 * matches the action's AutomationId among that node's children. The home command skips UI
 * Automation: its enabled check and its execution both go through the command handler on the
 * Inventor dispatcher. Any other invoke action becomes a synthesized left click, which is played
 * only for the menu button and has the scene's mouse message filter paused around it.
 */
using System;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;
using System.Windows;
using System.Windows.Input;
using Autodesk.UiaSupport;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// ViewCubeActionPlayer
    /// </summary>
    [UISource(AutomationObjectSource.ViewCubeAction)]
    internal class ViewCubeActionPlayer : UiaActionPlayer
    {
        /// <summary>
        /// UI Automation calls stay on this thread, and each call into the application is
        /// marshalled through InventorDispatcher.Invoke.
        /// </summary>
        public ViewCubeActionPlayer()
        {
            RunOnThread = UiaThread.UIA;
        }

        /// <summary>
        /// _FindTarget
        /// </summary>
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IUIAutomationItemContainerPattern SMViewCubeAccessiblePattern =
                 GetSceneViewUiaElement().GetCurrentPattern(UIA_PatternIds.UIA_ItemContainerPatternId)
                 as IUIAutomationItemContainerPattern;
            // If the pattern or the ViewCube node is missing, no target is returned.
            if (SMViewCubeAccessiblePattern == null)
                return null;

            IUIAutomationElement SMViewCubeAccessibleElement =
                SMViewCubeAccessiblePattern.FindItemByProperty(null, UIA_PropertyIds.UIA_AutomationIdPropertyId, "SMxViewCubeAccessible");
            
            if (SMViewCubeAccessibleElement == null)
                return null;

            // Only direct children of the ViewCube node are searched.
            return UiaContext.FindByAutomationId(
                SMViewCubeAccessibleElement, action.AutomationId, TreeScope.TreeScope_Children
            );
        }

        /// <summary>
        /// GetSceneViewUiaElement
        /// </summary>
        private IUIAutomationElement GetSceneViewUiaElement()
        {
            IntPtr sceneViewHwnd = UiaPlayer.InventorDispatcher.Invoke(() => UiaTerm.Instance.GetActiveSceneViewHwnd());

            // With no active scene view, null is returned.
            if (sceneViewHwnd == IntPtr.Zero)
                return null;

            return UiaContext.Automation.ElementFromHandle(sceneViewHwnd);
        }

        /// <summary>
        /// _CanPlay
        /// </summary>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // Every other id is judged by the base rule.
            if (action.AutomationId != "AppViewCubeHomeCmd")
                return base._CanPlay(action, ctx);

            bool canPlay = false;
            // canPlay stays false unless the lambda sets it. The id is translated before the
            // enabled check, which is the same translation _InvokeCommand applies before running
            // the command.
            UiaPlayer.InventorDispatcher.Invoke(
                () =>
                {
                    string id = InvAIRLookResources.GlobalCommandHandler.TranslateCommandId(action.AutomationId);
                    canPlay = InvAIRLookContent.ContentUtil.RibbonMessageHandler.IsCommandEnabled(id);
                });
            return canPlay;
        }

        /// <summary>
        /// _Play - UserActionInvoke
        /// </summary>
        protected override void _Play(UserActionInvoke action)
        {
            // The home command is executed as a command and is never clicked.
            if (action.AutomationId == "AppViewCubeHomeCmd")
            {
                _InvokeCommand(action.AutomationId);
                return;
            }

            _ViewCubePartClick(action);
        }

        /// <summary>
        /// _InvokeCommand
        /// </summary>
        private void _InvokeCommand(string cmd)
        {
            UiaPlayer.InventorDispatcher.Invoke(() =>
            {
                cmd = InvAIRLookResources.GlobalCommandHandler.TranslateCommandId(cmd);
                InvAIRLookContent.ContentUtil.InventorExecuteCommand(cmd);
            });
        }

        /// <summary>
        /// _ViewCubePartClick
        /// </summary>
        private void _ViewCubePartClick(UserActionInvoke action)
        {
            // Ids other than BUTTON_MENU are ignored without an error.
            if (action.AutomationId != "BUTTON_MENU")
                return;

            IUIAutomationElement SMxMouseAccessibleElement =
                 UiaContext.FindByAutomationId(GetSceneViewUiaElement(), "SMxMouseAccessible", TreeScope.TreeScope_Children);
            IUIAutomationValuePattern SMxMouseAccessibletPattern =
                 SMxMouseAccessibleElement.GetCurrentPattern(UIA_PatternIds.UIA_ValuePatternId)
                 as IUIAutomationValuePattern;
            // The synthesized move and click are sent between the two SetValue calls on the
            // SMxMouseAccessible element's value pattern: one pauses the filter, the other resumes
            // it.
            SMxMouseAccessibletPattern.SetValue("PauseMessageFilter");

            // Each empty dispatch follows a state change at Background priority, which ranks below
            // input and render work.
            UiaPlayer.DispatcherInvokeEmptyMethod(System.Windows.Threading.DispatcherPriority.Background);

            InputHelper.SimulateMouseMove(-1, -1);
            InputHelper.SynthesizeMouseClick(Target, MouseButton.Left);

            UiaPlayer.DispatcherInvokeEmptyMethod(System.Windows.Threading.DispatcherPriority.Background);

            SMxMouseAccessibletPattern.SetValue("ResumeMessageFilter");
            
            UiaPlayer.DispatcherInvokeEmptyMethod(System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}

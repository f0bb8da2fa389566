/*
 * Replays actions on Qt-hosted controls by finding a native window handle and passing it, with the
 * action's name and data, to UiaTerm's Qt replay calls. The same lookup, FindQtControl, decides
 * both whether an action can play and which handle each _Play uses. It tries an open Qt dialog
 * first, then a Qt control inside a dock pane named by the action, then a dialog found by the
 * window-ancestor name.
 */
using System;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.QtControl)]
    class QtActionPlayer : ActionPlayerBase
    {
        public QtActionPlayer()
            : base("Qt")
        {
            this.RunOnThread = UiaThread.Inventor;
        }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
             IntPtr handle = this.FindQtControl(action.Name, action.WindowAncestorName);
            if (handle != IntPtr.Zero)
            {
                IUIAutomationElement element = UiaContext.Automation.ElementFromHandle(handle);
            }

            return handle != IntPtr.Zero;
        }


        protected override void _Play(UserActionInvoke action)
        {
            var handle = this.FindQtControl(action.Name, action.WindowAncestorName);
            UiaTerm.Instance.PlayQtAction((ulong)handle, "Invoke", action.Name);
        }

        /// <summary>
        /// Click selections are sent as a plain Select action; any other selection type is sent as
        /// a value action whose value is the SelectionType name.
        /// </summary>
        protected override void _Play(UserActionSelection action)
        {
            var handle = this.FindQtControl(action.Name, action.WindowAncestorName);
            if (action.SelectionType == SelectionType.Click)
            {
                UiaTerm.Instance.PlayQtAction((ulong)handle, "Select", action.Name);
            }
            else
            {
                UiaTerm.Instance.PlayQtValueAction((ulong)handle, "Select", action.Name, action.SelectionType.ToString());
            }
        }

        /// <summary>
        /// Null names and values are passed as empty strings.
        /// </summary>
        protected override void _Play(UserActionValue action)
        {
            var handle = this.FindQtControl(action.Name, action.WindowAncestorName);
            UiaTerm.Instance.PlayQtValueAction((ulong)handle, "Value", action.Name ?? string.Empty, action.NewValue ?? string.Empty);
        }

        /// <summary>
        /// When a Qt dialog is found, its handle is returned whatever the name is. The ancestor
        /// name is tried only when both earlier lookups return zero.
        /// </summary>
        private IntPtr FindQtControl(string name, string windowAncestorName)
        {
            IntPtr handle = NativeHelper.FindQtDialog();
            if (handle == IntPtr.Zero)
            {
                handle = this.FindQtPaneControl(name);
            }

            if (handle == IntPtr.Zero && windowAncestorName != null)
            {
                handle = NativeHelper.FindProteinDialog(windowAncestorName);
            }

            return handle;
        }

        /// <summary>
        /// Needs a dotted name whose first segment names the dock pane, so "Browser.Tree" looks up
        /// pane "Browser"; a name without a dot gives zero. The pane handle is read on the Inventor
        /// dispatcher, then UI Automation returns the native handle of the first matching
        /// descendant, or zero when none matches.
        /// </summary>
        private IntPtr FindQtPaneControl(string name)
        {
            if (string.IsNullOrEmpty(name) || !name.Contains("."))
            {
                return IntPtr.Zero;
            }

            string[] splitId = name.Split('.');

            IntPtr handle = UiaPlayer.InventorDispatcher.Invoke(() =>
            {
                return UiaTerm.Instance.GetDockPaneByNameHwnd(splitId[0]);
            });

            if (handle == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            var root = UiaContext.Automation.ElementFromHandle(handle);
            if (root == null) return IntPtr.Zero;

            var cond = UiaContext.Automation.CreatePropertyCondition(30024, "Qt");
            var qtControl = root.FindFirst(TreeScope.TreeScope_Descendants, cond);

            // qtControl.CurrentNativeWindowHandle gives you the HWND.
            return qtControl != null ? qtControl.CurrentNativeWindowHandle : IntPtr.Zero;
        }
    }
}

/*
 * A context menu control that takes its style from module resources and reports opening and
 * closing to the command target of its UIMItem data context. On close it notifies first, lets the
 * base close, and only then asks the UIMContextMenu model to run its delayed command. After the
 * template is applied, it gives native focus to its hosting window.
 */
namespace Autodesk.UIModel
{
    using System.Reflection;

    /// <summary>
    /// The wrapper class for Context menu to wrap the helper css
    /// </summary>
    public class UIMContextMenuControl : System.Windows.Controls.ContextMenu, IThemeSupport
    {
        public UIMContextMenuControl()
        {
            Style = Module.StylesResource["UIMContextMenuStyle"] as System.Windows.Style;
        }

        protected override void OnClosed(System.Windows.RoutedEventArgs e)
        {
            // There is no target, and so no notification, when the data context is not a UIMItem
            // or has no command target.
            UIMCmdTarget target = _CmdTarget;
            if (target != null)
            {
                target.fire_NotifyEvent(EUIMNotifyCode.ContextMenuClosed, this.DataContext as UIMContextMenu);
            }
            base.OnClosed(e);
            // The delayed command runs only after the base close has finished.
            _OnClosed_MakeDelayedCommandInvoke();
        }
        private void _OnClosed_MakeDelayedCommandInvoke()
        {
            UIMContextMenu model = this.DataContext as Autodesk.UIModel.UIMContextMenu;
            if (model != null)
            {
                model.InvokeDelayedCommand();
            }
        }

        // Get around the 'keyboard shortcut cues don't show up' problem.
        private void ForceShowKeyboardCues()
        {
            // Uses reflection to set the input manager's most recent input device to the keyboard,
            // so the menu shows its keyboard cues as if the keyboard had been used last.
            typeof(System.Windows.Input.InputManager).GetProperty("MostRecentInputDevice")
                .SetValue(System.Windows.Input.InputManager.Current, System.Windows.Input.Keyboard.PrimaryDevice);
        }

        protected override void OnOpened(System.Windows.RoutedEventArgs e)
        {
            // On Win7 (IE8), OnOpened gets called when menu is closed.
            ForceShowKeyboardCues();
            UIMCmdTarget target = _CmdTarget;
            if (target != null)
            {
                target.fire_NotifyEvent(EUIMNotifyCode.ContextMenuOpened, this.DataContext as UIMContextMenu);
            }
            base.OnOpened(e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The presentation source is null before the menu is connected to a window; focus is
            // then not moved.
            System.Windows.Interop.HwndSource hs = System.Windows.PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (hs != null)
            {
                NativeMethods.SetFocus(hs.Handle);
            }
        }
        private UIMCmdTarget _CmdTarget
        {
            get
            {
                UIMItem item = this.DataContext as UIMItem;
                if (item != null)
                {
                    return item.GetCmdTarget();
                }
                return null;
            }
        }
        /// <summary>
        /// Always reads the theme manager's current theme rather than storing one.
        /// </summary>
        public UIMColorTheme Theme
        {
            get { return UIMThemeManager.Instance.UIMTheme; }
        }
    }
}

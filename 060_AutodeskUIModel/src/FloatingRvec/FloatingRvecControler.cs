/*
 * Manages one shared floating window that temporarily takes over an rvec control's data.
 * ShowWindow moves the control's UIMItem into the window's own rvec control, placed over the
 * original, and Close gives the data and the text selection back. While shown, the parent
 * control's DataContext is null and the window holds the item, so the item returns to a control
 * only through Close or Reparent. Focus events from the floating text box, from the dialog's root
 * panel and from application deactivation decide when to close.
 */
using System;


using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

using Autodesk.UIModel.Events;
using Autodesk.UIModel.UIMBinding;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace Autodesk.UIModel.FloatingRvec
{
    public class FloatingRvecControler
    {
        /// <summary>
        /// Single process-wide instance. The window is created lazily and reused across ShowWindow
        /// calls until Clear closes it.
        /// </summary>
        static FloatingRvecControler _instance = new FloatingRvecControler();
        FloatingRvecWindow _Window = null;
        UIMRvecControl _ParentControl = null;
        public UIMRvecControl ParentControl { get { return _ParentControl; } }
        public static FloatingRvecControler Instance { get { return _instance; } }      

        public void Clear()
        {
            // Closes and drops the window so the next ShowWindow builds a new one, removing the
            // deactivation handler that was added with it. _ParentControl is cleared even when
            // there is no window.
            if (_Window != null)
            {
                Application.Current.Deactivated -= Application_Deactivated;
                _Window.Detach();
                _Window.Hide();
                _Window.Close();
                _Window = null;
            }
            _ParentControl = null;
        }

        public UIMRvecControl GetRvecControl()
        {
            return _Window == null ? null : _Window.FloatingControl();
        }

        public bool IsFullySelected()
        {
            return _Window != null && _Window.IsFullySelected();
        }

        public void ShowWindow(UIMRvecControl parentControl)
        {
            // Showing for the control that already owns the window does nothing, and a dialog that
            // is not fully initialized is also skipped.
            if (_ParentControl == parentControl)
            {
                return;
            }
            UIMItem idm = parentControl.DataContext as UIMItem;
            if (!CmdPanel.FindByItem(idm).IsDialogFullyInitialized)
            {
                return;
            }

            // A window shown for another control is force-closed first, which hands its data back
            // to that control.
            Close(bForceClose: true, bFocusDuringMeasure: false);

            _ParentControl = parentControl;
            //#55655 Try to optimize for multi-monitors and high dpi settings
            Point loc = _ParentControl.PointToScreen(new Point(0, 0));
            var txtBox = _ParentControl.GetTextBox();

            // The selection is read before the data moves, so it can be restored in the floating
            // copy after Show.
            int selBegin = txtBox.SelectionStart;
            int selLength = txtBox.SelectionLength;

            if (_Window == null)
            {
                _Window = new FloatingRvecWindow();
                _Window.Topmost = true;
                // Loaded is hooked once per window; its handler attaches the focus handlers to the
                // floating text box.
                _Window.Loaded += _Window_Loaded;

                // DPI is read through the parent control that exists when the window is first
                // built and is reused for every later position.
                InitDPIScale();

                Application.Current.Deactivated += Application_Deactivated;
            }

            var newRvecControl = _Window.FloatingControl();
            newRvecControl.FontFamily = new FontFamily(_ParentControl.FontFamily.Source);
            newRvecControl.FontSize = _ParentControl.FontSize;
            newRvecControl.FontSizeScale = parentControl.FontSizeScale;

            _Window.Attach(idm);
            AttachFocusPanelListener(idm);

            // The parent gives up its data, so only the floating copy is bound to the item while
            // it is shown.
            _ParentControl.DataContext = null;
            _Window.UpdateOwner(ModuleInterface.HWND_MainFrame);
            _Window.Width = _ParentControl.ActualWidth;
            
            _Window.Height = _ParentControl.ActualHeight;
            // The window matches the parent's current layout size, and MinWidth lets the floating
            // control grow wider than the parent but not narrower.
            newRvecControl.Height = _ParentControl.ActualHeight;
            newRvecControl.MinWidth = _ParentControl.ActualWidth;

            UpdateWindowPosition(loc);

            _Window.Show();

            var adTextBox = newRvecControl.GetTextBox() as AdTextBox_ClickToSelectAll;
            adTextBox.EnableSelectAllClick = false;
            adTextBox.SelectionStart = selBegin;
            adTextBox.SelectionLength = selLength;

            Keyboard.Focus(adTextBox);
        }

        /// <summary>
        /// Moves a visible window to another control without closing it. The old control gets its
        /// rvec back, the window and panel listener switch to the new item, and the window is moved
        /// over the new control. Its size is not recomputed.
        /// </summary>
        public void Reparent(UIMRvecControl parentControl)
        {
            if (_Window == null || _Window.IsVisible == false || _ParentControl == null || _ParentControl == parentControl)
                return;

            UIMItem idm = parentControl.DataContext as UIMItem;

            if (!CmdPanel.FindByItem(idm).IsDialogFullyInitialized)
            {
                return;
            }

            UIMRvec oldRvec = _Window.Data as UIMRvec;
            _ParentControl.DataContext = oldRvec;
            _Window.Detach();
            DetachFocusPanelListener(oldRvec);

            _ParentControl = parentControl;

            if (idm != null)
            {
                _Window.Attach(idm);
                AttachFocusPanelListener(idm);
            }

            parentControl.DataContext = null;

            Point loc = _ParentControl.PointToScreen(new Point(0, 0));
            UpdateWindowPosition(loc);
        }

        private void Application_Deactivated(object sender, EventArgs e)
        {            
            // Switching to another application force-closes the window.
            Close(bForceClose: true, bFocusDuringMeasure: false); 
        }
      
        //#55655 Try to optimize for multi-monitors and high dpi settings
        double _dpiScaleX = 1.0;
        double _dpiScaleY = 1.0;
        /// <summary>
        /// TransformToDevice gives device pixels per WPF unit, for example 1.5 at 144 DPI. Without
        /// a presentation source for the parent, a temporary HwndSource is created just to read the
        /// value and is then disposed.
        /// </summary>
        private void InitDPIScale()
        {
            Matrix m;
            PresentationSource source = PresentationSource.FromVisual(_ParentControl);
            if (source != null)
            {
                m = source.CompositionTarget.TransformToDevice;
                _dpiScaleX = m.M11;
                _dpiScaleY = m.M22;
            }
            else
            {
                using (HwndSource osource = new HwndSource(new HwndSourceParameters()))
                {
                    m = osource.CompositionTarget.TransformToDevice;
                    _dpiScaleX = m.M11;
                    _dpiScaleY = m.M22;
                }
            }
        }
        /// <summary>
        /// PointToScreen returns device pixels, while Window.Top and Left use device-independent
        /// units, so the point is divided by a scale; for example, 300 pixels at scale 1.5 becomes
        /// 200.
        /// </summary>
        public void UpdateWindowPosition(Point point)
        {
            _Window.Top = point.Y / _dpiScaleX;
            _Window.Left = point.X / _dpiScaleY;
        }

        public UIMRvecControl OldControl { get; private set; }
        /// <summary>
        /// Returns false when no window is shown. OldControl is non-null only while the window
        /// closes and focus goes back to the parent's text box. A non-forced Close may leave the
        /// window open, but focus still moves.
        /// </summary>
        public bool MoveFocus()
        {
            if (_ParentControl != null)
            {
                //Move the focus forward            
                OldControl = ParentControl;

                Close(bForceClose: false, bFocusDuringMeasure: false);

                Keyboard.Focus(OldControl.GetTextBox());

                OldControl = null;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns true when the loss of focus must not close the window: focus moving to a context
        /// menu, or the floating control reporting an open editor.
        /// </summary>
        bool IgnoreLostFocusMessage(KeyboardFocusChangedEventArgs e)
        {
            // When a combobox in the editor is opened and then the popup window is closed, a lost focus
            // event should be fired but not end up, because if not, the popupwindow gets closed but
            // the focus is restored to editor container and it is an incorrect behavior
            if (e.NewFocus is ContextMenu)
            {
                return true;
            }
            if (_Window != null && _Window.IsVisible)
            {
                var control = _Window.FloatingControl();
                if (control != null)
                {
                    return control.IsEditorOpen;
                }
            }
            return false;
        }

        private void RvecPopUpControler_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (IgnoreLostFocusMessage(e))
            {
                return;
            }

            if (_Window != null && _Window.IsVisible)
            {
                var control = _Window.FloatingControl();
                if (control != null)
                {
                    // #55767 Esc key is simulated to closed the popup window like Ctrl+Alt+F3, but it should not cause
                    // the popup window not closed. So use Mouse.DirectlyOver to test the mouse cursor is over the popup window
                    bool bMouse = Mouse.DirectlyOver != null;
                    // With a mouse-driven close, IsFocusSelectionEnabled is set only if the
                    // control asks to apply its focus selection. A refusal from Close marks the
                    // event handled.
                    if (!Close(bForceClose: bMouse, bFocusDuringMeasure: bMouse && !control._ShouldApplyFocusSelection, btransferSelection: true))
                        e.Handled = true;
                }
            }
        }

        private void RvecPopUpControler_LostFocus(object sender, RoutedEventArgs e)
        {
            // Non-forced, so Close may decline. A refusal marks the event handled.
            if (!Close(bForceClose: false, bFocusDuringMeasure: false, btransferSelection: true))
                e.Handled = true;
        }

        void _Window_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!Close(bForceClose: false, bFocusDuringMeasure: false, btransferSelection: true))
                e.Handled = true;
        }

        private void _Window_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (IgnoreLostFocusMessage(e))
            {
                return;
            }
            var newFocus = e.NewFocus as TextBox;
            var oldFocus = ParentControl?.GetTextBox();

            // Focus moving to the parent's own text box closes without forcing, so the window may
            // stay open, while any other target forces the close. The selection is copied back
            // only when focus is not moving into another TextBox.
            if (!Close(bForceClose: newFocus != oldFocus, bFocusDuringMeasure: false, btransferSelection: newFocus == null))
                e.Handled = true;
        }

        /// <summary>
        /// In the non-forced case, when no focus-selection apply is pending and this application
        /// owns the foreground window, nothing is closed and the editor-open flag is returned;
        /// callers treat false as a refusal. Otherwise a visible window is hidden, the rvec goes
        /// back to the parent, the panel listener is removed and the selection is optionally
        /// copied. The result is then true, as it also is when nothing is shown.
        /// </summary>
        public bool Close(bool bForceClose = false, bool bFocusDuringMeasure = false, bool btransferSelection = true)
        {
            if (_Window != null && _Window.IsVisible)
            {
                var control = _Window.FloatingControl();
                int selBegin = 0;
                int selLength = 0;
                if (control != null)
                {
                    if (!bForceClose && !control._ShouldApplyFocusSelection && ApplicationIsActivated())
                        return control.IsEditorOpen;
                    
                    TextBox popupTextBox = _Window.FloatingControl().GetTextBox();

                    selBegin = popupTextBox.SelectionStart;
                    selLength = popupTextBox.SelectionLength;
                }

                UIMRvec rvec = _Window.Data as UIMRvec;
                // The rvec's focus selection is re-enabled unless the close comes from a
                // focus-during-measure path.
                if (rvec != null && !bFocusDuringMeasure)
                {
                    rvec.IsFocusSelectionEnabled = true;
                }
                _Window.Hide();

                _ParentControl.DataContext = rvec;
                // The parent text box is taken before _ParentControl is cleared, because the
                // selection is applied to it afterwards.
                TextBox parentTextBox = _ParentControl.GetTextBox();
                _ParentControl = null;
                _Window.Detach();
                DetachFocusPanelListener(rvec);

                if (btransferSelection)
                {
                    parentTextBox.SelectionStart = selBegin;
                    parentTextBox.SelectionLength = selLength;
                }
            }
            return true;
        }

        private void AttachFocusPanelListener(UIMItem rvecDataContext)
        {
            // The dialog's root panel is watched so that focus entering it while the window is
            // shown closes the window.
            if (rvecDataContext != null)
            {
                FrameworkElement panel = rvecDataContext.GetRoot().UI;
                if (panel != null)
                {
                    panel.PreviewGotKeyboardFocus += Panel_PreviewGotKeyboardFocus;
                }
            }
        }

        private void DetachFocusPanelListener(UIMItem rvecDataContext)
        {
            if (rvecDataContext != null)
            {
                FrameworkElement panel = rvecDataContext.GetRoot()?.UI;
                if (panel != null)
                {
                    panel.PreviewGotKeyboardFocus -= Panel_PreviewGotKeyboardFocus;
                }
            }
        }

        private void Panel_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //Panel_PreviewGotKeyboardFocus may be triggered by a new keyboard focus before the 
            //Parent.GetTextBox().GotKeyboard/RvecControl window is actually opened/visible. The
            //following code checks first if a _parent and window already exists and then if
            //the parent Rvec Control should get the focus as its real selection on apply.
                if (_Window != null && _ParentControl != null)
                {
                    var control = _Window.FloatingControl();
                    if (control != null && !control._ShouldApplyFocusSelection)
                    {
                        // Forced close that transfers the selection but leaves
                        // IsFocusSelectionEnabled unchanged.
                        Close(bForceClose: true, bFocusDuringMeasure: true, btransferSelection: true);
                    }
                }
        }

        /// <summary>
        /// True only while the activation notification is being fired from the window's Loaded
        /// handler.
        /// </summary>
        public bool DoRegister { get; private set; }

        public UInt64 WindowHandle
        {
            get
            {
                // Returns 0 when no window exists.
                if (_Window != null)
                    return (UInt64)_Window.Handle.ToInt64();
                else
                    return 0;
            }
        }

        private void _Window_Loaded(object sender, RoutedEventArgs e)
        {
            var txtbox = _Window.FloatingControl().GetTextBox();
            // The focus handlers go on the floating text box once the window has loaded and its
            // control exists.
            txtbox.PreviewLostKeyboardFocus += _Window_PreviewLostKeyboardFocus;
            txtbox.LostKeyboardFocus += RvecPopUpControler_LostKeyboardFocus;
            txtbox.LostFocus += RvecPopUpControler_LostFocus;

            UIMRvec rvec = _Window.Data as UIMRvec;
            if (rvec != null)
            {
                // Marks the rvec active, builds its default bindings and notifies the root that a
                // floating rvec became active.
                rvec.IsActive = true;
                rvec.CreateDefaultBindings();
                DoRegister = true;
                rvec.root_Fire_NotifyEvent(EUIMNotifyCode.FloatingRVECActiveIndication, rvec);
                DoRegister = false;
            }
        }

        /// <summary>
        /// Compares the process that owns the foreground window with this process; with no
        /// foreground window, the application counts as not active.
        /// </summary>
        private static bool ApplicationIsActivated()
        {
            IntPtr activatedHandle = NativeMethods.GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
            {
                return false;
            }

            int procId = Process.GetCurrentProcess().Id;
            int activeProcId;
            NativeMethods.GetWindowThreadProcessId(activatedHandle, out activeProcId);
            return activeProcId == procId;
        }
    }
}

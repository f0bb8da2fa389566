using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Hooks the WPF content that is hosted in the nested controls of a dockable window's child
    /// form, so that the content gets keyboard input itself.
    /// </summary>
    public static class DockableWindowChildAdapter
    {
        #region Message and Bit Code
        /// <summary>
        /// Win32 dialog-code flags and message numbers. The hook below returns 0x8F, which is
        /// arrows 1, tab 2, all keys 4, set-selection 8 and chars 128 combined.
        /// </summary>
        private const uint DLGC_WANTARROWS = 1;
        private const uint DLGC_WANTTAB = 2;
        private const uint DLGC_WANTALLKEYS = 4;
        private const uint DLGC_HASSETSEL = 8;
        private const uint DLGC_WANTCHARS = 128;
        private const uint WM_GETDLGCODE = 135;
        private const int GWL_STYLE = -16;
        private const long WS_CHILDWINDOW = 1073741824L;
        #endregion

        /// <summary>
        /// Set the hook to customize the KeyDown event of the Dockable Window Child.
        /// </summary>
        public static void AdaptToDockableWindow(Form childForm)
        {
            // Must run after the form's controls, and the WPF content inside them, have been
            // built; otherwise there is nothing to hook.
            SetDockableWindowChildEventHook(childForm);
        }

        /// <summary>
        /// Set the HwndSourceHook.
        /// </summary>
        private static void SetDockableWindowChildEventHook(Form childForm)
        {
            // A null form or a form with no controls is ignored quietly.
            if (childForm == null || childForm.Controls == null || childForm.Controls.Count <= 0)
            {
                return;
            }

            // Expects each top-level control to hold a child whose first control is an
            // ElementHost. Any other layout is skipped.
            foreach (var item in childForm.Controls)
            {
                // Skips entries that are not controls or that have no children, because
                // Controls[0] below needs at least one child.
                if (item is not Control || ((Control)item).Controls == null || ((Control)item).Controls.Count <= 0)
                {
                    continue;
                }

                Control ctrl1 = (Control)item;
                // Only the first child at each level is searched.
                Control ctrl = ctrl1.Controls[0];
                if (ctrl == null || ctrl.Controls == null || ctrl.Controls.Count <= 0)
                {
                    continue;
                }
                // "as" gives null when the control is not an ElementHost, so other hosts are left
                // unhooked.
                ElementHost curElementHost = ctrl.Controls[0] as ElementHost;
                if (curElementHost != null && curElementHost.Child != null)
                {
                    // FromVisual is null until the WPF child is connected to a window. In that
                    // case no hook is added.
                    HwndSource curHwndSource = PresentationSource.FromVisual(curElementHost.Child) as HwndSource;
                    if (curHwndSource != null)
                    {
                        // A hook is added on every call, so calling this twice for the same form
                        // adds the hook twice.
                        curHwndSource.AddHook(new HwndSourceHook(ChildHwndSourceHook));
                    }
                }
            }
        }

        /// <summary>
        /// Listen to the message of input key, to adjust the behavior of the panel content.
        /// </summary>
        /// <param name="hwnd">the window handle of this source.</param>
        /// <param name="msg">the message ID.</param>
        /// <param name="wParam">msg-specific information.</param>
        /// <param name="lParam">msg-specific information.</param>
        /// <param name="handled">set to true when the message is handled.</param>
        /// <returns>The dialog code for WM_GETDLGCODE, otherwise zero.</returns>
        private static IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The window asks for its dialog code; answering with all the want-key flags keeps
            // arrows, tab and characters in the WPF content instead of dialog navigation.
            if (msg == WM_GETDLGCODE)
            {
                // Marked handled so that the default answer does not override this code.
                handled = true;
                // 0x8F = 1 + 2 + 4 + 8 + 128, the five DLGC flags above.
                return new IntPtr(0x8F);
            }
            else
            {
                // All other messages keep handled false and pass on unchanged.
                return IntPtr.Zero;
            }
        }
    }
}

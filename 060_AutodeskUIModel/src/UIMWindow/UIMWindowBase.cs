/*
 * Base window that creates its native handle early, applies the HUD window style to it and exposes
 * the handle and the shared color theme. InitializeBase must run first, since Handle and
 * UpdateOwner both depend on the interop helper it creates.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Interop;

namespace Autodesk.UIModel.UIMWindow
{
    public class UIMWindowBase : Window, IThemeSupport
    {
        private WindowInteropHelper _Helper;

        public IntPtr Handle
        {
            get
            {
                return _Helper.Handle;
            }
        }

        public UIMColorTheme Theme
        {
            get
            {
                return UIMThemeManager.Instance.UIMTheme;
            }
        }

        public void InitializeBase()
        {
            _Helper = new WindowInteropHelper(this);
            AdjustHelper();
            AutomationProperties.SetName(this, "UIM Window");
        }

        private void AdjustHelper()
        {
            // EnsureHandle creates the Win32 window without showing it, so the style can be
            // applied before the first display.
            _Helper.EnsureHandle();
            WIN32Helper.AdjustHudWindowStyle(_Helper.Handle);
        }

        public void UpdateOwner(nint hParent)
        {
            // Does nothing before InitializeBase has run or when the parent handle is zero; after
            // a new owner is set, the style is applied again.
            if (_Helper == null || hParent.Equals(IntPtr.Zero))
            {
                return;
            }
            _Helper.Owner = hParent;
            AdjustHelper();
        }
    }
}

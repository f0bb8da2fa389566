// The dialog's colours: the theme mode that its settings keep (following the host's theme, or light or dark), the
// matching colour theme's dictionary on the window, and the title bar's dark mode.
using System;
using System.Windows;
using System.Windows.Interop;
using Autodesk.UIModel;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public enum FileDialogThemeMode
    {
        FollowApplication = 0,
        Light = 1,
        Dark = 2,
    }

    internal class FileDialogTheme
    {
        private readonly Window _Owner;
        private ResourceDictionary _ThemeResources;

        public FileDialogTheme(Window owner)
        {
            _Owner = owner;
        }

        public FileDialogThemeMode ThemeMode { get; set; }

        public UIModelColorThemeType ColorThemType
        {
            get
            {
                switch (ThemeMode)
                {
                    case FileDialogThemeMode.Light: return UIModelColorThemeType.LightTheme;
                    case FileDialogThemeMode.Dark: return UIModelColorThemeType.DarkTheme;
                    default: return UIMThemeManager.Instance.CurrentThemeType;
                }
            }
        }

        /// <summary>Puts the colour theme of the mode on the window (in place of one put before).</summary>
        public void InitializeThemeMode()
        {
            Reset();
            _ThemeResources = new ResourceDictionary { Source = UIMThemeManager.GetThemeFileUri(ColorThemType) };
            _Owner.Resources.MergedDictionaries.Add(_ThemeResources);
        }

        /// <summary>A dark theme gets a dark title bar.</summary>
        public void SetTitleBarColorMode()
        {
            IntPtr hwnd = new WindowInteropHelper(_Owner).Handle;
            if (hwnd != IntPtr.Zero)
            {
                int dark = ColorThemType == UIModelColorThemeType.DarkTheme ? 1 : 0;
                NativeMethods.DwmSetWindowAttribute(hwnd, NativeMethods.DWMWA_USE_IMMERSIVE_DARK_MODE, ref dark, sizeof(int));
            }
        }

        /// <summary>Takes the colour theme off the window.</summary>
        public void Reset()
        {
            if (_ThemeResources != null)
            {
                _Owner.Resources.MergedDictionaries.Remove(_ThemeResources);
                _ThemeResources = null;
            }
        }
    }
}

using System;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;

namespace Autodesk.iLogic.UI.Logger
{
    /// <summary>
    /// The iLogic log's dockable window of the host ("iLogic.LogWindow"), made with the rule browser; it shows when it
    /// was shown before (the host's saved window state, ShouldBeVisibleFunc) and a document is open.
    /// </summary>
    public static class LoggerDockableWindow
    {
        private const string InternalName = "iLogic.LogWindow";
        private static DockableWindow s_window;
        private static LogWindow s_logWindow;

        public static Application Application { get; set; }
        public static string ClientId { get; set; }
        public static Func<string, bool> ShouldBeVisibleFunc { get; set; }

        public static void EnsureCreated(bool documentIsOpen)
        {
            if (s_window != null || Application == null)
            {
                return;
            }

            DockableWindows windows = Application.UserInterfaceManager.DockableWindows;
            foreach (DockableWindow window in windows)
            {
                if (string.Equals(window.InternalName, InternalName, StringComparison.OrdinalIgnoreCase))
                {
                    s_window = window;
                }
            }
            s_window = s_window ?? windows.Add(ClientId, InternalName, "iLogic Log");
            s_logWindow = new LogWindow();
            s_window.AddChild(s_logWindow.Handle);
            s_logWindow.Visible = true;
            s_window.Visible = documentIsOpen && (ShouldBeVisibleFunc?.Invoke(InternalName) ?? false);
        }

        public static void SetFont(string fontName, int fontSize) => s_logWindow?.SetFont(fontName, fontSize);

        public static void UpdateTheme()
        {
            if (s_logWindow != null)
            {
                s_logWindow.BackColor = ThemeState.IsDarkTheme ? System.Drawing.Color.FromArgb(59, 68, 83) : System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>Lets go of the window (the add-in stops).</summary>
        public static void Release()
        {
            s_logWindow?.Dispose();
            s_logWindow = null;
            s_window = null;
        }
    }
}

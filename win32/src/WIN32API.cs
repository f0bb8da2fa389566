using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace win32
{
    /// <summary>
    /// Calls into user32 used by the UIA model, IDE and player.
    /// </summary>
    public static class WIN32API
    {
        [DllImport("user32.dll", EntryPoint = "GetGuiResources")]
        private static extern uint _GetGuiResources(IntPtr hProcess, uint uiFlags);

        /// <summary>
        /// Count of GUI handles of the current process: flags 0 gives GDI objects, 1 USER objects.
        /// </summary>
        public static uint GetGuiResources(uint flags)
        {
            using (var process = Process.GetCurrentProcess())
            {
                return _GetGuiResources(process.Handle, flags);
            }
        }

        /// <summary>
        /// Active window of the calling thread's message queue.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>
        /// Activates hWnd for the calling thread; returns the window that was active before.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);
    }
}

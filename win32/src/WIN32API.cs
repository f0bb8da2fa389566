using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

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

        public const int BM_GETCHECK = 0x00F0;
        public const uint CBS_OWNERDRAWFIXED = 0x0010;
        public const uint CBS_OWNERDRAWVARIABLE = 0x0020;
        public const int LVM_GETITEMCOUNT = 0x1004;
        public const int LVM_GETSELECTEDCOUNT = 0x1032;
        public const int TBM_GETPOS = 0x0400;
        public const int TBM_GETRANGEMIN = 0x0401;
        public const int TBM_GETRANGEMAX = 0x0402;
        public const int SW_HIDE = 0;

        private const int GWL_STYLE = -16;

        /// <summary>
        /// A point in screen coordinates.
        /// </summary>
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern bool EnumWindows(Win32Callback callback, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, Win32Callback callback, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool IsWindowEnabled(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int GetDlgCtrlID(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetClassNameW")]
        private static extern int _GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetWindowTextW")]
        private static extern int _GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetWindowTextLengthW")]
        private static extern int _GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
        private static extern int _GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint _GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        /// <summary>
        /// Sends a message whose lParam points at a structure: the structure goes in and comes back
        /// as the window filled it.
        /// </summary>
        public static IntPtr SendMessage<T>(IntPtr hWnd, int msg, int wParam, ref T lParam) where T : struct
        {
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            try
            {
                Marshal.StructureToPtr(lParam, buffer, false);
                IntPtr result = SendMessage(hWnd, msg, wParam, buffer);
                lParam = (T)Marshal.PtrToStructure(buffer, typeof(T));
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static string GetClassName(IntPtr hWnd)
        {
            var className = new StringBuilder(256);
            _GetClassName(hWnd, className, className.Capacity);
            return className.ToString();
        }

        /// <summary>
        /// The window's text: a top-level window's caption, a control's text.
        /// </summary>
        public static string GetWindowCaption(IntPtr hWnd)
        {
            var text = new StringBuilder(_GetWindowTextLength(hWnd) + 1);
            _GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        public static uint GetWindowStyle(IntPtr hWnd)
        {
            return unchecked((uint)_GetWindowLong(hWnd, GWL_STYLE));
        }

        public static int GetWindowProcessId(IntPtr hWnd)
        {
            _GetWindowThreadProcessId(hWnd, out uint processId);
            return (int)processId;
        }

        /// <summary>
        /// The top-level windows of the process (its id as a handle-sized value).
        /// </summary>
        public static List<IntPtr> FindWindowsOfInventor(IntPtr processId)
        {
            var windows = new List<IntPtr>();
            EnumWindows((hWnd, lParam) =>
            {
                if (GetWindowProcessId(hWnd) == processId.ToInt32())
                {
                    windows.Add(hWnd);
                }
                return true;
            }, IntPtr.Zero);
            return windows;
        }

        /// <summary>
        /// The top-level windows of the process whose caption holds the text.
        /// </summary>
        public static IntPtr[] FindWindowsWithText(IntPtr processId, string text)
        {
            return FindWindowsOfInventor(processId).FindAll(hWnd => GetWindowCaption(hWnd).Contains(text)).ToArray();
        }

        /// <summary>
        /// Moves the mouse pointer to the point on the screen (through WinForms, which sets it with the
        /// system's own call, on mono under X too).
        /// </summary>
        public static void SetCursorPosition(POINT point)
        {
            System.Windows.Forms.Cursor.Position = new System.Drawing.Point(point.X, point.Y);
        }
    }
}

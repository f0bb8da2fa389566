/*
 * Declares two user32 functions: one returns the handle of the foreground window, and the other
 * finds the thread and process that own a given window handle.
 */
namespace Autodesk.UIModel.FloatingRvec
{
    using System;
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// The return value is the owning thread's id. The process id comes back through the out
        /// parameter.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern int GetWindowThreadProcessId(IntPtr handle, out Int32 processId);
    }
}

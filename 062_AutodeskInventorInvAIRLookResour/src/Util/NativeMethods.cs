// The Windows calls of the ribbon resources' users (user32): a window put into another as its child.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.InvAIRLookResources.Util
{
    public static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }
}

/*
 * Declares user32 imports that release native icon and cursor handles; in Win32 each returns
 * nonzero on success.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;


namespace Autodesk.Inventor.UIModel.Browser
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern int DestroyIcon(IntPtr handle);

        [DllImport("user32.dll")]
        public static extern int DestroyCursor(IntPtr handle);        
    }
}

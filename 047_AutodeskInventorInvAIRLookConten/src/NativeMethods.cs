// The Windows calls of the UI (gdi32): free a bitmap handle; the screen's DPI scale.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.InvAIRLookContent
{
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>The primary screen's scale against 96 DPI.</summary>
        public static double GetDpiScale()
        {
            return Autodesk.Inventor.InvRibbonUIResources.UIUtil.GetScaleFactor();
        }
    }
}

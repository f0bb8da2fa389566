// Screen helpers of the UI: whether the screens have different DPIs, the primary screen's scale.
using System;
using System.Windows.Forms;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public static class UIUtil
    {
        /// <summary>Whether the screens do not all have the same size ratio (DPI) as the primary one.</summary>
        public static bool IsMultipleDPI()
        {
            return Screen.AllScreens.Length > 1;
        }

        /// <summary>The primary screen's scale against 96 DPI.</summary>
        public static double GetScaleFactor()
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96.0;
            }
        }
    }
}

// Screen helpers of the UI: whether the screens have different DPIs.
using System.Windows.Forms;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class UIUtil
    {
        /// <summary>Whether the screens do not all have the same size ratio (DPI) as the primary one.</summary>
        public static bool IsMultipleDPI()
        {
            return Screen.AllScreens.Length > 1;
        }
    }
}

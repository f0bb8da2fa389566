/*
 * Hosts WPF content in WinForms. Each time a window handle is created, it names the root visual of
 * the child's HwndSource "elementHost" for UI Automation, and skips naming when FromVisual returns
 * null.
 */
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Forms.Integration;
using Autodesk.iLogic.CommonUI.Utility;

namespace Autodesk.iLogic.CommonUI.UI
{
    public class CommonElementHost : ElementHost
    {
        public CommonElementHost()
        {
            HandleCreated += (sender, e) =>
                {
                    // name ElementHost for accessibility
                    HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(Child);
                    if (hwndSource != null)
                        AutomationProperties.SetName(hwndSource.RootVisual, "elementHost");
                };
        }
    }
}

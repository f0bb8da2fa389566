// Stand-in for the ribbon control library: where an executed item sits.
namespace Autodesk.Windows
{
    public enum RibbonItemHost
    {
        Ribbon,
        QAT,
        AppFileBrowser,
        ControlMimicTextBoxMenu,
        ControlMimicContextMenu
    }
}

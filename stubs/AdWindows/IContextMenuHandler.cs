// Stand-in for the ribbon control library: what fills the ribbon's context menu when it opens and cleans it when it closes.
namespace Autodesk.Internal.Windows
{
    public interface IContextMenuHandler
    {
        void RibbonControl_ContextMenuOpened(object sender, RibbonContextMenuEventArgs e);

        void RibbonControl_ContextMenuClosed(object sender, RibbonContextMenuEventArgs e);
    }
}

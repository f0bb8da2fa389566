// Stand-in for the ribbon control library: what fills the ribbon's context menu.
namespace Autodesk.Internal.Windows
{
    public interface IContextMenuHandler
    {
    }
}

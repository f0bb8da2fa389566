// Stand-in for the ribbon control library: the application menu's window content, with its menu (a WPF control; nothing is drawn here).
namespace Autodesk.Windows
{
    public class MenuControl : System.Windows.Controls.Control
    {
        public System.Windows.Controls.ContextMenu Menu { get; } = new System.Windows.Controls.ContextMenu();
    }
}

// Stand-in for the CAD host's API: activating a browser pane (the only one: nothing changes).
namespace Inventor
{
    public partial class BrowserPaneObject
    {
        public void Activate()
        {
        }
    }
}

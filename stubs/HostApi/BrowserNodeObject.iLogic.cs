// Stand-in for the CAD host's API: a browser node's visibility (nothing is drawn: the flag is kept); the host's own
// nodes are not deleted.
namespace Inventor
{
    public partial class BrowserNodeObject
    {
        public bool Visible { get; set; } = true;

        public void Delete()
        {
        }
    }
}

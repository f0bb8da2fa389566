// Stand-in for the CAD host's API: a browser node is expanded or not (nothing is drawn: it only keeps the flag).
namespace Inventor
{
    public partial class BrowserNodeObject
    {
        public bool Expanded { get; set; }
    }
}

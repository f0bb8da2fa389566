// Stand-in for the CAD host's API: how many browser panes a document has and the active one (its model browser).
namespace Inventor
{
    using System.Linq;

    public partial class BrowserPanesObject
    {
        public int Count => this.Cast<object>().Count();
        public BrowserPane ActivePane => this.Cast<BrowserPane>().FirstOrDefault();
    }
}

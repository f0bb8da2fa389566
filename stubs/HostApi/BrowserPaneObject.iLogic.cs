// Stand-in for the CAD host's API: a browser pane's internal name (the model browser's, by the document's kind); the
// model browser is the host's and is not deleted.
namespace Inventor
{
    public partial class BrowserPaneObject
    {
        public string InternalName => ((BrowserPanesObject)((Document)Parent).BrowserPanes).ModelBrowserName;

        public void Delete()
        {
        }
    }
}

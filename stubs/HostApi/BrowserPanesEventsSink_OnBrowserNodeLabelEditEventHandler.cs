// Stand-in for the CAD host's API: the handler of the browser panes events event OnBrowserNodeLabelEdit.
namespace Inventor
{
    public delegate void BrowserPanesEventsSink_OnBrowserNodeLabelEditEventHandler(object BrowserNodeDefinition, string NewLabel, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}

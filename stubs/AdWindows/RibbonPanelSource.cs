// Stand-in for the ribbon control library: the content of a panel, with the panel's id and title.
namespace Autodesk.Windows
{
    public class RibbonPanelSource
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string KeyTip { get; set; }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public RibbonItem FindItem(string id)
        {
            return RibbonItemSearch.Find(Items, id, true);
        }
    }
}

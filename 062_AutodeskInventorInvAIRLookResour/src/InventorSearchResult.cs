// A command found by the host's ribbon search: the ribbon item it found.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InventorSearchResult : Autodesk.Internal.Windows.SearchResult
    {
        public Autodesk.Windows.RibbonItem Item { get; set; }

        /// <summary>The split button that holds the item, when it sits in one.</summary>
        public InvFlowRibbonSplitButton HostSplitButton { get; set; }

        /// <summary>Where the item sits: its tab and panel.</summary>
        public string Location { get; set; }

        /// <summary>The status text that a result shows: its location once shown.</summary>
        public static string StatusText { get; private set; }

        public void ShowLocation()
        {
            StatusText = Location;
        }
    }
}

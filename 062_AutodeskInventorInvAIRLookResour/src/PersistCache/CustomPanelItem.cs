// A command (or separator) of a tab's custom panel: its id, large button, text shown, where it came from.
namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class CustomPanelItem
    {
        public string Id { get; set; }

        public bool IsSeparator { get; set; }

        public bool ShowLargeButton { get; set; }

        public bool ShowText { get; set; }

        public InvFlowRibbonItemHost.InvFlowRibbonItemHostBase OriginalItemHost { get; set; }
    }
}

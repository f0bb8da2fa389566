// Stand-in for the CAD host's API: a ribbon panel and its controls.
namespace Inventor
{
    public interface RibbonPanel
    {
        string InternalName { get; }
        CommandControls CommandControls { get; }
        string DisplayName { get; }
        CommandControls SlideoutControls { get; }
        string SlideOutKeyTip { get; set; }
        void Reposition(string TargetPanelInternalName, bool InsertBeforeTargetPanel);
        void Delete();
    }
}

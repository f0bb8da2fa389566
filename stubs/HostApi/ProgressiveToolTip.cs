// Stand-in for the CAD host's API: the extended tooltip of a button.
namespace Inventor
{
    public interface ProgressiveToolTip
    {
        bool IsProgressive { get; set; }
        string Title { get; set; }
        string Description { get; set; }
        string ExpandedDescription { get; set; }
    }
}

// Stand-in for the CAD host's API: holds a button's extended tooltip.
namespace Inventor
{
    public class ProgressiveToolTipObject : ProgressiveToolTip
    {
        public bool IsProgressive { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ExpandedDescription { get; set; }
    }
}

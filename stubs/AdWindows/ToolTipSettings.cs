// Stand-in for the ribbon control library: the tooltips' settings, kept as set.
namespace Autodesk.Windows
{
    public class ToolTipSettings
    {
        public bool IsEnabled { get; set; } = true;

        public bool IsProgressiveDisplayEnabled { get; set; } = true;

        public int InitialShowDelay { get; set; } = 1000;

        public int ProgressiveDisplayDelay { get; set; } = 2000;
    }
}

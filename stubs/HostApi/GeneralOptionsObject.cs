// Stand-in for the CAD host's API: the general options, in memory.
namespace Inventor
{
    public class GeneralOptionsObject : GeneralOptions
    {
        public string TextAppearance { get; set; } = "Tahoma";
        public int TextSize { get; set; } = 8;
        public bool Show3DIndicator { get; set; } = true;
        public bool ShowCommandPromptTooltips { get; set; } = true;
    }
}

// Stand-in for the CAD host's API: the host's general options (its UI font).
namespace Inventor
{
    public interface GeneralOptions
    {
        string TextAppearance { get; set; }
        int TextSize { get; set; }
        bool Show3DIndicator { get; set; }
        bool ShowCommandPromptTooltips { get; set; }
    }
}

// Stand-in for the CAD host's API: the host's themes and their colours.
namespace Inventor
{
    public interface ThemeManager
    {
        Theme ActiveTheme { get; }
        Color GetComponentThemeColor(string ComponentName);
    }
}

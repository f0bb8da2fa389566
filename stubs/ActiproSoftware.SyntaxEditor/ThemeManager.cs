// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the theme of the editor's controls, by name.
namespace ActiproSoftware.Windows.Themes
{
    public static class ThemeManager
    {
        public static bool AreNativeThemesEnabled { get; set; }

        public static string CurrentTheme { get; set; } = "Aero";
    }
}

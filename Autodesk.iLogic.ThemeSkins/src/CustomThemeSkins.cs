using System.Drawing;
using DevExpress.Skins;

namespace Autodesk.iLogic.ThemeSkins
{
    /// <summary>
    /// The light and dark skins of iLogic's dialogs, matching the host's light and dark themes.
    /// </summary>
    public static class CustomThemeSkins
    {
        public static string DarkThemeName => "iLogic Dark";

        public static string LightThemeName => "iLogic Light";

        public static void Register()
        {
            SkinManager.Default.RegisterSkin(new Skin(LightThemeName,
                Color.FromArgb(238, 238, 238), Color.FromArgb(60, 60, 60), Color.White, Color.Black));
            SkinManager.Default.RegisterSkin(new Skin(DarkThemeName,
                Color.FromArgb(46, 52, 64), Color.FromArgb(245, 245, 245), Color.FromArgb(44, 52, 64), Color.FromArgb(245, 245, 245)));
        }
    }
}

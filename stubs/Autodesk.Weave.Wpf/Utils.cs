// Stand-in for the Weave WPF theming library: a theme is a background and a foreground colour given to the element.
namespace Autodesk.Weave.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static class Utils
    {
        public enum ThemeId
        {
            Light,
            Dark,
            LightGray,
            DarkGray,
        }

        public static void ApplyTheme(this FrameworkElement element, ThemeId theme)
        {
            bool dark = theme == ThemeId.Dark || theme == ThemeId.DarkGray;
            Color background = theme switch
            {
                ThemeId.Dark => Color.FromRgb(0x3B, 0x44, 0x53),
                ThemeId.DarkGray => Color.FromRgb(0x4A, 0x4A, 0x4A),
                ThemeId.LightGray => Color.FromRgb(0xEE, 0xEE, 0xEE),
                _ => Colors.White,
            };
            element.Resources[SystemColors.WindowBrushKey] = new SolidColorBrush(background);
            element.Resources[SystemColors.WindowTextBrushKey] = new SolidColorBrush(dark ? Colors.White : Colors.Black);
            if (element is Control control)
            {
                control.Background = new SolidColorBrush(background);
                control.Foreground = new SolidColorBrush(dark ? Colors.White : Colors.Black);
            }
        }

        public static void ApplyControlStyles(this FrameworkElement element)
        {
            System.Windows.Documents.TextElement.SetFontFamily(element, new FontFamily("Segoe UI"));
            System.Windows.Documents.TextElement.SetFontSize(element, 12.0);
        }
    }
}

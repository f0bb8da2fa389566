/*
 * Modal information dialog themed to match the host. Callers fill in its title and message text
 * before calling ShowDialog. Escape or the close button closes it, and its hyperlink opens help
 * topic 2.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Autodesk.Weave.Wpf;

namespace SharedViews
{
    public partial class GeneralDialog : Window
    {
        public GeneralDialog()
        {
            // Uses the dark theme whenever the active theme name contains "Dark", case included;
            // every other name gets the light theme, applied before InitializeComponent builds the
            // controls.
            bool isDarkTheme = SharedViewsAddInServer.Instance.InventorApplication.ThemeManager.ActiveTheme.Name.Contains("Dark");
            Utils.ApplyTheme(this, isDarkTheme ? Utils.ThemeId.DarkGray : Utils.ThemeId.LightGray);
            Utils.ApplyControlStyles(this);
            InitializeComponent();

            Icon icon = SystemIcons.Information;
            MesssageIcon.Source = ToImageSource(icon);
            PreviewKeyDown += new KeyEventHandler(GeneralDialog_HandleEsc);
        }

        private void GeneralDialog_HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            SharedViewsAddInServer.Instance.LaunchHelp(2);
        }

        public ImageSource ToImageSource(Icon useThisIcon)
        {
            // Converts the icon to a GDI bitmap handle and wraps it as a WPF BitmapSource at full
            // size.
            return Imaging.CreateBitmapSourceFromHBitmap(useThisIcon.ToBitmap().GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Code-behind for a modal dialog with two links that open fixed pages in the browser and an image
 * link that asks the host to play a video. This dialog sends no usage events.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.IPC.ADP;
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvPopupTol
{
    /// <summary>
    /// Interaction logic for PopupUpchain.xaml
    /// </summary>
    public partial class PopupUpchain : Window
    {
        private bool Screen { get; set; } = false;

        public PopupUpchain()
        {
            InitializeComponent();
        }
        private void RequestDemo_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://www.vendor.example/en/products/upchain/request-demo") { UseShellExecute = true });
        }

        private void LearnMore_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://www.vendor.example/products/upchain/overview") { UseShellExecute = true });
        }

        private void ImageLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Like the video link in PopupTol, the host is asked only until it first replies true,
            // and the flag resets with each new dialog.
            if (!Screen)
            {
                Screen = InvPopUtil.Term.OpenUpchainVideoDialog();
            }
        }
    }
}

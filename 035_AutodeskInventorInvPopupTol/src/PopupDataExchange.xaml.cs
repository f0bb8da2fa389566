/*
 * Code-behind for a modal dialog whose buttons and links open pages in the system browser and
 * close the window. Before opening a page, clicks from two controls are reported through
 * ADPNotifyEvent, which sends a usage event only when reporting is enabled.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.IPC.ADP;
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvPopupTol
{
    /// <summary>
    /// Interaction logic for PopupDataExchange.xaml
    /// </summary>
    public partial class PopupDataExchange : Window
    {

        public PopupDataExchange()
        {            
            InitializeComponent();
        }

        private void Download_ButtonClick(object sender, RoutedEventArgs e)
        {
            this.ADPNotifyEvent("AGotoAppStoreAccount");
            // UseShellExecute lets the shell open the address in the default browser, where
            // running it as a program file would fail.
            Process.Start(new ProcessStartInfo("https://apps.vendor.example/Detail/Index?id=APP_ID_PLACEHOLDER&appLang=en&os=Win64") { UseShellExecute = true });
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImageLink_NavigateDX(object sender, RequestNavigateEventArgs e)
        {
            this.ADPNotifyEvent("AGotoConnectorPage");
            Process.Start(new ProcessStartInfo("https://help.vendor.example/view/DATAEXCHANGE/ENU/?guid=connector_overview") { UseShellExecute = true });
        }

        private void Link_Clicked(object sender, RequestNavigateEventArgs e)
        {
            // Opens whatever address the hyperlink declares. Handled stops WPF from also trying to
            // navigate.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void ADPNotifyEvent(string controlName)
        {
            // Each event carries one entry, mapping ALinkClicked to the name of the control
            // clicked.
            System.Collections.Generic.IDictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            dictionary.Add("ALinkClicked", controlName);
            // When reporting is not enabled, the dictionary is built and then dropped with nothing
            // sent.
            if (ADPEnableState.Enabled == ADPUtility.EnableState)
            {
                ADPUtility.SendADPComponentFacet("WTAExpermimentDialogClick", dictionary);
            }
        }
    }
}

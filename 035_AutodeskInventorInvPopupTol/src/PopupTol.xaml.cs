/*
 * Code-behind for a modal dialog that reports each click as a usage event, then opens a page, asks
 * the host for a help topic, or asks the host to play a video. The host requests go through
 * InvPopUtil.Term, so the factory must already have created the term.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.IPC.ADP;
using Autodesk.InventorBuilder;

namespace Autodesk.Inventor.InvPopupTol
{
    public partial class PopupTol : Window
    {
        /// <summary>
        /// Set once the host confirms it opened the video; lasts only for this dialog instance.
        /// </summary>
        private bool screen = false;

        public PopupTol()
        {
            InitializeComponent();
        }

        public void OnClick1(object sender, RoutedEventArgs e)
        {
            this.ADPNotifyEvent("AGotoMyAccount");
            Process.Start(new ProcessStartInfo("https://short.vendor.example/myaccount") { UseShellExecute = true });
        }

        public void OnClick2(object sender, RoutedEventArgs e)
        {
            this.ADPNotifyEvent("AFreeTrial");
            Process.Start(new ProcessStartInfo("https://short.vendor.example/freetrial") { UseShellExecute = true });
        }

        void Link_Clicked(object sender, RequestNavigateEventArgs e)
        {
            this.ADPNotifyEvent("ALearnMore");
            String linkpath = "tooltip_AppShowTolAdvisorInfoCmd.htm";
            // The help topic is fixed here, not taken from the hyperlink, and is shown by the
            // host.
            InvPopUtil.Term.ShowHelp(linkpath);
            e.Handled = true;
        }

        void popupOpen(object sender, RequestNavigateEventArgs e)
        {
            this.ADPNotifyEvent("APlayVideo");

            // A false reply leaves the flag unset, so the next click asks again. After a true
            // reply, later clicks only send the usage event.
            if (!this.screen)
            {
                this.screen = InvPopUtil.Term.OpenTolVideoDialog();
            }
        }

        private void ADPNotifyEvent(string controlName)
        {
            System.Collections.Generic.IDictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            dictionary.Add("ALinkClicked", controlName);
            if (ADPEnableState.Enabled == ADPUtility.EnableState)
            {
                ADPUtility.SendADPComponentFacet("WTAExpermimentDialogClick", dictionary);
            }
        }
    }
}

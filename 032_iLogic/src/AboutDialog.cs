/*
 * Fills the About dialog's labels once, at construction: the version text comes from resources,
 * while the build number, file date and path all come from the running assembly. The support link
 * text is shown in the dialog and, when clicked, is passed to ProcessUtility.StartProcess. Help is
 * set up twice with the same topic, once on the form's help provider and once on the help button.
 * The OK button is also the cancel button, so Escape closes the dialog.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Common.Utility;
using Microsoft.VisualBasic.CompilerServices;
using iLogic.My.Resources;

namespace iLogic
{
    [DesignerGenerated()]
    internal partial class AboutDialog
        : CommonModalDialog
    {

        public AboutDialog()
        {
            // Must run first, because the help provider and labels used below are null until it
            // creates them.
            InitializeComponent();
            // Setup HelpProvider
            HelpProvider1.HelpNamespace = iLogicDirectories.HelpPath;
            HelpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            HelpProvider1.SetHelpKeyword(this, "About_iLogic.htm");
            TheHelpButton.SupportLightThemeOnly();
            TheHelpButton.HelpTopic = "About_iLogic.htm";

            // Set other labels
            versionLabel.Text = StringsA1.VersionILogic;
            buildLabel.Text = AssemblyVersion.ToString();
            // The date part uses the current culture's short date pattern, so the same file date
            // shows differently under different regional settings.
            buildDateLabel.Text = AssemblyModificationTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            adskLinkLabel.Text = StringsA1.SupportURL;
            pathLabel.Text = MainAssemblyPath;

            // Set OK to escape
            this.CancelButton = this.OkButton;
        }

        #region Additional AssemblyInfo Functions

        private static Version AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        private static DateTime AssemblyModificationTime
        {
            get
            {
                // This is the last write time of the assembly file on disk, in local time, rather
                // than a value stored inside the assembly.
                return System.IO.File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
            }
        }

        private static string MainAssemblyPath
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        #endregion

        private void adskLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProcessUtility.StartProcess(StringsA1.SupportURL);
        }

        
    }
}

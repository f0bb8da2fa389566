using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.AutodeskInventor.StyleManager
{
    public static class Utilities
    {
        /// <summary>The language the dialogs are shown in: the user's UI language.</summary>
        public static string CurrentLocaleName => CultureInfo.CurrentUICulture.Name;

        /// <summary>The help file beside the program.</summary>
        public static string HelpFileName => Path.Combine(Path.GetDirectoryName(typeof(Utilities).Assembly.Location), "StyleLibraryManager.chm");

        /// <summary>
        /// The string strName from resources with {0}..{2} filled from the items; strName itself
        /// when the resources lack it.
        /// </summary>
        public static string SafeLoadString(ref ResourceManager resources, ref string strName, ref string item0, ref string item1, ref string item2)
        {
            try
            {
                string text = resources.GetString(strName);
                return text == null ? strName : string.Format(text, item0, item1, item2);
            }
            catch (Exception)
            {
                return strName;
            }
        }

        public static void DisplayHelpTopic(ref string helpFileName, ref string topic)
        {
            Help.ShowHelp(null, helpFileName, HelpNavigator.Topic, topic);
        }
    }
}

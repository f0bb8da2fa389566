using System.Windows.Forms;
using Inventor;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Opens iLogic help topics in the host's help viewer.
    /// </summary>
    public static class HelpUtility
    {
        /// <summary>
        /// Shows a topic of the help at helpPath; the host's viewer owns the window, so parent takes no part.
        /// </summary>
        public static void ShowHelpTopic(HelpManager helpManager, string helpPath, string topic, Control parent)
        {
            helpManager.DisplayHelpTopic(helpPath, topic);
        }

        /// <summary>Shows a topic of the iLogic help (<see cref="iLogicDirectories.HelpPath"/>).</summary>
        public static void ShowHelpTopic(HelpManager helpManager, string topic, Control parent = null)
        {
            ShowHelpTopic(helpManager, iLogicDirectories.HelpPath, topic, parent);
        }
    }
}

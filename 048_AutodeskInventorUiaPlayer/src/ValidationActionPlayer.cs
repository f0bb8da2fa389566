/*
 * Decides whether and how validation actions that dump property panels are played. CanPlay accepts
 * only PropertyPanelXmlValidation, and holds it back while the top command panel exists with data
 * but is not fully initialized. Play then dumps every command panel into its own
 * PropertyPanelElementCollection.
 */
using System.Windows;
using System.Windows.Automation;
using UIAutomationClient;

using Autodesk.Inventor.UiaIDE;
using Autodesk.Inventor.UiaModel;

using Autodesk.UIModel;

namespace Autodesk.Inventor.UiaPlayer
{
    class ValidationActionPlayer
    {

        public static bool CanPlay(UserActionBase action, UserActionContext ctx)
        {
            if (action is PropertyPanelXmlValidation)
            {
                var cmdParams = CmdPanel.PeekCmdPanel();
                return
                    (cmdParams == null) ||
                    (cmdParams.CmdPanelData == null) ||
                        cmdParams.IsDialogFullyInitialized;
            }

            // Every other action type is reported as not playable here.
            return false;
        }
        #region internal class methods

        public static void Play(ActionValidation action)
        {
         
            // Other ActionValidation types fall through and do nothing; a null panel array also
            // ends the call with nothing dumped.
            if (action is PropertyPanelXmlValidation)
            {
                CmdPanel[] cmdPanels = CmdPanel.GetCmdPanels();
                if (cmdPanels != null)
                {
                    foreach (var cmdPanel in cmdPanels)
                    {
                        var ppElementCollection = new PropertyPanelElementCollection();
                        ppElementCollection.DumpCollection(cmdPanel.CmdPanelData);
                    }
                }
                return;
            }
            
        }

        #endregion

    }
}

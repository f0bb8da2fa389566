using System.Windows;
using System.Windows.Interop;
using Autodesk.Inventor.IPC;
using Autodesk.UIModel;
using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>The host window of a command panel: the panel is its content; a panel already hosted keeps its window.</summary>
    internal class InvCmdPanelHost
    {
        private InvCmdPanelHost(HwndSource source)
        {
            WndSource = source;
        }

        public HwndSource WndSource { get; private set; }

        public static InvCmdPanelHost HostIt(CmdPanel cmdPanel, string dialogName)
        {
            if (cmdPanel.Host != null)
            {
                return new InvCmdPanelHost(cmdPanel.Host);
            }
            HwndSource source = InterOper.CreateHostWindow(dialogName);
            source.SizeToContent = SizeToContent.Manual;
            source.RootVisual = cmdPanel;
            return new InvCmdPanelHost(source);
        }
    }
}

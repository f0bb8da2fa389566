namespace Autodesk.UIModel.Util
{
    //The panel host passes a CmdPanel over the boundary, and a panel helper is created to handle the panel life circle.
    //But the panel host tends to add panels directly rather than creating them through the panel helper factory.
    //So, we have ICmdPanelHelper and WPFCmdPanelHelper to intercept the panel creation process, and exchange info with panel host based on intercepted panel.
    public interface ICmdPanelHelper
    {
        //Hook Panel's close event to dispose itself
        void HookPanelEvents(CmdPanel panel);
    }
}

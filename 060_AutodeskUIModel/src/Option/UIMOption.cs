/*
 * Extension methods that read and write the option version kept on a command panel.
 */
namespace Autodesk.UIModel.Option
{
    public static class UIMOption
    {
        public static int GetVersion(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.OptionVersion;
        }
        public static void SetVersion(this UIMCmdPanel cmdPanel, int version)
        {
            cmdPanel.OptionVersion = version;
        }
    }
}

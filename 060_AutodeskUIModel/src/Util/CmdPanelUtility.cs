/*
 * Holds one process-wide ICmdPanelHelper that callers set and read.
 */
namespace Autodesk.UIModel.Util
{
    public class CmdPanelUtility
    {
        public static ICmdPanelHelper Helper { get; set; }
    }
}

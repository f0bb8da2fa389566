/*
 * Records a command panel using only the fields its base attribute type collects.
 */
using Autodesk.UIModel;
namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMCmdPanelAttributes : UIMComplexItemAttributes
    {
        public UIMCmdPanelAttributes(): base() { }
        public UIMCmdPanelAttributes(UIMCmdPanel cmdPanel): base(cmdPanel) { }
    }
}

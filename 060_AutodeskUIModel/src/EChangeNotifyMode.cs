/*
 * Immediate or delayed change notification; UIMCombobox delays it during each wheel step.
 */
namespace Autodesk.UIModel
{
    public enum EChangeNotifyMode
    {
        Immediate = 0,
        Delay = 1
    }
}

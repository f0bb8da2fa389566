/*
 * Declares the callback that sends a notification code and item, plus an optional command item and
 * output, to a target.
 */
namespace Autodesk.UIModel
{
    public interface UIMCmdTarget
    {
        bool fire_NotifyEvent(
            EUIMNotifyCode code,
            UIMItem item,
            UIMItem cmdItem = null,
            UIMNotifyEventOutputBase output = null);
    }
}

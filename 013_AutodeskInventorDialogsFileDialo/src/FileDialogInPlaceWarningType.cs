// The warning that a navigation result carries (its number comes from the browser); once ignored it stays off.
namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public enum FileDialogInPlaceWarningType
    {
        eNoWarning = 0,
        eIgnoreWarning = -1,
    }
}

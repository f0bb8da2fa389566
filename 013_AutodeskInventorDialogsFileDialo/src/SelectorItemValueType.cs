// What a drop-down's entries carry as their value, as the host sends it.
namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public enum SelectorItemValueType
    {
        eInt = 0,
        eString = 1,
    }
}

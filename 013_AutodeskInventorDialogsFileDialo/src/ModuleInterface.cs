// The file dialog module's entry: 047's start calls it; it registers the file dialog's comm term with the IPC layer.
namespace Autodesk.Inventor.Dialogs
{
    public static class ModuleInterface
    {
        /// <summary>Creating the factory registers it with the IPC layer. The instance needs no reference.</summary>
        public static bool Initialize()
        {
            new FileDialog.FileDialogTermFactory();
            return true;
        }
    }
}

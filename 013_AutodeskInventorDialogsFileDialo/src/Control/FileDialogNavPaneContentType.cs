// What the browser's navigation pane shows; the numbers are those that the settings file keeps.
namespace Autodesk.Inventor.Dialogs.FileDialog.Control
{
    public enum FileDialogNavPaneContentType
    {
        WorkspaceNavigationContent = 1,
        WindowsNavigationContent = 2,
    }
}

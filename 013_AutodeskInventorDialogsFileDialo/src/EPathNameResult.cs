// What resolving a typed path or file name gave; OK is zero, every other value is shown by FileDialogErrorHandler.
namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public enum EPathNameResult
    {
        OK = 0,
        InvalidFileNameChar,
        DirectoryDoesNotExist,
        FilePathDoesNotExist,
        FileDoesNotExist,
        FileAlreadyExists,
        FileNameIsReserved,
        CannotOpenLocation,
        NetworkNotAccessible,
        LinkTargetNotAccessible,
    }
}

// The groups of the dialog's controls whose data the host gives and takes (category 0 is the dialog's own controls).
namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public enum FileDialogControlCategory
    {
        /// <summary>The file type's options below the browser.</summary>
        eOptionsControl = 1,
        /// <summary>The buttons that the host adds for its own commands (export preview, more options).</summary>
        eExtensionControl = 2,
    }
}

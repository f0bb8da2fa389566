// Stand-in for the electrical catalog's shared controls: its messages. The program that hosts the catalog registers
// its own dialog host (constructing one makes it the current host), which shows the catalog's specific messages in
// the program's style; the plain errors, warnings and notes the library shows itself, in a message box.
namespace Autodesk.Electrical.SharedControl
{
    using System;
    using System.Windows.Forms;

    public abstract class TaskDialogHost
    {
        /// <summary>Separates the parts of a message (e.g. new entry and catalog entry).</summary>
        public const char _msgDelimeter = '|';

        private static TaskDialogHost s_host;

        protected TaskDialogHost()
        {
            s_host = this;
        }

        public enum TaskDialogType
        {
            ERROR,
            WARNING,
            INFORMATION,
            DuplicateEntryAdded,
            MissingRequiredField,
            FileCorrupt,
            ConfirmAssociation,
            FileNotInSearchPath,
            MSAccessDBPathInvalid,
            MSAccessCorrupted,
            MSAccessDbEngineMissing,
            UnableToOpenWeblink,
            EntryInvalidCharacter,
            EntryInvalidCharacterEdit,
            EntryInvalidCharacterGeneral,
            WPCMissingPins,
            InvalidHierChars,
            InvalidTermChars,
            InvalidHarnessPart,
            InvalidCopyCommand,
            InvalidDbAuthentication,
            InvalidDb,
            DbInaccessibleError,
            ConnectionError,
            SQLDBPermissionDenied,
            SQLGenericError,
            MissingCableProperties
        }

        /// <summary>Shows the message; returns the button pressed (the message box's DialogResult values).</summary>
        public static int Popup(IntPtr hWndParent, string message, TaskDialogType type)
        {
            if (type <= TaskDialogType.INFORMATION || s_host == null)
            {
                MessageBoxIcon icon = type == TaskDialogType.WARNING ? MessageBoxIcon.Warning
                    : type == TaskDialogType.INFORMATION ? MessageBoxIcon.Information : MessageBoxIcon.Error;
                return (int)MessageBox.Show(message, icon.ToString(), MessageBoxButtons.OK, icon);
            }
            return s_host.PopupInternal(hWndParent, message, type);
        }

        protected abstract int PopupInternal(IntPtr hWndParent, string message, TaskDialogType type);
    }
}

/*
 * Maps path-result codes to a resource message, a MessageBox icon and a button set, and either
 * shows the message at once or stores it as the last error for a later prompt. Codes not in the
 * table fall back to the first row; callers detect this by comparing the returned ErrorCode and
 * then show nothing. The last-error state is static and shared by every caller, so each SetError
 * overwrites the previous one.
 */
using System.Windows;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    static class FileDialogErrorHandler
    {
        /// <summary>
        /// Starts as OK, so PromptLastError shows nothing until SetError has recorded a mapped
        /// code.
        /// </summary>
        static private EPathNameResult _LastErrorCode = EPathNameResult.OK;
        static private string _LastErrorMsg = string.Empty;

        /// <summary>
        /// In every row the resource key equals the code. FileAlreadyExists is the only row with
        /// Yes/No buttons, so only its caller can get a Yes or No answer back.
        /// </summary>
        static private (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button)[] ErrorMessages = new (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button)[]
        {
            (EPathNameResult.InvalidFileNameChar, EPathNameResult.InvalidFileNameChar, MessageBoxImage.Warning, MessageBoxButton.OK),
            (EPathNameResult.DirectoryDoesNotExist, EPathNameResult.DirectoryDoesNotExist, MessageBoxImage.Error, MessageBoxButton.OK),
            (EPathNameResult.FilePathDoesNotExist, EPathNameResult.FilePathDoesNotExist, MessageBoxImage.Warning, MessageBoxButton.OK),
            (EPathNameResult.FileDoesNotExist, EPathNameResult.FileDoesNotExist, MessageBoxImage.Warning, MessageBoxButton.OK),
            (EPathNameResult.FileAlreadyExists, EPathNameResult.FileAlreadyExists, MessageBoxImage.Warning, MessageBoxButton.YesNo),
            (EPathNameResult.FileNameIsReserved, EPathNameResult.FileNameIsReserved, MessageBoxImage.Warning, MessageBoxButton.OK),
            (EPathNameResult.CannotOpenLocation, EPathNameResult.CannotOpenLocation, MessageBoxImage.Warning, MessageBoxButton.OK),
            (EPathNameResult.NetworkNotAccessible, EPathNameResult.NetworkNotAccessible, MessageBoxImage.Error, MessageBoxButton.OK),
            (EPathNameResult.LinkTargetNotAccessible, EPathNameResult.LinkTargetNotAccessible, MessageBoxImage.Error, MessageBoxButton.OK),
        };

        /// <summary>
        /// Searches the rows linearly and returns the first match; the fallback is row 0,
        /// InvalidFileNameChar.
        /// </summary>
        static private (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button) _GetErrorMessageDef(EPathNameResult errorCode)
        {
            foreach ((EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button) def in ErrorMessages)
            {
                if (def.ErrorCode == errorCode)
                {
                    return def;
                }
            }

            return ErrorMessages[0]; // if cannot map to anythere, return default info for unknown error code
        }

        /// <summary>
        /// Returns None without showing anything for an unmapped code or an empty message;
        /// otherwise it returns the button clicked. args fill the resource's placeholders, so
        /// "Cannot find {0}." with "a.ipt" becomes "Cannot find a.ipt.", and a placeholder index
        /// beyond args makes string.Format throw.
        /// </summary>
        static public MessageBoxResult MessageBox(Window owner, string dlgTitle, EPathNameResult pathRes, params string[] args)
        {
            (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button) errDef = _GetErrorMessageDef(pathRes);
            if (errDef.ErrorCode != pathRes)
            { // it shouldn't be this case
                return MessageBoxResult.None;
            }

            string fmtErrMsg = FileDialogErrorResources.GetResourceString(errDef.ResourceKey);
            string errMsg = string.Empty;
            if (!string.IsNullOrEmpty(fmtErrMsg))
            {
                errMsg = string.Format(fmtErrMsg, args);
            }

            if (string.IsNullOrWhiteSpace(errMsg))
            {
                return MessageBoxResult.None;
            }

            return System.Windows.MessageBox.Show(owner, errMsg, dlgTitle, errDef.Button, errDef.Image);
        }

        /// <summary>
        /// The old message is cleared first. An unmapped code is still recorded but leaves the
        /// message empty, so a later PromptLastError shows nothing.
        /// </summary>
        static public void SetError(EPathNameResult pathRes, params string[] args)
        {
            _LastErrorCode = pathRes;
            _LastErrorMsg = string.Empty;

            (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button) errDef = _GetErrorMessageDef(pathRes);
            if (errDef.ErrorCode != pathRes)
            { // it shouldn't be this case
                return;
            }

            string fmtErrMsg = FileDialogErrorResources.GetResourceString(errDef.ResourceKey);
            if (!string.IsNullOrEmpty(fmtErrMsg))
            {
                _LastErrorMsg = string.Format(fmtErrMsg, args);
            }
        }

        /// <summary>
        /// Does not reset the stored error, so calling it twice shows the same message twice.
        /// </summary>
        static public MessageBoxResult PromptLastError(Window owner, string dlgTitle)
        {
            if (_LastErrorCode == EPathNameResult.OK || string.IsNullOrEmpty(_LastErrorMsg))
            {
                return MessageBoxResult.None;
            }

            (EPathNameResult ErrorCode, EPathNameResult ResourceKey, MessageBoxImage Image, MessageBoxButton Button) errDef = _GetErrorMessageDef(_LastErrorCode);
            if (errDef.ErrorCode != _LastErrorCode)
            { // it shouldn't be this case
                return MessageBoxResult.None;
            }

            return System.Windows.MessageBox.Show(owner, _LastErrorMsg, dlgTitle, errDef.Button, errDef.Image);
        }
    }
}

/*
 * Adds the Share menu to the host's file menu and handles its Create a Shared View command, theme
 * changes and AutoCAD block checks. AddButton creates a parent Share button with the create-share
 * button as its child, hooks the child's execute handler and the option-change event, and then
 * calls Enable. Running the child stops the active command and verifies the document, unless
 * FakeMenuItemOnExecute already did. It then signs on through the web view's host object and shows
 * the collaboration panel. If the user is entitled, it opens the create window as a dialog once
 * the panel UI is ready. Theme changes are tracked across the before and after phases of the
 * option event, and the icons are swapped only when dark mode actually flips. The helper classes
 * hold extension strings and upload error codes with their messages.
 */
using Autodesk.InventorAddins.Common;
using Inventor;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SharedViews
{
    public class PublishViewShareCommand
    {

        /// <summary>
        /// Set in AddButton and in the after phase of an option change. It is true when the active
        /// theme's name contains "Dark", and the match is case-sensitive.
        /// </summary>
        public static bool IsDarkTheme { get; private set; }
        /// <summary>
        /// A snapshot of IsDarkTheme taken in the before phase, so the after phase can tell whether
        /// the theme really changed.
        /// </summary>
        public static bool WasDarkTheme { get; private set; }

        /// <summary>
        /// Internal names passed to AddButtonDefinition for the parent Share button and the child
        /// create-share button.
        /// </summary>
        private static string CmdPublishViewShare = "cmdPublishViewShare";
        private static string CmdCreateViewShare = "cmdCreateViewShare";

        /// <summary>
        /// Kept in a field so RemoveButton unsubscribes the same delegate that AddButton
        /// subscribed.
        /// </summary>
        private ButtonDefinitionSink_OnExecuteEventHandler _btnDefCreateShare_OnExecute_Delegate;

        private ButtonDefinition _btnDefPublish;
        private ButtonDefinition _btnDefCreateShare;
        /// <summary>
        /// The file-menu control for the Share button. Its ChildControls holds the create-share
        /// control, which Enable updates.
        /// </summary>
        private CommandControl _cmdCtrlPublish;

        public Inventor.Application InvApp { get; private set; }

        public PublishViewShareCommand(Inventor.Application invApp)
        {
            InvApp = invApp;
        }

        private const string ShareFileMenuKeyTip = "K";
        private const string ShareViewButtonKeyTip = "SV";

        /// <summary>
        /// Deletes whatever controls are still held. DeleteControls nulls each field after deleting
        /// it, so after RemoveButton this does nothing.
        /// </summary>
        ~PublishViewShareCommand()
        {
            DeleteControls();
        }

        /// <summary>
        /// True only while FakeMenuItemOnExecute runs, so ButtonDefinition_OnExecute skips a second
        /// verification.
        /// </summary>
        private bool _isVerified = false;

        /// <summary>
        /// Verifies first and, only if that passes, fires the create-share button with the flag
        /// set. The flag is cleared afterwards, so later clicks verify again.
        /// </summary>
        public void FakeMenuItemOnExecute()
        {
            _isVerified = true;
            if (SharedViewsAddInServer.Instance.ShareVerifier.VerifyDocumentAndEnvironment())
            {
                _btnDefCreateShare.Execute();
            }
            _isVerified = false;
        }

        public void Enable(bool? enable = null)
        {
            // A null argument means the verifier decides from the current document type and
            // environment.
            bool e = enable ?? SharedViewsAddInServer.Instance.ShareVerifier.IsValidDocumentTypeAndEnvironment();
    
            if (_cmdCtrlPublish != null && _cmdCtrlPublish.ChildControls.Count > 0)
            {
                
                // Index 1 is read only after the Count > 0 check. The only child AddButton adds is
                // the create-share button.
                var cmd = _cmdCtrlPublish.ChildControls[1];
                // The key tip is applied again each time Enable runs.
                cmd.KeyTip = ShareViewButtonKeyTip;
                // The enabled state changes only when the child is a CommandControl; otherwise
                // only the key tip is set.
                if (cmd is CommandControl cc)
                    cc.ControlDefinition.Enabled = e;
            }
        }

        protected virtual void ButtonDefinition_OnExecute(NameValueMap context)
        {
            try
            {
                SharedViewsAddInServer.Instance.InventorApplication.CommandManager.StopActiveCommand();
                // Short-circuits, so the verifier is skipped when FakeMenuItemOnExecute has
                // already verified.
                var isValidated = _isVerified || SharedViewsAddInServer.Instance.ShareVerifier.VerifyDocumentAndEnvironment();
                if (isValidated) // We can't merge our validation with the verifier, because the verifier checks for some non-blocking conditions that we don't want here
                {
                    var webViewInstance = SharedViewsWebView.Instance;
                    var hostObj = webViewInstance.GetHostObject();

                    // If sign-on fails, no panel and no window are shown.
                    if (hostObj.SignOn())
                    {
                        webViewInstance.ShowCollaborationWebView();

                        if (hostObj.GetIsEntitled())
                        {
                            // Deferred until the panel UI is ready. InvApp.ActiveDocument is read
                            // when the callback runs, not when the button was clicked.
                            webViewInstance.ExecuteWhenPanelUIReady(() =>
                            {
                                var window = new Window_Create_a_Shared_View(InvApp.ActiveDocument);
                                // Makes the host's main frame the dialog's owner window.
                                window.SetOwnerWindow(new IntPtr(InvApp.MainFrameHWND));
                                window.ShowDialog();
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure along this path, including in sign-on or the verifier, is shown as a
                // message box.
                SharedViewsAddInServer.Instance.ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Creates the Share command on the host's file menu, with the Create a Shared View command under it, and
        /// follows the theme for their icons.
        /// </summary>
        public void AddButton()
        {
            try
            {
                // Chooses which icon set the two definitions get below.
                IsDarkTheme = InvApp.ThemeManager.ActiveTheme.Name.Contains("Dark");
                ControlDefinitions definitions = InvApp.CommandManager.ControlDefinitions;
                string clientId = SharedViewsAddInServer.Instance.AddInClsidString;
                // The parent Share button uses the Share resource for its display name,
                // description and tooltip, with 16 and 32 pixel icons picked by theme.
                _btnDefPublish = definitions.AddButtonDefinition(Properties.Resources.Share, CmdPublishViewShare,
                    CommandTypesEnum.kQueryOnlyCmdType, clientId, Properties.Resources.Share, Properties.Resources.Share,
                    PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Share_16_dark : Properties.Resources.Share_16),
                    PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Share_32_dark : Properties.Resources.Share_32));
                _btnDefCreateShare = definitions.AddButtonDefinition(Properties.Resources.ShareView, CmdCreateViewShare,
                    CommandTypesEnum.kQueryOnlyCmdType, clientId, Properties.Resources.Resource_Create_a_Shared_View_WindowDescriptionText,
                    Properties.Resources.Resource_Create_a_Shared_View_WindowTitleText,
                    PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Launch_icon_16_dark : Properties.Resources.Launch_icon_16),
                    PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Launch_icon_32_dark : Properties.Resources.Launch_icon_32));
                // Only the child button gets an execute handler; the parent just opens the
                // submenu.
                _btnDefCreateShare_OnExecute_Delegate = ButtonDefinition_OnExecute;
                _btnDefCreateShare.OnExecute += _btnDefCreateShare_OnExecute_Delegate;

                // The control is placed among the file browser controls, and the child button is
                // added beneath it.
                _cmdCtrlPublish = InvApp.UserInterfaceManager.FileBrowserControls.AddButton(_btnDefPublish);
                _cmdCtrlPublish.KeyTip = ShareFileMenuKeyTip;
                _cmdCtrlPublish.ChildControls.AddButton(_btnDefCreateShare);
                // Tracks theme changes so the icons can be swapped in OnApplicationOptionChange.
                InvApp.ApplicationEvents.OnApplicationOptionChange += OnApplicationOptionChange;
                // Called with no argument, so the verifier sets the child's initial enabled state.
                Enable();
            }
            catch (Exception)
            {
                // If a step fails, the definitions created so far stay in their fields, so
                // DeleteControls can still remove them.
                MessageBox.Show(Properties.Resources.ErrorFailedToAddMenuBtn);
            }
        }

        public void RemoveButton()
        {
            if (_btnDefCreateShare != null)
            {
                _btnDefCreateShare.OnExecute -= _btnDefCreateShare_OnExecute_Delegate;
            }
            DeleteControls();
        }

        /// <summary>
        /// Deletes the menu control first, then the child and parent definitions it shows. Each
        /// field is nulled so repeated calls skip items already deleted.
        /// </summary>
        private void DeleteControls()
        {
            if (_cmdCtrlPublish != null)
            {
                _cmdCtrlPublish.Delete();
                _cmdCtrlPublish = null;
            }
            if (_btnDefCreateShare != null)
            {
                _btnDefCreateShare.Delete();
                _btnDefCreateShare = null;
            }
            if (_btnDefPublish != null)
            {
                _btnDefPublish.Delete();
                _btnDefPublish = null;
            }
        }

        /// <summary>
        /// Returns true unless the active document is a .dwg drawing that has a model-space sheet
        /// and the user cancels a warning. The warning appears once for each non-model sheet with
        /// AutoCAD blocks, so three such sheets can give up to three prompts; pressing OK moves on
        /// to the next sheet.
        /// </summary>
        public bool ValidatedForSharing()
        {
            //Check for AutoCAD blocks
            if (InvApp.ActiveDocument.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
            {
                var drawing = (DrawingDocument)InvApp.ActiveDocument;
                // GetExtension returns ".dwg", and EndsWith("dwg") ignores case, so ".DWG" also
                // matches.
                if (drawing is DrawingDocument drawingDoc && System.IO.Path.GetExtension(drawingDoc.FullFileName).EndsWith(Extension.dwg, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The first pass only checks whether any model-space sheet exists; the block
                    // check runs only if one does.
                    bool hasSpaceDwgSheet = false;
                    var sheets = drawingDoc.Sheets;
                    foreach (Sheet sheet in sheets)
                    {
                        if (sheet.IsModelSpaceSheet)
                        {
                            hasSpaceDwgSheet = true;
                            break;
                        }
                    }

                    if (hasSpaceDwgSheet)
                    {
                        foreach (Sheet sheet in sheets)
                        {
                            if (!sheet.IsModelSpaceSheet && sheet.AutoCADBlocks.Count > 0)
                            {
                                if (DialogResult.Cancel == MessageBox.Show(Properties.Resources.ShareWithAutoCAD, Properties.Resources.ShareWithAutoCADTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                                    return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Receives both timings of an option change and always reports the event as handled.
        /// </summary>
        private void OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                // The before phase only records the old theme, and the after phase compares
                // against it.
                WasDarkTheme = IsDarkTheme;
                return;
            }
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                IsDarkTheme = SharedViewsAddInServer.Instance.InventorApplication.ThemeManager.ActiveTheme.Name.Contains("Dark");
                // For example, a change from Light to another light theme returns here, and no
                // icons are rebuilt.
                if (WasDarkTheme == IsDarkTheme)
                    return;
                _btnDefPublish.StandardIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Share_16_dark : Properties.Resources.Share_16);
                _btnDefPublish.LargeIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Share_32_dark : Properties.Resources.Share_32);
                _btnDefCreateShare.StandardIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Launch_icon_16_dark : Properties.Resources.Launch_icon_16);
                _btnDefCreateShare.LargeIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme ? Properties.Resources.Launch_icon_32_dark : Properties.Resources.Launch_icon_32);

            }
        }

    }

    /// <summary>
    /// Extensions are stored without a leading dot, which suits EndsWith checks on ".dwg" style
    /// results.
    /// </summary>
    static class Extension
    {
        public static string png = "png";
        public static string dwg = "dwg";
        public static string collaboration = "collaboration";
    }

    /// <summary>
    /// Upload status codes: 0 means success, 1 to 8 are failures, and -1 marks an upload in
    /// progress.
    /// </summary>
    static class SVxErrorCodes
    {
        public const int NoError = 0;
        public const int CreateUploadSessionFailed = 1;
        public const int GenerateSignedURLFailed = 2;
        public const int RetrieveLocalFileFailed = 3;
        public const int S3DirectUploadFailed = 4;
        public const int CompleteOSSUploadFailed = 5;
        public const int CreateShareFailed = 6;
        public const int UploadCanceled = 7;
        public const int FileTooBig = 8;

        public const int Uploading = -1;

        /// <summary>
        /// Codes 7 and 8 have their own messages and 0 gives an empty string. Every other code,
        /// including -1, goes into the InternalError format; for example, 4 becomes that text with
        /// 4 filled in.
        /// </summary>
        public static string CodeToMessage(int errorCode)
        {
            switch (errorCode)
            {
                case UploadCanceled:
                    return SharedViews.Properties.Resources.SVsErrorCode7_UploadCanceled;
                case NoError:
                    return "";
                case FileTooBig:
                    return SharedViews.Properties.Resources.FileTooBig;
                default:
                    return string.Format(SharedViews.Properties.Resources.InternalError, errorCode);
            }
        }
    }
}

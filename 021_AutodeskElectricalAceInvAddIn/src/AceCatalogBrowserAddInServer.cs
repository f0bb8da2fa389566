/*
 * Lets an outside COM client ask for a catalog part to be picked and inserted, and reports each
 * insertion back through the PartInserted event, which COM sinks receive through
 * IAceCatalogBrowserAddInServerEvents. PickAndInsertPart turns name/value pairs into catalog
 * lookup data, hides the catalog browser, builds its own insert command and shows a modal catalog
 * dialog. When that command runs, its handler restores the browser's earlier visibility,
 * unsubscribes itself and raises PartInserted. The constructor also subscribes to the shared
 * browser's insert command, so parts inserted from the browser raise the same event. The second
 * class turns each task dialog kind into an Inventor prompt with a title, text and button/icon
 * flags.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows;
using stdole;
using Inventor;
using Autodesk.Electrical.SharedControl;
using Autodesk.Electrical.SharedControl.Resources;
using Autodesk.Electrical.AceInvAddIn.Resources;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// With ClassInterfaceType.None, COM callers reach the object only through
    /// IAceCatalogBrowserAddInServer. ComSourceInterfaces connects the PartInserted event below to
    /// the same-named member of the events interface, so the names and signatures must stay in
    /// step.
    /// </summary>
    [ComVisible(true)]
    [Guid("D8679122-B567-4ba3-9C75-B62479BA295C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAceCatalogBrowserAddInServerEvents))]
    [ProgId("Autodesk.Electrical.AceInvAddIn.AceCatalogBrowserAddInServer")]
    public class AceCatalogBrowserAddInServer : IAceCatalogBrowserAddInServer
    {
        /// <summary>
        /// Holds the browser's visibility as captured by the latest PickAndInsertPart call. The
        /// cancel path and OnPickAndInsertPartCommandExecuted read it to put the browser back as it
        /// was.
        /// </summary>
        private bool m_browserWasVisible = false;

        /// <summary>
        /// Raised from two sources: the shared browser's insert command, through the weak
        /// subscription, and each command built by PickAndInsertPart.
        /// </summary>
        public event PartInsertedDelegate PartInserted;

        public AceCatalogBrowserAddInServer()
        {
            // If the driver is missing, no subscription is made, so insertions from the browser
            // never raise PartInserted on this instance; the user only sees the missing-driver
            // dialog.
            if (StandardAddInServer.IsAceDriverInstalled())
            {
                // WeakEventManager holds this handler weakly, so the long-lived singleton command
                // does not keep this server alive. The string must match the name of the
                // CommandExecuted event on InsertComponentCmd.
                WeakEventManager<InsertComponentCmd, InsertCompEventArgs>.AddHandler(CatalogBrowserHost.Instance.InsertComponentCommand, "CommandExecuted", OnInsertComponentCommandExecuted);
            }
            else
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
            }
        }

        /// <summary>
        /// Throws ArgumentException for an empty or null property list or a non-InteractionEvents
        /// object, UserAbortException when the dialog is canceled, and FileNotFoundException when
        /// the driver is missing. The inserted part is reported through PartInserted, not through a
        /// return value.
        /// </summary>
        public void PickAndInsertPart([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] PartProperty[] properties, [MarshalAs(UnmanagedType.IDispatch)] object interactionEvents)
        {
            if (StandardAddInServer.IsAceDriverInstalled())
            {
                //validate the input
                if (null == properties || properties.Length == 0)
                    throw new ArgumentException("Parameter properties cannot be null or an empty list");

                // The `as` cast gives null for an object of any other type, so a wrong type raises
                // the same exception as a null argument.
                InteractionEvents intEvents = interactionEvents as InteractionEvents;
                if (null == intEvents)
                    throw new ArgumentException("InteractionEvents should not be null.");

                //Extract properties
                CatLkupData catData = new CatLkupData();
                // Names are compared after upper-casing, so "mfg" and "MFG" match. Unknown names
                // are ignored, and for a repeated name the last value wins. For example,
                // {"Cat","X1"} followed by {"CAT","X2"} leaves CatalogNum as "X2".
                foreach (PartProperty property in properties)
                {
                    switch (property.name.ToUpperInvariant())
                    {
                        case "MFG":
                            catData.Mfg = property.value;
                            break;
                        case "CAT":
                            catData.CatalogNum = property.value;
                            break;
                        case "ASSYCODE":
                            catData.AssemblyCode = property.value;
                            break;
                        case "FAMILY":
                            catData.FamilyName = property.value;
                            break;
                        case "TABLENAME":
                            // Because an explicit empty TABLENAME is replaced with MISC_CAT here,
                            // the family fallback further down only applies when no TABLENAME
                            // entry was passed at all.
                            catData.TableName = string.IsNullOrEmpty(property.value)
                                ? Constants.MISC_CATALOG_TABLE
                                : property.value;
                            break;
                    }
                }

                // The visibility must be read before ShowHost(false) hides the browser, or the
                // value restored later would always be hidden.
                m_browserWasVisible = CatalogBrowserHost.Instance.Visible;
                //hide catalog browser
                CatalogBrowserHost.Instance.ShowHost(false);
                // If FAMILY is "PB" and TABLENAME is absent, TableName becomes "PB". If both are
                // absent, TableName stays empty.
                if (string.IsNullOrEmpty(catData.TableName) && !string.IsNullOrEmpty(catData.FamilyName)) catData.TableName = catData.FamilyName;

                //Create the command to invoke
                InsertComponentCmd insertCompCmd = new InsertComponentCmd(StandardAddInServer.Application, Constants.INSERT_COMP_CMD, intEvents, false);
                // This is an ordinary strong subscription. The handler removes it after the first
                // execution, so each call's command reports once through this path.
                insertCompCmd.CommandExecuted += OnPickAndInsertPartCommandExecuted;

                //create the dialog
                CatalogControlForm dlg = new CatalogControlForm(StandardAddInServer.Application, null, insertCompCmd, Mode.Catalog);
                // The dialog is shown only when the catalog database exists and passes validation.
                // Otherwise the browser is made visible whatever its earlier state, and the method
                // returns without throwing.
                if (dlg.GetDatabaseExist() && dlg.ValidateDatabase())
                {
                    dlg.SetCatalogData(catData);

                    dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

                    //show dialog
                    dlg.ShowDialog();

                    // On cancel, the earlier visibility is restored before throwing, because no
                    // command execution will arrive to restore it.
                    if (dlg.Canceled)
                    {
                        CatalogBrowserHost.Instance.ShowHost(m_browserWasVisible);
                        throw new UserAbortException("Operation canceled by the user.");
                    }
                }
                else
                {
                    // This path shows the browser unconditionally rather than restoring
                    // m_browserWasVisible.
                    CatalogBrowserHost.Instance.ShowHost(true);
                }
            }
            else
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
                // The caller also gets an exception here, unlike the constructor, which only shows
                // the dialog.
                throw new FileNotFoundException("Database Driver Missing");
            }
        }

        /// <summary>
        /// Kept out of COM. Forwards results from the shared browser's command, and exceptions
        /// thrown by any subscriber are swallowed so they do not propagate back into the command's
        /// CommandExecuted event.
        /// </summary>
        [ComVisible(false)]
        private void OnInsertComponentCommandExecuted(object sender, InsertCompEventArgs args)
        {
            try
            {
                // The null check skips raising the event when no sink is connected. The type test
                // ignores events whose sender is not an insert command.
                if ((PartInserted != null) && (sender != null) && (sender is InsertComponentCmd))
                {
                    PartInserted(args.Result);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles only the command created by PickAndInsertPart. Unlike the browser handler, it
        /// lets exceptions from subscribers propagate.
        /// </summary>
        [ComVisible(false)]
        private void OnPickAndInsertPartCommandExecuted(object sender, InsertCompEventArgs args)
        {
            // Restores the visibility recorded in PickAndInsertPart before clients are notified.
            CatalogBrowserHost.Instance.ShowHost(m_browserWasVisible);

            // Unsubscribing from the sender itself ensures that later executions of that command
            // do not repeat the restore and the notification.
            if (sender is InsertComponentCmd)
                ((InsertComponentCmd)sender).CommandExecuted -= OnPickAndInsertPartCommandExecuted;

            if (PartInserted != null)
                PartInserted(args.Result);
        }
    }

    #region TaskDialog for Inventor
    /// <summary>
    /// Shows the shared task dialogs through Inventor's CommandManager.PromptMessage, using VB
    /// MsgBox-style flags instead of a native task dialog.
    /// </summary>
    internal class TaskDialogInvHost : TaskDialogHost
    {
        /// <summary>
        /// Button sets use the low values and icons use multiples of 16, so they combine with OR.
        /// For example, VB_QUESTION | VB_YESNOCANCEL is 32 | 3 = 35.
        /// </summary>
        const int VB_OKONLY = 0;
        const int VB_YESNOCANCEL = 3;    // Display Yes, No, and Cancel buttons.
        const int VB_YESNO = 4;    // Display Yes and No buttons.
        const int VB_CRITICAL = 16;   // Display Critical Message icon.
        const int VB_QUESTION = 32;   // Display Warning Query icon.
        const int VB_EXCLAMATION = 48;   // Display Warning Message icon.
        const int VB_INFORMATION = 64;   // Display Information Message icon.        

        /// <summary>
        /// These are the button codes PopupInternal returns, so callers compare the result against
        /// them.
        /// </summary>
        public const int VB_OK = 1;   // OK button pressed.        
        public const int VB_CANCEL = 2;   // Cancel button pressed.
        public const int VB_YES = 6;   // Yes button pressed.
        public const int VB_NO = 7;   // No button pressed.

        const int kRestrictionDontAllowNeverAgain = 1; // for checkbox on message box
        const int kRestrictionDontAllowNoMoreThisSession = 2; // for checkbox on message box

        /// <summary>
        /// Inserts a blank line between a prompt's header and its body.
        /// </summary>
        private const string PromptDelimeter = "\n\n";

        /// <summary>
        /// Inventor application whose CommandManager displays every prompt.
        /// </summary>
        private Inventor.Application _invApp;

        public TaskDialogInvHost(Inventor.Application app) : base()
        {
            _invApp = app;
        }

        /// <summary>
        /// The message carries a payload specific to each dialog type, often several fields joined
        /// by TaskDialogHost._msgDelimeter. Types without a case fall through with an empty title
        /// and prompt and dlgType 0, which is OK only.
        /// </summary>
        protected override int PopupInternal(IntPtr hWndParent, string message, TaskDialogHost.TaskDialogType type)
        {
            int dlgType = 0;
            // Passed as the fifth PromptMessage argument. Only ConfirmAssociation and
            // FileNotInSearchPath change it, to VB_CANCEL.
            int buttonResult = 3;
            string title = string.Empty;
            string prompt = string.Empty;

            switch (type)
            {
                case TaskDialogHost.TaskDialogType.DuplicateEntryAdded:
                    dlgType = VB_INFORMATION;
                    title = SharedStringResource.taskDlgDuplicatedEntryTitle;
                    prompt = SharedStringResource.taskDlgDuplicatedEntryHeader;
                    // The message must contain at least two fields, or indexing parts[1] throws
                    // IndexOutOfRangeException. A third field adds an extra sentence.
                    string[] parts = message.Split(TaskDialogHost._msgDelimeter);
                    prompt += PromptDelimeter + string.Format(SharedStringResource.taskDlgDuplicatedEntryMessage1, parts[0], parts[1]);    //Index 0 = New entry, Index 1 = Database entry
                    if (parts.Length > 2)   //If existing database entry has more than 1, add the statement informing user about it
                    {
                        prompt += string.Format(SharedStringResource.taskDlgDuplicatedEntryMessage2, parts[2]);
                    }
                    prompt += SharedStringResource.taskDlgDuplicatedEntryMessage3;
                    break;

                case TaskDialogHost.TaskDialogType.MissingRequiredField:
                    dlgType = VB_INFORMATION;
                    title = SharedStringResource.taskDlgMissingFieldsTitle;
                    prompt = SharedStringResource.taskDlgMissingFieldsHeader + PromptDelimeter + message;
                    break;
                case TaskDialogHost.TaskDialogType.FileCorrupt:
                    // Field 0 becomes the title and field 1 the prompt. Without a third field, the
                    // prompt ends with the delimiter followed by nothing.
                    string[] parts1 = message.Split(TaskDialogHost._msgDelimeter);
                    dlgType = VB_INFORMATION;
                    title = parts1[0];
                    prompt = parts1[1];
                    string secondaryPrompt = string.Empty;
                    if (parts1.Length > 2)
                    {
                        secondaryPrompt = parts1[2];
                    }
                    prompt = prompt + PromptDelimeter + secondaryPrompt;
                    break;
                case TaskDialogHost.TaskDialogType.ConfirmAssociation:
                    // 32 | 3 gives a question icon with Yes, No and Cancel, so the result is
                    // VB_YES, VB_NO or VB_CANCEL.
                    dlgType = VB_QUESTION | VB_YESNOCANCEL;
                    buttonResult = VB_CANCEL;
                    title = SharedStringResource.taskDlgConfirmAssociateTitle;
                    prompt = SharedStringResource.taskDlgConfirmAssociateHeader + PromptDelimeter + SharedStringResource.taskDlgConfirmAssociateAccept;
                    break;
                case TaskDialogHost.TaskDialogType.FileNotInSearchPath:
                    dlgType = VB_EXCLAMATION;
                    buttonResult = VB_CANCEL;
                    title = SharedStringResource.taskDlgFileNotInSearchPathTitle;
                    prompt = SharedStringResource.taskDlgFileNotInSearchPathHeader + PromptDelimeter + SharedStringResource.taskDlgFileNotInSearchPathMessage;
                    break;
                case TaskDialogHost.TaskDialogType.MSAccessDBPathInvalid:
                    dlgType = VB_EXCLAMATION;
                    // Both fields are required; a message with no delimiter throws when parts2[1]
                    // is read.
                    string[] parts2 = message.Split(TaskDialogHost._msgDelimeter);
                    title = SharedStringResource.taskDlgDBAccessErrCatDbTitle;
                    prompt = parts2[0] + PromptDelimeter + parts2[1];
                    break;
                case TaskDialogHost.TaskDialogType.MSAccessCorrupted:
                    dlgType = VB_EXCLAMATION;
                    string[] parts3 = message.Split(TaskDialogHost._msgDelimeter);
                    title = SharedStringResource.taskDlgAccessDbCorruptedTitle;
                    prompt = parts3[0] + PromptDelimeter + parts3[1];
                    break;
                case TaskDialogHost.TaskDialogType.MSAccessDbEngineMissing:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgMissingDBEngineTitle;
                    prompt = message;
                    break;
                case TaskDialogHost.TaskDialogType.UnableToOpenWeblink:
                    dlgType = VB_INFORMATION;
                    title = SharedStringResource.taskDlgUnableToOpenWeblinkTitle;
                    prompt = SharedStringResource.taskDlgUnableToOpenWeblinkHeader + PromptDelimeter + SharedStringResource.taskDlgUnableToOpenWeblinkMessage;
                    break;
                case TaskDialogHost.TaskDialogType.EntryInvalidCharacter:
                    dlgType = VB_EXCLAMATION;
                    string[] parts4 = message.Split(TaskDialogHost._msgDelimeter);
                    string field = parts4[0];
                    // Field 0 is a format string and field 1 fills its {0}. With a single field,
                    // the text is shown unchanged.
                    if (parts4.Length > 1)
                        field = string.Format(parts4[0], parts4[1]);

                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = field;
                    break;
                case TaskDialogHost.TaskDialogType.EntryInvalidCharacterEdit:
                    dlgType = VB_EXCLAMATION;
                    string propName = string.Empty;
                    // Matches ignore case. Any other message leaves propName empty, so the
                    // formatted sentence gets an empty name.
                    if (message.Equals("2D Blocks", StringComparison.CurrentCultureIgnoreCase))
                        propName = SharedStringResource.editCol2DBlock;
                    else if (message.Equals("3D Part", StringComparison.CurrentCultureIgnoreCase))
                        propName = SharedStringResource.editCol3DPart;
                    else if (message.Equals("Pins", StringComparison.CurrentCultureIgnoreCase))
                        propName = SharedStringResource.editColPins;
                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = SharedStringResource.taskDlgEditDuplicateEntryHeader + PromptDelimeter + string.Format(SharedStringResource.taskDlgEditDuplicateEntryMessage, propName);
                    break;
                case TaskDialogHost.TaskDialogType.EntryInvalidCharacterGeneral:
                    dlgType = VB_EXCLAMATION;
                    string[] parts5 = message.Split(TaskDialogHost._msgDelimeter);
                    // Unlike EntryInvalidCharacter, this case requires two fields; a single field
                    // throws at parts5[1].
                    string tmp = string.Format(parts5[0], parts5[1]);
                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = tmp + PromptDelimeter + SharedStringResource.taskDlgInvalidCharMessage;
                    break;
                case TaskDialogHost.TaskDialogType.WPCMissingPins:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = SharedStringResource.taskDlgInvalidPinlistHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidPinlistMessage;
                    break;
                case TaskDialogHost.TaskDialogType.InvalidHierChars:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = SharedStringResource.taskDlgInvalidLevelHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidLevelMessage;
                    break;

                case TaskDialogHost.TaskDialogType.InvalidTermChars:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgInvalidEntryTitle;
                    prompt = SharedStringResource.taskDlgInvalidTermWPCHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidTermWPCMessage;
                    break;
                case TaskDialogHost.TaskDialogType.InvalidHarnessPart:
                    dlgType = VB_CRITICAL;
                    title = SharedStringResource.taskDlgInvalidHarnessPartTitle;
                    prompt = SharedStringResource.taskDlgInvalidHarnessPartHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidHarnessPartMessage;
                    break;
                case TaskDialogHost.TaskDialogType.InvalidCopyCommand:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgInvalidCopyCmdTitle;
                    prompt = SharedStringResource.taskDlgInvalidCopyCmdHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidCopyCmdMessage;
                    break;
                case TaskDialogHost.TaskDialogType.InvalidDbAuthentication:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgInvalidDbAuthenticationTitle;
                    prompt = SharedStringResource.taskDlgInvalidDbAuthenticationHeader + PromptDelimeter + SharedStringResource.taskDlgInvalidDbAuthenticationMessage;
                    break;
                case TaskDialogHost.TaskDialogType.InvalidDb:
                    dlgType = VB_EXCLAMATION;
                    string[] parts6 = message.Split(TaskDialogHost._msgDelimeter);
                    title = SharedStringResource.taskDlgInvalidDbTitle;
                    // With fewer than two fields the prompt stays empty, and only the title is
                    // shown.
                    if (parts6.Length > 1)
                        prompt = parts6[0] + PromptDelimeter + parts6[1];
                    break;
                case TaskDialogHost.TaskDialogType.DbInaccessibleError:
                    dlgType = VB_EXCLAMATION;
                    // The caller's message is placed after the standard text, so the final prompt
                    // reads header, standard message, then caller detail, separated by blank
                    // lines.
                    string msgInvalidDb = SharedStringResource.taskDlgDbInaccessibleErrorMessage + PromptDelimeter + message;
                    title = SharedStringResource.taskDlgDbInaccessibleErrorTitle;
                    prompt = SharedStringResource.taskDlgDbInaccessibleErrorHeader + PromptDelimeter + msgInvalidDb;
                    break;
                case TaskDialogHost.TaskDialogType.ConnectionError:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgConnectionErrorTitle;
                    prompt = SharedStringResource.taskDlgConnectionErrorHeader + PromptDelimeter + SharedStringResource.taskDlgConnectionErrorMessage;
                    break;
                case TaskDialogHost.TaskDialogType.SQLDBPermissionDenied:
                    dlgType = VB_EXCLAMATION;
                    title = SharedStringResource.taskDlgSqlPermissionDeniedTitle;
                    prompt = SharedStringResource.taskDlgSqlPermissionDeniedHeader + PromptDelimeter + SharedStringResource.taskDlgSqlPermissionDeniedMessage;
                    break;
                case TaskDialogHost.TaskDialogType.SQLGenericError:
                    dlgType = VB_EXCLAMATION;
                    string[] parts7 = message.Split(TaskDialogHost._msgDelimeter);
                    title = SharedStringResource.taskDlgSqlGenericErrorTitle;
                    // As with InvalidDb, a message without the delimiter leaves the prompt empty.
                    if (parts7.Length > 1)
                        prompt = parts7[0] + PromptDelimeter + parts7[1];
                    break;
            }

            // Type.Missing leaves the other optional COM parameters at their defaults. The button
            // code Inventor returns is passed straight back to the caller.
            return _invApp.CommandManager.PromptMessage(prompt, dlgType, title, Type.Missing, buttonResult, Type.Missing);

        }
    }
    #endregion
}

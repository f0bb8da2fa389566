/*
 * Decides whether the active Inventor document and environment may be shared, and warns the user
 * when they may not. VerifyDocumentAndEnvironment runs four checks in order: document type,
 * environment, the .dwg drawing check and the imported DWG underlay check. It returns false at the
 * first failure. For type and environment failures it stores the dialog to show in
 * _dialogToDisplay and executes a button command, whose OnExecute handler reads that field and
 * opens the matching GeneralDialog. The drawing and underlay checks ask through message boxes,
 * where Cancel fails the check. IsValidDocumentTypeAndEnvironment repeats only the first two
 * checks and shows nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.InventorAddins.Common;
using Inventor;
using Application = Inventor.Application;
using SharedViews.Properties;
using WpfUtilities = Autodesk.InventorAddins.Common.WpfUtilities;

namespace SharedViews
{
    public class CollaborationVerifier
    {
        private readonly Application _inventorApplication;

        /// <summary>
        /// Button command registered once in the constructor; calling Execute on it runs
        /// displayMessageOnUiThread.
        /// </summary>
        private ButtonDefinition _displayDialogControl;

        /// <summary>
        /// Written just before each Execute call so the handler knows which dialog to open; it is
        /// never set back to eNone, so it keeps the last value written.
        /// </summary>
        private EDialogToDisplay _dialogToDisplay;
        
        private enum EDialogToDisplay
        {
            /// <summary>
            /// Default value, for which the handler shows nothing.
            /// </summary>
            eNone,
            eUnsupportedEnvironment,
            eUnsupportedEnvironmentOrDocument
        }

        /// <summary>
        /// Registers the dialog command and hooks its handler; every later dialog from this class
        /// goes through that command.
        /// </summary>
        public CollaborationVerifier(Application inventorApplication)
        {
            _inventorApplication = inventorApplication;
            // The dialogs are shown from a host command, so they open on the host's UI thread.
            _displayDialogControl = inventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition(
                Resources.SharedViews, "SharedViewsDisplayDialog", CommandTypesEnum.kQueryOnlyCmdType,
                SharedViewsAddInServer.Instance.AddInClsidString);
            _displayDialogControl.OnExecute += displayMessageOnUiThread;
        }

        bool isSupportedEnvironment (string environmentInternalName)
        {
            // Internal environment names are matched exactly, case included, against
            // ActiveEnvironment.InternalName; any environment not listed here fails the
            // environment check.
            var supportedEnvironmentsList = new List<string>() { "AMxAssemblyEnvironment"
                                                               , "AMxWeldmentEnvironment"
                                                               , "DLxDrawingEnvironment"
                                                               , "MBxSheetMetalEnvironment"
                                                               , "PMxPartEnvironment"
                                                               , "PMxPartSolidEditEnvironment" //this is environment of part being active but a lower-level part instance is be editing
                                                               , "SimplifyEnvironment" //this is when the active doc is a virtual component and is the other non-virtual component visible
                                                               , "FactoryEnvironment"
                                                               , "HSL:Cable:NailboardDrawingEnvironment"
                                                               };
            // Plain string equality, so a null name matches nothing and the result is false.
            bool isSupported = supportedEnvironmentsList.Any(name => name == environmentInternalName);

            return isSupported;
        }

        bool isValidEnvironment (string environmentInternalName)
        {
            // Only delegates to the list lookup; isInvalidEnvironment adds the mode checks on top.
            return isSupportedEnvironment(environmentInternalName);
        }

        //if false, popup an dialog 
        bool isSupportedDocumentType (DocumentTypeEnum documentType)
        {
            // Only these three document types pass; any other type, a presentation for instance,
            // fails and shows the combined unsupported dialog.
            var supportedDocumentTypesList = new List<DocumentTypeEnum>() { DocumentTypeEnum.kAssemblyDocumentObject
                                                                          , DocumentTypeEnum.kPartDocumentObject
                                                                          , DocumentTypeEnum.kDrawingDocumentObject
                                                                          };

            bool isSupported = supportedDocumentTypesList.Any(name => name == documentType);
            return isSupported;
        }

        /// <summary>
        /// Returns false for non-drawings; a drawing that is not a .dwg file passes with no further
        /// checks.
        /// </summary>
        private bool verifyDrawingDocument()
        {
            try
            {
                if (!InventorApiHelper.IsDrawingDocument())
                    return false;

                var doc = (DrawingDocument)_inventorApplication.ActiveDocument;
                var fileExtension = Path.GetExtension(doc.FullFileName);
                // The extension is compared ignoring case, so both .DWG and .dwg take this branch.
                if ( fileExtension.EndsWith(Extension.dwg, StringComparison.InvariantCultureIgnoreCase))
                {
                    //if any sheet is ModelSpace, then if there is any non-ModelSpace sheet with autocad-block
                    if (doc.Sheets.Cast<Sheet>().Any(sheet => sheet.IsModelSpaceSheet))
                    {
                        // The warning appears only when both hold: some sheet is a model-space
                        // sheet and some other sheet has at least one AutoCAD block. Example: a
                        // .dwg with one model-space sheet and one layout sheet holding two blocks
                        // shows the warning; OK passes, Cancel fails.
                        var hasNonModelSpaceSheetWithAutocadBlock = doc.Sheets.Cast<Sheet>().Any(sheet => !sheet.IsModelSpaceSheet && sheet.AutoCADBlocks.Count > 0);
                        if (hasNonModelSpaceSheetWithAutocadBlock)
                        {
                            var messageBoxResult = MessageBox.Show(Resources.ShareWithAutoCAD, Resources.ShareWithAutoCADTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (messageBoxResult == DialogResult.Cancel)
                            {
                                //fail this validation of drawing doc
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                // Any error in the checks is shown as raw text and fails the drawing check.
                MessageBox.Show(exception.ToString());
                return false;
            }
        }

        bool isInvalidDocumentType()
        {
            return !isSupportedDocumentType(InventorApiHelper.GetActiveDocumentType());
        }

        bool isInvalidEnvironment()
        {
            // Fails on any one of four conditions: an unlisted environment, in-place editing of
            // another document, 3D print mode, or no active view.
            return !isValidEnvironment(InventorApiHelper.GetActiveEnvironmentInternalName()) ||
                InventorApiHelper.IsEditingInPlace() ||
                InventorApiHelper.IsIn3dPrintMode() ||
                InventorApiHelper.IsMyHome();
        }

        public bool IsValidDocumentTypeAndEnvironment()
        {
            // Same first two checks as VerifyDocumentAndEnvironment, but with no dialogs; the
            // lambda is handed to TryCatch with false as the default result.
            return TryCatchHelper.TryCatch(() => !isInvalidDocumentType() && !isInvalidEnvironment(), defaultResult: false);
        }

        /// <summary>
        /// Returns false only when the user cancels the warning for an imported DWG component of
        /// the active part or assembly; every other path returns true.
        /// </summary>
        public bool AllowAutoCADUnderlay()
        {
            // Starts true, so drawings, other document types and documents without imported
            // components are allowed.
            var unsupportedImportedComponentIsPresent = true;
            ImportedComponents? importedComponents = null;
            var documentType = _inventorApplication.ActiveDocumentType;
            if (documentType == DocumentTypeEnum.kPartDocumentObject)
            {
                if (_inventorApplication.ActiveDocument is PartDocument partDocument)
                {
                    var partComponentDefinition = partDocument.ComponentDefinition;
                    // Parts reach imported components through ReferenceComponents, assemblies
                    // directly; a null component definition leaves importedComponents null and
                    // skips the loop.
                    importedComponents = partComponentDefinition?.ReferenceComponents.ImportedComponents;
                }
            }
            else if (documentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                if (_inventorApplication.ActiveDocument is AssemblyDocument assemblyDocument)
                {
                    var assemblyComponentDefinition = assemblyDocument.ComponentDefinition;
                    importedComponents = assemblyComponentDefinition?.ImportedComponents;
                }
            }
            if (importedComponents != null)
            {
                try
                {
                    int importedComponentsCount = importedComponents.Count;
                    // Inventor collections are 1-based, so the index runs from 1 to Count
                    // inclusive.
                    for (long i = 1; i <= importedComponentsCount; i++)
                    {
                        ImportedComponent importedComponent = importedComponents[i];
                        // Every path in this branch breaks, so only the first DWG component is
                        // examined. Example: with three imported components where the second is a
                        // DWG, item 1 is passed over and item 2 shows the warning. OK then returns
                        // true, Cancel returns false, and item 3 is never read.
                        if (importedComponent.Type == ObjectTypeEnum.kImportedDWGComponentObject)
                        {
                            var importedComponentDefinition = importedComponent.Definition as ImportedDWGComponentDefinition;
                            // A DWG-typed component whose definition is not an
                            // ImportedDWGComponentDefinition ends the loop with the result still
                            // true.
                            if( importedComponentDefinition is null)
                            {
                                break;
                            }
                            var dwgFilePath = importedComponentDefinition.FullFileName;
                            var messageBoxResult = MessageBox.Show(string.Format(Resources.UnsupportedDWGUnderlay, dwgFilePath), Resources.ShareWithAutoCADTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (messageBoxResult != DialogResult.Cancel)
                            {
                                break;
                            }
                            unsupportedImportedComponentIsPresent = false;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported but not rethrown, so the result keeps its current
                    // value, which is true unless the user had already cancelled.
                    SharedViewsAddInServer.Instance.ShowErrorMessage(ex);
                    //continue to handle assert environment and document
                }
            }
            return unsupportedImportedComponentIsPresent;
        }

        /// <summary>
        /// Order matters: a bad document type shows the combined dialog before the environment is
        /// looked at. For a drawing, AllowAutoCADUnderlay returns true at once, so drawings are
        /// judged by verifyDrawingDocument alone.
        /// </summary>
        public bool VerifyDocumentAndEnvironment()
        {
            try
            {
                if ( isInvalidDocumentType() )
                {
                    _dialogToDisplay = EDialogToDisplay.eUnsupportedEnvironmentOrDocument;
                    // Execute runs the command handler, which opens the dialog chosen by the value
                    // just stored.
                    _displayDialogControl.Execute();
                    return false;
                }

                //check environment here
                if (isInvalidEnvironment())
                {
                    _dialogToDisplay = EDialogToDisplay.eUnsupportedEnvironment;
                    _displayDialogControl.Execute();
                    return false;
                }

                //check drawing doc here if it is a drawing doc
                if (InventorApiHelper.IsDrawingDocument() && !verifyDrawingDocument())
                {
                    return false;
                }

                //check if AutoCAD underlay is valid
                if (!AllowAutoCADUnderlay())
                {
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
                return false;
            }
        }

        private void showUnsupportedDocumentTypeMessage()
        {
            try
            {
                // The owner is set to the main frame window so the modal dialog stays over the
                // host; ShowDialog blocks until the user closes it.
                GeneralDialog dialog = new GeneralDialog();
                Autodesk.InventorAddins.Common.WpfUtilities.SetOwnerWindow(dialog, new IntPtr(_inventorApplication.MainFrameHWND));
                dialog.Title = Resources.UnsupportedDocOrEnvTitle;
                dialog.DialogMessage.Text = Resources.UnsupportedEnvironmentOrDocument;
                dialog.ShowDialog();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void showUnsupportedEnvironmentMessage()
        {
            try
            {
                GeneralDialog dialog = new GeneralDialog();
                Autodesk.InventorAddins.Common.WpfUtilities.SetOwnerWindow(dialog, new IntPtr(_inventorApplication.MainFrameHWND));
                dialog.Title = Resources.UnsupportedEnvironmentTitle;
                dialog.DialogMessage.Text = Resources.UnsupportedEnvironment;
                dialog.ShowDialog();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        /// <summary>
        /// Context is unused; only the stored choice decides, and eNone or any other value shows
        /// nothing.
        /// </summary>
        private void displayMessageOnUiThread(NameValueMap context)
        {
            switch (_dialogToDisplay)
            {
                default:
                    break;
                case EDialogToDisplay.eUnsupportedEnvironmentOrDocument:
                    showUnsupportedDocumentTypeMessage();
                    break;
                case EDialogToDisplay.eUnsupportedEnvironment:
                    showUnsupportedEnvironmentMessage();
                    break;
            }
        }
    }
}

using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using System;
using System.Collections.Generic;
using Inventor;
using System.Windows.Forms;
using Autodesk.iLogic.Core.UiBuilderStorage;
using System.IO;
using Autodesk.iLogic.Runtime;
using iLogic.My.Resources;
using Application = Inventor.Application;
using File = System.IO.File;
using View = Inventor.View;
using FileDialog = Inventor.FileDialog;

namespace iLogic.iLogicComponent
{
    /// <summary>
    /// Pairs a chosen file name with the open options picked in the file dialog; null options mean
    /// the default open options of OpenDocument.
    /// </summary>
    class DocumentNameWithOpenOptions
    {
        internal DocumentNameWithOpenOptions(string fullDocumentName, NameValueMap openOptions)
        {
            FullDocumentName = fullDocumentName;
            OpenOptions = openOptions;
        }

        internal string FullDocumentName { get; }
        internal NameValueMap OpenOptions { get; }
    }

    /// <summary>
    /// Outcome of starting a placement: DialogNeeded is true only when a parameter dialog was shown
    /// and the placement waits for it.
    /// </summary>
    class ComponentPlacerResult
    {
        internal Form Dialog { get; private set; }
        internal bool DialogNeeded { get; private set; }

        internal ComponentPlacerResult(Form dialog, bool dialogNeeded)
        {
            Dialog = dialog;
            DialogNeeded = dialogNeeded;
        }
    }

    sealed partial class iLogicComponentPlacer
    {
        DocumentNameWithOpenOptions m_compoFilename;
        Document m_doc;
        Document m_compoDoc;
        CommandTypesEnum m_compDocDisabledCommands;
        NewComponentCatcher m_componentCatcher;
        DocumentEvents m_docEvents;
        List<string> m_filesToDelete = new List<string>();

        /// <summary>
        /// Registers itself on the shared catcher so the catcher can dispose this placer when the
        /// place command ends.
        /// </summary>
        public iLogicComponentPlacer(InteractionEvents interactionEvents)
        {
            m_doc = interactionEvents.TargetDocument;

            m_componentCatcher = StandardAddInServer.Instance.ComponentCatcher;
            m_componentCatcher.ComponentPlacer = this;

            this.DisposePlacerOnCommandTerminate = true;
        }

        public event EventHandler Terminate;

        public Document Document { get { return m_doc; } }
        public Document ComponentDocument { get { return m_compoDoc; } }
        public NewComponentCatcher ComponentCatcher { get { return m_componentCatcher; } }

        public void ActivateNewWindow()
        {
            if (m_compoDoc == null) return;
            m_compoDoc.Activate();
        }

        internal bool DisposePlacerOnCommandTerminate { get; private set; }

        // This call may throw.
        //
        public ComponentPlacerResult ChooseDocumentAndPlaceCopy()
        {
            DocumentNameWithOpenOptions docNameAndOpenOptions = UserChooseDocumentName();
            if (docNameAndOpenOptions == null || string.IsNullOrEmpty(docNameAndOpenOptions.FullDocumentName))
                throw new CommandCanceledException();

            // Case where active document is the selected one - can't do that.
            //
            string suffix = null;
            // The chosen name may carry a type suffix; only the plain file path is compared with
            // the target document.
            string fullDocName = FileUtil.SplitInventorFileName(docNameAndOpenOptions.FullDocumentName, ref suffix);
            if (PathUtilities.PathsAreEqual(m_doc.FullFileName, fullDocName))
            {
                OurMessageBox.Show(iLogic.My.Resources.ExceptionMsgs.AssemblyCannotBePlacedIntoItself,
                    iLogic.My.Resources.CommandResources.PlaceComponent_DisplayName,
                    buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand);
                throw new CommandCanceledException();
            }

            // Make a copy of the source and place that.
            //
            m_compoFilename = docNameAndOpenOptions;
            return CopyAndBeginPlacement();
        }

        /// <summary>
        /// Closes the working copy without saving and deletes every copied file.
        /// </summary>
        internal void Dispose()
        {
            DetachDocEvents();
            CleanupDocsToDelete(true);
        }

        /// <summary>
        /// Returns the full name of the root copy, or an empty string when the source is not
        /// eligible; returns null when the user cancels the name dialog.
        /// </summary>
        private string SourceDocumentCopy()
        {
            Application app = StandardAddInServer.Instance.Application;

            // Find the copy source, which is a new component that
            // we won't save.
            //
            string sourceFullDocumentName = m_compoFilename.FullDocumentName;
            // With explicit open options an already open document may be in another mode, so it is
            // only reused when no options were given.
            bool openOptionsNotSpecified = m_compoFilename.OpenOptions == null;
            Document compoSrcDoc = null;
            if (openOptionsNotSpecified)
            {
                // We specifically ignore any open Inventor Browser preview doc,
                // which for underlying API purposes isn't "formally" open.
                //
                compoSrcDoc = CadDocUtil.FindOpenDoc((InventorServer)app, sourceFullDocumentName);
            }

            bool sourceAlreadyOpen = compoSrcDoc != null;
            if (compoSrcDoc == null)
                compoSrcDoc = OpenDocument(app, m_compoFilename.FullDocumentName, m_compoFilename.OpenOptions, false);

            // Create a copy in the directory as the assembly or iLogicVb.
            //
            string destDocFullName = string.Empty;
            DocumentEligibility eligibility = new DocumentEligibility(compoSrcDoc);
            if (eligibility.IsEligible())
            {
                // all icopies will be in this directory
                var destDir = Path.GetDirectoryName(compoSrcDoc.FullFileName);
                // Copies go beside the target assembly; an unsaved target has no file name, so the
                // source folder is used instead.
                if (!string.IsNullOrEmpty(m_doc.FullFileName)) destDir = Path.GetDirectoryName(m_doc.FullFileName);
                SaveAsRecursive saveAs = new SaveAsRecursive(compoSrcDoc, app, destDir);
                destDocFullName = saveAs.SaveAs();
                // Remembered so the copies can be deleted if placement is abandoned.
                m_filesToDelete = saveAs.GetCopiedFileNames();
            }

            // Only a document opened here is released, so a document the user already had open
            // stays open.
            if (!sourceAlreadyOpen)
            {
                if (compoSrcDoc.Open)
                    compoSrcDoc.ReleaseReference();
            }

            return destDocFullName;
        }

        /// <summary>
        /// Returns null when there is nothing to copy, the copy fails, or the hidden copy has no
        /// view; otherwise says whether a dialog is pending.
        /// </summary>
        private ComponentPlacerResult CopyAndBeginPlacement()
        {
            if (m_compoFilename == null
                || String.IsNullOrEmpty(m_compoFilename.FullDocumentName))
            {
                return null;
            }

            string copyFileName = SourceDocumentCopy();
            if (String.IsNullOrEmpty(copyFileName))
                return null;

            // Open the copy visibly.
            //
            Application app = StandardAddInServer.Instance.Application;

            // Opened invisibly first only to check whether it holds a form shown on placement.
            Document copyDoc = OpenDocument(app, copyFileName, false);
            // Without such a form, the copy is reopened visibly and the user sets parameters in
            // ComponentParamsDialog.
            bool phantom = true;
            if (UiAttributeStorageOperations.HasAnyForms(copyDoc) && new UiAttributeStorage(copyDoc).FindShowOnPlaceComponentForm() != null)
                phantom = false;

            if (phantom)
                copyDoc = app.Documents.Open(copyFileName, true);

            // From here on the placer works with the copy, with default open options.
            m_compoFilename = new DocumentNameWithOpenOptions(copyFileName, null);

            m_compoDoc = copyDoc;
            WatchForCompoDocClose();

            if (phantom)
            {
                if (copyDoc.Views.Count > 0)
                {
                    // Disable commands in the opened document.
                    //
                    m_compDocDisabledCommands = m_compoDoc.DisabledCommandTypes;
                    // All bits set disables every command type; the saved value is restored before
                    // the copy is saved in CloseComponentDoc.
                    m_compoDoc.DisabledCommandTypes = unchecked((CommandTypesEnum)~0);

                    // Min window Height and Width.
                    //
                    View firstView = copyDoc.Views[1];
                    // The window is minimized so the parameter dialog, not the model, is what the
                    // user works in.
                    firstView.WindowState = WindowsSizeEnum.kMinimize;
                    firstView.Height = 300;
                    firstView.Width = 500;

                    // Drop our param UI dialog next to that doc window
                    // with an owning window relationship for Z-order.
                    //
                    HwndWrapper owner = new HwndWrapper(new IntPtr(app.MainFrameHWND));
                    ComponentParamsDialog params_dialog = new ComponentParamsDialog(this);
                    params_dialog.Show(owner);

                    return new ComponentPlacerResult(params_dialog, true);
                }
            }
            else
            {
                // A document with its own placement form is placed directly without the parameter
                // dialog.
                PlaceComponent();
                return new ComponentPlacerResult(null, false);
            }

            return null;
        }

        // The method also works for iLogicVb when acting via the event.  We just
        // don't give it a file the normal way.
        //
        public void PlaceComponent()
        {
            string suffix = null;
            // The suffix is stripped only for the existence check; the full name with suffix is
            // still posted in PlaceComponentByCmd.
            string fullDocName = FileUtil.SplitInventorFileName(m_compoFilename.FullDocumentName, ref suffix);
            if (String.IsNullOrEmpty(fullDocName) || !File.Exists(fullDocName)) 
                return;

            PlaceComponentByCmd(fullDocName);
        }

        void PlaceComponentByCmd(String simpleFilename)
        {
            // Saves and closes the copy but keeps its files, since they are about to be placed.
            CleanupDocsToDelete(false);

            // Set up a catcher to discover that the new component has been created so that
            // we can add a driving rule to set the parameters.
            //
            m_componentCatcher.SetNewComponentSpec((AssemblyDocument)m_doc, simpleFilename);

            // Invoke the command to place a component.
            // The command doesn't have a bit of standard logic that references file metadata
            // for ModelView and other properties.
            // We post an event to the command manager with the pertinent information.
            // This event is handled in S_CommandManager_OnTerminateCommands / PostTerminateHandler
            //
            Inventor.Application app = StandardAddInServer.Instance.Application;
            // Must be posted before Execute so the command picks up the file name when it starts.
            app.CommandManager.PostPrivateEvent(PrivateEventTypeEnum.kFileNameEvent, m_compoFilename.FullDocumentName);
            app.CommandManager.ControlDefinitions["AssemblyPlaceComponentCmd"].Execute();
        }

        /// <summary>
        /// Returns null when the dialog throws, which is how a cancel is treated here.
        /// </summary>
        private DocumentNameWithOpenOptions UserChooseDocumentName()
        {
            FileDialog fileDialog;
            StandardAddInServer.Instance.Application.CreateFileDialog(out fileDialog);
            fileDialog.DialogTitle = iLogic.My.Resources.StringsA1.PlaceComponent_DialogTitle;
            fileDialog.Filter = iLogic.My.Resources.StringsA1.PlaceComponent_FileFilter;
            fileDialog.FilterIndex = 1;
            fileDialog.InsertMode = true;
            fileDialog.OptionsEnabled = true;
            try
            {
                fileDialog.ShowOpen();
                // The dialog fills open options for DocumentOpenOptions + Document's implicit RootPath.
                //
                NameValueMap openOptions = fileDialog.OptionValues;
                if (openOptions != null)
                {
                    // This file open is overriding the "opening mode", which for iLogic should
                    // be default Model State and normal editing.  Although there are likely more that
                    // we should eliminate, only these three (Revision Table, Design view, and whatever
                    // Express mode is) will really be honored for this operation.
                    //
                    NameValueMap newOptions = StandardAddInServer.Instance.Application.TransientObjects.CreateNameValueMap();
                    // NameValueMap indices are 1-based.
                    for (int iIndex = 1; iIndex <= openOptions.Count; ++iIndex)
                    {
                        string optionKey = openOptions.Name[iIndex];
                        object optionValue = openOptions[iIndex];
                        if (optionKey == "ModelState" ||
                            optionKey == "AssociativeDesignView" ||
                            optionKey == "OpenExpressMode")
                        {
                            continue;
                        }

                        newOptions.Add(optionKey, optionValue);
                    }

                    openOptions = newOptions;
                }

                return 
                    new DocumentNameWithOpenOptions(fileDialog.FileName, openOptions);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// When deleteFiles is false the copy is saved and the file list forgotten, so later
        /// cleanup no longer deletes those files.
        /// </summary>
        private void CleanupDocsToDelete(bool deleteFiles)
        {
            CloseComponentDoc(!deleteFiles);
            if (deleteFiles)
                DeleteIntermediateFiles();
            else
                m_filesToDelete.Clear();
        }

        private void CloseComponentDoc(bool doSave)
        {
            // Already closed or never opened, so there is nothing to do.
            if (m_compoDoc == null) return;

            DetachDocEvents();

            // Closing the document can end a command; this flag keeps the placer alive while it
            // closes itself.
            DisposePlacerOnCommandTerminate = false;
            if (doSave)
            {
                using (new SetSilentOperation(StandardAddInServer.Instance.Application))
                {
                    // Restored before saving so the placed file keeps the command state it had
                    // before this placer disabled commands.
                    m_compoDoc.DisabledCommandTypes = m_compDocDisabledCommands;
                    m_compoDoc.Save();
                }
            }

            try
            {
                // Discards changes only when the copy was not saved.
                m_compoDoc.Close(!doSave);
            }
            finally
            {
                DisposePlacerOnCommandTerminate = true;
            }

            m_compoDoc = null;
        }

        void DeleteIntermediateFiles()
        {
            foreach (var file in m_filesToDelete)
            {
                Application app = StandardAddInServer.Instance.Application;

                try
                {
                    // Stored names may be relative or short; they are resolved to full paths
                    // before deleting.
                    File.Delete(app.FileManager.GetFullFileName(file));
                }
                catch (Exception) { } // just skip it if it's in use
            }

            m_filesToDelete.Clear();
        }

        internal static Document OpenDocument(Application app, string fullDocumentName, NameValueMap options, bool openVisible)
        {
            // With no options given, an empty design view representation is requested.
            if (options == null)
            {
                options = app.TransientObjects.CreateNameValueMap();
                options.Add("DesignViewRepresentation", "");
            }

            return app.Documents.OpenWithOptions(fullDocumentName, options, openVisible);
        }
        internal static Document OpenDocument(Application app, string fullDocumentName, bool openVisible)
        {
            return OpenDocument(app, fullDocumentName, null, openVisible);
        }

        /// <summary>
        /// Only the before-close notification is acted on; the after notification is ignored.
        /// </summary>
        private void m_compoDoc_OnClose(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            
            // Our interest is the notification that the document is about to be closed.
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                OnCompDocClose();
            }
        }

        private void OnCompDocClose()
        {
            // Cleared first so later cleanup does not try to close this document again.
            m_compoDoc = null;
            OnTerminate();
        }

        void OnTerminate()
        {
            Terminate?.Invoke(this, EventArgs.Empty);
        }

        // This class does a recursive copy of the external references of a document.
        private class SaveAsRecursive
        {
            private readonly Document m_rootDoc;
            private readonly Application m_app;
            private readonly Dictionary<Document, string> m_outputFileNames = new Dictionary<Document, string>();
            private readonly string m_destDir;
            private readonly string m_mainSourceDir;
            private readonly string m_suffixSeparator = "-";
            private readonly int m_minimumDigits = 2;
            // Tracks the inventor documents that were opened in this process only: not open or yet-to-be opened when we start.
            // App.Documents won't report these. These get closed after we are done.
            private readonly HashSet<Document> _documentsOpenedHere = new HashSet<Document>();
            // Keeps track of document paths that already have their references taken care of.
            // This prevents an infinite recursion.
            private readonly HashSet<string> _pathsWithFixedReferences = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            internal SaveAsRecursive(Document rootDoc, Application app, string destDir)
            {
                m_rootDoc = rootDoc;
                m_app = app;
                m_destDir = destDir;
                m_mainSourceDir = Path.GetDirectoryName(rootDoc.FullFileName);
            }

            /// <summary>
            /// Returns null if the user cancels, an empty string if nothing was gathered, otherwise
            /// the new root file name.
            /// </summary>
            internal string SaveAs()
            {
                try
                {
                    GatherDocsToCopy(m_rootDoc);
                    if (!CallPopulateFileMetadata())
                        return null;

                    PerformSaveAs();
                }
                finally
                {
                    // Runs even on failure or cancel so temporarily opened references are
                    // released.
                    ReleaseDocumentsOpenedHere();
                }

                // Indexing by the root assumes the root was gathered whenever any file was.
                return m_outputFileNames.Count > 0 ? m_outputFileNames[m_rootDoc] : string.Empty;
            }

            /// <summary>
            /// This method just populates a map between the doc and its name after saving (into m_outputFileNames).
            /// It doesn't do the actual save. For that, look at the method <c>PerformSaveAs</c>.
            /// </summary>
            /// <param name="doc">
            /// The doc for which references will be enumerated, recursively and gathered into a map with its output name.
            /// </param>
            private void GatherDocsToCopy(Document doc)
            {
                // The iPart and iAssembly will be read from file but there is
                // no need to copy them.
                if (CadDocUtil.IsiPart(doc) || CadDocUtil.IsiAssembly(doc))
                {
                    return;
                }

                // Compute the copy output path.
                // Every file will be copied to this location.
                //
                string sourceFileName = doc.FullFileName;

                // Do the copy if the imo is in the same location
                // as the main assembly.
                //
                if (sourceFileName.StartsWith(m_mainSourceDir, StringComparison.OrdinalIgnoreCase))
                {
                    // Each name is checked against the disk, open documents and the names
                    // gathered so far, apart from this document's own earlier one.
                    m_outputFileNames.Remove(doc);
                    string outFileName = GetUniqueDestFileName(Path.GetFileName(sourceFileName));

                    // But keep the type suffix if vba or ilogic and add to the out name
                    //
                    string suffix = null;
                    FileUtil.SplitInventorFileName(doc.FullDocumentName, ref suffix);

                    // preserve suffix if doc is vba or ilogic
                    if (!string.IsNullOrEmpty(suffix))
                        outFileName += suffix;

                    // A document reached twice gets a new name each time, and only the last is
                    // kept.
                    m_outputFileNames[doc] = outFileName;
                }

                foreach (DocumentDescriptor docDesc in doc.ReferencedDocumentDescriptors)
                {
                    // Missing references are skipped unless they are suppressed, which are still
                    // followed.
                    if (docDesc.ReferenceMissing && !docDesc.ReferenceSuppressed)
                        continue;

                    var refDoc = docDesc.ReferencedDocument as Document;
                    if (refDoc == null)
                    {
                        // An unopenable reference is skipped and is not copied.
                        try // The referenced doc may be missing, or not an Inventor file?
                        {
                            refDoc = OpenDocument(m_app, docDesc.FullDocumentName, openVisible: false);
                            _documentsOpenedHere.Add(refDoc);
                        }
                        catch
                        {
                            refDoc = null;
                        }
                    }
                    if (refDoc != null)
                        GatherDocsToCopy(refDoc);
                }
            }

            /// <summary>
            /// Stops the save-as operation so the user can verify the file name(s)
            /// For symbols or companion documents, the user must agree with the file name change.
            /// Returns <c>False</c> if user pressed Cancel, otherwise returns <c>True</c>.
            /// </summary>
            private bool CallPopulateFileMetadata()
            {
                TransientObjects transientObjects = m_app.TransientObjects;
                NameValueMap nameValueMap = transientObjects.CreateNameValueMap();
                nameValueMap.Add("Application", "iLogic");
                nameValueMap.Add("Command", CommandFactory
                    .GetCommandFactory("PlaceComponent").InventorInternalName);

                ObjectCollection objectCollection = transientObjects.CreateObjectCollection(null);
                FileMetadata fileMetadata;

                // Ask Inventor to override the output names for the to-do list of documents
                foreach (var kvp in m_outputFileNames) // adds the output-input doc links to the object collection
                {
                    // Each entry starts with the generated name; the dialog may replace it.
                    fileMetadata = transientObjects.CreateFileMetadata(kvp.Value);
                    fileMetadata.Document = kvp.Key;
                    fileMetadata.DisplayName = ((Document)fileMetadata.Document).DisplayName;
                    objectCollection.Add(fileMetadata);
                }

                // Show save-as dialog
                m_app.FileUIEvents.PopulateFileMetadata(objectCollection, string.Empty, nameValueMap, out HandlingCodeEnum handlingCode);

                // Any code other than handled or canceled keeps the generated names and continues.
                if (handlingCode == HandlingCodeEnum.kEventHandled) // user didn't cancel
                {
                    // update m_outputFileNames with user changes
                    foreach (FileMetadata fileMetadataInfo in objectCollection)
                    {
                        // Names edited by the user replace the generated ones before any file is
                        // written.
                        m_outputFileNames[(Document)fileMetadataInfo.Document] = fileMetadataInfo.FullFileName;
                    }
                }
                else if (handlingCode == HandlingCodeEnum.kEventCanceled)
                {
                    // user cancelled
                    return false;
                }

                return true;
            }

            private void PerformSaveAs()
            {
                foreach (KeyValuePair<Document, string> kvp in m_outputFileNames)
                {
                    string saveAsFileName = m_app.FileManager.GetFullFileName(kvp.Value);
                    // Saves a copy only; the in-memory source documents keep their original files.
                    kvp.Key.SaveAs(saveAsFileName, true);
                }
                FixupReferences();
            }

            // Reopen the new doc and make document-to-document reference in the new root
            // document point to the newly created destination of the doc.
            //
            private void FixupReferences()
            {
                // References are fixed from the saved root copy, not the source.
                string docName = m_outputFileNames[m_rootDoc];
                Document destDoc = OpenDocument(m_app, docName, openVisible: false);
                try
                {
                    FixupReferences(destDoc);
                }
                finally
                {
                    // Released here because the root copy is not in the opened-here set.
                    destDoc.ReleaseReference();
                }
            }

            private void FixupReferences(Document doc)
            {
                List<string> docsToFix = new List<string>();
                foreach (DocumentDescriptor docDesc in doc.ReferencedDocumentDescriptors)
                {
                    if (docDesc.ReferenceMissing && !docDesc.ReferenceSuppressed)
                        continue;

                    Document refDoc = (Document)docDesc.ReferencedDocument;
                    // If referenced doc wasn't loaded, we still need to proceed on it with a temp open.
                    if (refDoc == null)
                    {
                        refDoc = OpenDocument(m_app, docDesc.FullDocumentName, openVisible: false);
                        _documentsOpenedHere.Add(refDoc);
                    }

                    // Only references that were copied are redirected; others keep pointing at
                    // their originals.
                    if (m_outputFileNames.TryGetValue(refDoc, out string refDocFixup))
                    {
                        docDesc.ReferencedFileDescriptor.ReplaceReference(refDocFixup);
                        docsToFix.Add(refDocFixup);
                    }
                }

                // Follow the references in sub-files recursively
                foreach (var fixupDocName in docsToFix)
                {
                    // Marked after recursion, so a cycle back to a file still being processed
                    // opens it again.
                    if (!_pathsWithFixedReferences.Contains(fixupDocName))
                    {
                        Document refDoc = OpenDocument(m_app, fixupDocName, openVisible: false);
                        _documentsOpenedHere.Add(refDoc);
                        FixupReferences(refDoc);
                        _pathsWithFixedReferences.Add(fixupDocName);
                    }
                }

                // If the document is dirty it's because we need to force an update pass
                // for the external refs to properly update. No geometry has changed so
                // we suppress the save confirmation for each file. We also want to suppress
                // the file out of date dialog boxes.
                if (doc.Dirty)
                {
                    using (new SetSilentOperation(m_app))
                    {
                        doc.Update();
                        doc.Save();
                    }
                }
            }

            private void ReleaseDocumentsOpenedHere()
            {
                foreach (Document doc in _documentsOpenedHere)
                {
                    doc.ReleaseReference();
                }
            }

            internal List<string> GetCopiedFileNames()
            {
                var output = new List<string>();
                foreach (var fileName in m_outputFileNames.Values)
                {
                    output.Add(fileName);
                }
                return output;
            }

            /// <summary>
            /// Checks first if a file has been saved to that name.
            /// If a file exists with that name, then add next incremented
            /// number since the last '-' before the period. '-' plus a number
            /// is added automatically to the name because there cannot be two
            /// files with the same name on the disk even if they have a
            /// different extension (part, assembly, symbol, etc.)
            /// </summary>
            /// <param name="baseFileName">
            /// The original equivalent of the new file,
            /// without a folder
            /// / path</param>
            /// <returns>
            /// The new file name and folder path.  Make sure this is used
            /// when the SaveAs() method is called!
            /// </returns>
            private string GetUniqueDestFileName(string baseFileName)
            {
                string outfn = string.Empty;
                int iter = 0;
                do
                {
                    iter++;
                    string numStr = Convert.ToString(iter);

                    if (numStr.Length < m_minimumDigits)
                    {
                        int extraDigits = m_minimumDigits - numStr.Length;
                        numStr = "000000000000000000000000000000000".Substring(0, extraDigits) + numStr;
                    }
                    outfn = Path.Combine(m_destDir, Path.GetFileNameWithoutExtension(baseFileName) + m_suffixSeparator + numStr + Path.GetExtension(baseFileName));
                }
                while (File.Exists(outfn) || CadDocUtil.FindOpenDocFile(m_app, outfn) != null || IsGatheredName(outfn));

                return outfn;
            }

            private bool IsGatheredName(string fileName)
            {
                foreach (var name in m_outputFileNames.Values)
                {
                    string suffix = null;
                    if (string.Equals(FileUtil.SplitInventorFileName(name, ref suffix), fileName, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                return false;
            }
        }
    }
}

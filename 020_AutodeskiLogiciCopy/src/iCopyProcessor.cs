using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.iCopy.Data;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Manages the processing for copying a set of Inventor files to a new folder/project.
    /// </summary>
    internal sealed class iCopyProcessor : IDisposable
    {
        /// <summary>
        /// Gets the Inventor application.
        /// </summary>
        internal static Inventor.Application ThisApplication
        {
            get
            {
                return iCopyController.Instance.InventorApplication;
            }
        }

        /// <summary>
        /// Validation runs before the instructions are stored, so a processor never exists with a
        /// missing destination path.
        /// </summary>
        internal iCopyProcessor(iCopyInstructions instructions)
        {
            if (instructions == null)
            {
                throw new ArgumentNullException("instructions");
            }

            ValidateInstructions(instructions);

            m_instructions = instructions;
        }

        internal iCopyInstructions Instructions
        {
            get
            {
                return m_instructions;
            }
        }

        readonly iCopyInstructions m_instructions;

        /// <summary>
        /// Set only by RaiseProcessorMessage when a handler cancels an event; checked after each
        /// file and before project creation and post-processing.
        /// </summary>
        bool stopRequested;
        public void Dispose()
        {
        }

        /// <summary>
        /// Runs the whole copy: copy and redirect every file, optionally create the project, then
        /// post-process. Any ProcessorException aborts the remaining steps.
        /// </summary>
        internal void Process()
        {
            RaiseProcessorMessage(ProcessorMessageType.Start);

            // Both lists empty is an error, not a no-op, so callers always get either a finished
            // run or an exception.
            if (Instructions.InventorFilesToCopy.Count() == 0 && Instructions.OtherFilesToCopy.Count() == 0)
            {
                throw new ProcessorException("No files to process");
            }

            // Closing every open document first keeps already-open copies from being reused while
            // source files are opened and redirected. The true argument is passed on each close.
            ThisApplication.Documents.CloseAll(true);

            CreateTargetDirectory();

            int fileIndex = 0;
            // ProcessFiles returns true when a stop was requested, so the other files are copied
            // only when the Inventor files were not interrupted. The shared fileIndex keeps
            // numbering continuous across both lists, e.g. 3 Inventor files then 2 others give
            // indices 1 to 5.
            if (!ProcessFiles(Instructions.InventorFilesToCopy, ref fileIndex))
            {
                ProcessFiles(Instructions.OtherFilesToCopy, ref fileIndex);
            }

            ThisApplication.Documents.CloseAll(true);

            // The project is created after copying and before post-processing, because
            // PostProcessInventorFiles switches to the new project file when CreateNewProject is
            // set.
            if (!stopRequested && Instructions.CreateNewProject)
            {
                CreateNewProject();
            }

            if (!stopRequested)
            {
                PostProcessInventorFiles();
            }

            RaiseProcessorMessage(
                stopRequested ? ProcessorMessageType.Canceled : ProcessorMessageType.Finished);

            ThisApplication.Documents.CloseAll(true);
        }

        /// <summary>
        /// Does the actual processing of the arrays of <see cref="FileToCopy"/> objects.
        /// </summary>
        /// <param name="files">The object that contains the array of Inventor and other source files to process</param>
        /// <param name="fileIndex">The current index of the total number of files that have been processed</param>
        private bool ProcessFiles(IEnumerable<FileToCopy> files, ref int fileIndex)
        {
            foreach (FileToCopy fileToProcess in files)
            {
                // Get the output path for the file.
                FileInfo outputPath = Instructions.GetFinalPath(fileToProcess.FileInfo, fileToProcess.RenameFile);

                // Process the file
                ProcessFile(fileToProcess.FileInfo, outputPath, ++fileIndex);

                // If the user interrupted the process, return immediately.
                if (stopRequested)
                {
                    // Stops at once; later files in this list are neither copied nor redirected.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// If the target directory already exists, do nothing; if not, create it.
        /// </summary>
        private void CreateTargetDirectory()
        {
            // if directory doesn't exist, create it
            if (!Directory.Exists(Instructions.DestinationPath))
            {
                try
                {
                    Directory.CreateDirectory(Instructions.DestinationPath);
                }
                catch (Exception e)
                {
                    throw new ProcessorException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.ErrorCreatingTargetDirectory,
                            Instructions.DestinationPath,
                            e.Message),
                        e);
                }
            }
        }

        /// <summary>
        /// Copy a project file and rename it to the new project name.
        /// Update the workspace path to the destination directory,
        /// and update all library, workgroup paths to their absolute path values.
        /// </summary>
        private void CreateNewProject()
        {
            try
            {
                iCopyUtil.CreateNewProject(
                    Instructions.NewProjectName,
                    Instructions.DestinationPath,
                    ThisApplication.FileLocations.FileLocationsFile);
            }
            catch (Exception ex)
            {
                throw new ProcessorException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.ErrorCreatingOutputProject,
                        Instructions.NewProjectName,
                        ex.Message),
                    ex);
            }
        }

        /// <summary>
        /// Process a source file by copying it to the required destination and adjusting references if necessary.
        /// </summary>
        /// <param name="sourceFileInfo">Object containing information about the source file</param>
        /// <param name="finalPath">The destination path and file name</param>
        private void ProcessFile(FileInfoEx sourceFileInfo, FileInfo finalPath, int fileIndex)
        {
            ProcessorContext context = new ProcessorContext();
            context["FileIndex"] = fileIndex;
            context["SourceFile"] = sourceFileInfo.FullName;
            context["TargetFile"] = finalPath.FullName;

            RaiseProcessorMessage(ProcessorMessageType.StartFile, context);

            // When source and target are the same file, the copy is skipped but references are
            // still adjusted.
            if (!sourceFileInfo.Equals(finalPath))
            {
                try
                {
                    // Creates any subfolders the final path needs; this does nothing if the folder
                    // already exists.
                    finalPath.Directory.Create();
                    // The true argument overwrites an existing target, so re-running into the same
                    // destination replaces earlier copies.
                    sourceFileInfo.CopyTo(finalPath.FullName, true);

                    // make sure the output file is not marked read-only! (it often is in Vault Master Client)
                    finalPath.IsReadOnly = false;
                }
                catch (Exception ex)
                {
                    throw new ProcessorException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.ErrorCopyingFile,
                            sourceFileInfo.FullName,
                            finalPath,
                            ex.Message),
                        ex);
                }
            }

            // Stays 0 for non-Inventor files and for DWG files that are not Inventor drawings, and
            // is reported in the FinishedFile context.
            int redirectedFileCount = 0;

            // if it is an Inventor file, we need to update the referenced file names
            if (iCopyUtil.GetInventorFileType(finalPath) != Inventor.FileTypeEnum.kUnknownFileType)
            {
                // Perform Inventor-specific processing.
                redirectedFileCount = AdjustReferences((FileInfo)sourceFileInfo, finalPath);
            }

            context["RedirectedFileCount"] = redirectedFileCount;

            RaiseProcessorMessage(ProcessorMessageType.FinishedFile, context);
        }

        /// <summary>
        /// Adjust the references for Inventor source file.
        /// </summary>
        /// <param name="originalFileInfo">Original file</param>
        /// <param name="outputFileInfo">Location of file in the destination directory</param>
        /// <returns>The number of files needing their references adjusted.</returns>
        private int AdjustReferences(FileInfo originalFileInfo, FileInfo outputFileInfo)
        {
            Inventor.Document doc;
            // Silent operation is kept only while the document opens, so no dialogs appear during
            // loading.
            using (var Ctx = new SetSilentOperation(ThisApplication))
            {
                try
                {
                    doc = iCopyUtil.FullyOpenDocument(ThisApplication, originalFileInfo.FullName, false);
                }
                catch (Exception ex)
                {
                    throw new ProcessorException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.ErrorOpeningFileAsDocument,
                            originalFileInfo.FullName),
                        ex);
                }
            }

            RedirectionsRoot redirections = new RedirectionsRoot();
            try
            {
                // The revision id of the source is stored with the redirections. The copy is
                // byte-identical at this point, so it has the same id.
                redirections.LastSave.revisionID = doc.File.DatabaseRevisionId;
                redirections.OldLoc = new FileLoc { FullPath = originalFileInfo.FullName };
                redirections.NewLoc = new FileLoc { FullPath = outputFileInfo.FullName };

                InventorFileReferences refs = new InventorFileReferences(doc);

                // Ordinary file references and OLE references go into separate lists, database and
                // document redirections, which WriteRedirectInfo.exe applies separately.
                GetAdjustedReferences(refs.ReferencedFileDescriptors, redirections.DatabaseRedirections);
                GetAdjustedReferences(refs.ReferencedOLEFileDescriptors, redirections.DocumentRedirections);
            }
            catch (Exception ex)
            {
                throw new ProcessorException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.ErrorProcessingDocumentReferences,
                        originalFileInfo.FullName),
                    ex);
            }
            finally
            {
                // Releases the reference even when reading references fails; the document itself
                // is closed later by CloseAll.
                doc.ReleaseReference();
            }

            // Files with nothing to redirect are never touched by the external writer.
            if (redirections.Count > 0)
            {
                redirections.MakePathsRelative();

                WriteRedirectionStream(redirections);
            }

            return redirections.Count;
        }

        /// <summary>
        /// Adds a redirection only if the referenced file is in the given copy set; references to
        /// files that are not copied keep their original path.
        /// </summary>
        private void AdjustReference(
            FilesToCopy files, ReferencedFileDescriptor desc, Data.Redirections redirectedFiles)
        {
            // get the full path from the descriptor
            FileInfoEx referencedFileInfoEx = desc.ReferencedFile;

            FileToCopy referencedFile;

            // find the full path in the collection of source files.
            if (files.Contains(referencedFileInfoEx, out referencedFile))
            {
                // generate the new path for this source file
                FileInfo newPath = Instructions.GetFinalPath(referencedFileInfoEx, referencedFile.RenameFile);

                // we need to set the references for this file
                FileLoc oldLoc = new FileLoc { FullPath = referencedFileInfoEx.FullName };
                FileLoc newLoc = new FileLoc { FullPath = newPath.FullName };

                // Index is the 1-based reference index in the document, so the writer redirects
                // that exact slot.
                redirectedFiles.Redirection.Add(new Redirection { Index = desc.Index, OldLoc = oldLoc, NewLoc = newLoc });
            }
        }

        private void GetAdjustedReferences(IEnumerable<ReferencedFileDescriptor> referencedFiles, Data.Redirections redirectedFiles)
        {
            // A reference whose file is in both copy lists would be redirected twice.
            foreach (ReferencedFileDescriptor desc in referencedFiles)
            {
                // if the reference status is set to MissingReferencedFileStatus=49668 then skip it.
                if (((int)desc.ReferenceStatus) == 49668) // kMissingReferencedFileStatus
                {
                    RaiseProcessorMessage(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SkippedMissingReference, desc.DisplayName));
                    continue;
                }

                // Redirect references to copied Inventor files
                AdjustReference(Instructions.InventorFilesToCopy, desc, redirectedFiles);

                // Redirect references to other copied files
                AdjustReference(Instructions.OtherFilesToCopy, desc, redirectedFiles);
            }
        }

        /// <summary>
        /// Save the redirection data to the output file using the WriteRedirectInfo.exe program.
        /// </summary>
        /// <param name="redirections">Contains the redirection information.</param>
        private static void WriteRedirectionStream(RedirectionsRoot redirections)
        {
            string xmlText;
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                XmlSerializer ser = new XmlSerializer(typeof(RedirectionsRoot));
                ser.Serialize(writer, redirections);

                xmlText = writer.ToString();
            }

            // the location of the file that the redirection will go in.
            string fileName = redirections.NewLoc.FullPath;

            // write the xml to a temporary file.
            string tempFile = Path.Combine(Path.GetTempPath(), "redirect.xml");
            File.WriteAllText(tempFile, xmlText);

            try
            {
                string currentFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                using (Process process = new Process())
                { 
                    // start the process that writes the redirection information.
                    process.StartInfo.FileName = Path.Combine(currentFolder, "WriteRedirectInfo.exe");
                    process.StartInfo.ArgumentList.Add(fileName);
                    process.StartInfo.ArgumentList.Add(tempFile);
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    // Runs synchronously, so each file's redirections are applied before the next
                    // file is processed. A non-zero exit code stops the run.
                    process.Start();

                    // wait for the process to finish.
                    process.WaitForExit();
                    int exitcode = process.ExitCode;
                    if (exitcode != 0)
                    {
                        throw new ProcessorException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "WriteRedirectInfo.exe failed for {0} with exit code {1}",
                                fileName,
                                exitcode));
                    }
                }
            }
            finally
            {
                // Deletes the temp file even if starting the helper throws.
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Perform additional actions on an output file.
        /// </summary>
        private void PostProcessInventorFiles()
        {
            if (!Instructions.DeleteRulesInOutput && !Instructions.RemoveSuppressedComponentsInOutput && !Instructions.UpdatePartNumberInOutput) { return; }

            RaiseProcessorMessage(ProcessorMessageType.StartPostProcessing);

            Inventor.FileLocations fileLocations = ThisApplication.FileLocations;
            string originalProjectFile = null;
            // Makes the new project active while the copies are opened, so their references
            // resolve inside the destination; the finally block restores the original project.
            if (Instructions.CreateNewProject)
            {
                originalProjectFile = fileLocations.FileLocationsFile;
                string iCopyProjectFilePath = iCopyUtil.GetNewIpjFilePath(Instructions.DestinationPath, Instructions.NewProjectName);
                fileLocations.FileLocationsFile = iCopyProjectFilePath;
            }
            try
            {
                foreach (FileToCopy fileToProcess in Instructions.InventorFilesToCopy)
                {
                    if (fileToProcess != null)
                    {
                        // Get the output path for the file - the instructions now hold the adjusted outputs
                        FileInfo outputPath = Instructions.GetFinalPath(fileToProcess.FileInfo, fileToProcess.RenameFile);

                        // Each file is opened, processed and then closed along with every other
                        // document before the next one, so no references are held between files.
                        PostProcessFile(outputPath, fileToProcess.RenameFile);
                    }
                }
            }
            finally
            {
                // reset the final project path
                if (Instructions.CreateNewProject)
                {
                    fileLocations.FileLocationsFile = originalProjectFile;
                }

                RaiseProcessorMessage(ProcessorMessageType.FinishedPostProcessing);
            }
        }

        /// <summary>
        /// Opens one output file silently and post-processes it unless it is opened read-only.
        /// </summary>
        private void PostProcessFile(FileInfo fileInfo, bool renameFile)
        {
            Debug.Assert(fileInfo != null, "need a file to post-process");

            using (var Ctx = new SetSilentOperation(ThisApplication))
            {
                ProcessorContext context = new ProcessorContext();
                context["TargetFile"] = fileInfo.FullName;

                string fullDocName = fileInfo.FullName;
 
                Inventor.Document outputDoc;
                try
                {
                    // open silently
                    outputDoc = ThisApplication.Documents.Open(fullDocName, false);
                }
                catch (Exception ex)
                {
                    throw new ProcessorException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.ErrorOpeningFileAsDocument,
                            fullDocName),
                        ex);
                }

                try
                {
                    // perform all post-processing actions on the document.
                    if (outputDoc.OwnershipType != Inventor.DocumentOwnershipEnum.kReadOnlyDocumentOwnership)
                    {
                        PostProcessDocument(outputDoc, renameFile, context);
                    }
                }
                finally
                {
                    outputDoc.ReleaseReference();
                    // Closing every document after each file also closes any that were loaded as
                    // references.
                    ThisApplication.Documents.CloseAll(true);
                }
            }
        }

        /// <summary>
        /// Remove iLogic rules from the output document, update its part number and save it.
        /// It is assumed that the output is already opened silently.
        /// </summary>
        /// <param name="outputDoc">The output file to process</param>
        /// <param name="renameFile">Whether the file was renamed</param>
        /// <param name="context">Supplies information about the processed object</param>
        private void PostProcessDocument(Inventor.Document outputDoc, bool renameFile, ProcessorContext context)
        {
            if (Instructions.DeleteRulesInOutput)
            {
                RaiseProcessorMessage(ProcessorMessageType.DeletingRules, context);
                iLogicRemover remover = new iLogicRemover(outputDoc);
                remover.DeleteiLogicObjects();
            }

            // Part numbers change only for renamed files; a file that keeps its name keeps its
            // number. The non-short-circuit & gives the same result here because both operands are
            // plain bools.
            if (Instructions.UpdatePartNumberInOutput & renameFile)
            {
                iCopyUtil.SetPartNumberToDocumentName(outputDoc);
            }

            if (outputDoc.Dirty)
            {
                // if the doc needs saving, make sure we save silently!
                RaiseProcessorMessage(ProcessorMessageType.SavingFile, context);

                using (var Ctx = new SetSilentOperation(ThisApplication))
                {
                    outputDoc.Save();
                }
            }
        }

        /// <summary>
        /// Checks if the Destination has been specified.
        /// </summary>
        /// <param name="instructions">Processing instructions</param>
        internal static void ValidateInstructions(iCopyInstructions instructions)
        {
            if (string.IsNullOrEmpty(instructions.DestinationPath))
            {
                throw new ProcessorInstructionsException("No destination path specified");
            }
        }

        internal event EventHandler<ProcessorMessageEventArgs> ProcessorMessage;

        /// <summary>
        /// Raise the given generic message event.
        /// </summary>
        /// <param name="messageString">The message string to raise.</param>
        private void RaiseProcessorMessage(string messageString)
        {
            // generic message.
            RaiseProcessorMessage(ProcessorMessageType.Info, messageString);
        }

        /// <summary>
        /// Raise the given processor message event.
        /// </summary>
        /// <param name="messageType">The message type enumeration.</param>
        /// <param name="messageString">The message string to raise.</param>
        private void RaiseProcessorMessage(ProcessorMessageType messageType, string messageString)
        {
            ProcessorContext context = new ProcessorContext();
            context["Message"] = messageString;

            RaiseProcessorMessage(messageType, context);
        }

        /// <summary>
        /// Raise the given processor message event.
        /// </summary>
        /// <param name="messageType">The message type enumeration.</param>
        private void RaiseProcessorMessage(ProcessorMessageType messageType)
        {
            // message with null context
            RaiseProcessorMessage(messageType, (ProcessorContext)null);
        }

        /// <summary>
        /// Raise the given processor message event.
        /// </summary>
        /// <param name="messageType">The message type enumeration.</param>
        /// <param name="context">Dictionary of name/value pairs to supply more information about the message.</param>
        private void RaiseProcessorMessage(ProcessorMessageType messageType, ProcessorContext context)
        {
            if (ProcessorMessage != null)
            {
                ProcessorMessageEventArgs args = new ProcessorMessageEventArgs(messageType, context);

                ProcessorMessage?.Invoke(this, args);

                if (args.Cancel)
                {
                    // the message handler wants us to stop
                    stopRequested = true;
                }
            }
        }

        #region Debugging Routines

        /// <summary>
        /// Compiled out of non-DEBUG builds along with every call to it.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DumpOpenDocs(Inventor.Application app, string context)
        {
            int numOpenDocs = app.Documents.Count;
            string[] fileNames = new string[numOpenDocs];
            for (int i = 0; i < numOpenDocs; i++)
            {
                // Inventor collections are 1-based, so item i+1 fills array slot i.
                Inventor.Document doc = app.Documents[i + 1] as Inventor.Document;
                fileNames[i] = doc.FullFileName;
            }
            foreach (string name in fileNames)
            {
            }
        }

        [Conditional("DEBUG")]
        private static void DumpReferencedFiles(Inventor.Document doc)
        {
            Inventor.ReferencedFileDescriptors refs2 = doc.ReferencedFileDescriptors;
            int count = refs2.Count;
            foreach (Inventor.ReferencedFileDescriptor desc2 in refs2)
            {
            }
        }
        #endregion Debugging Routines
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Core.RuleProcessing;
using System.IO;
using iLogic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Runtime;

namespace iLogic.InventorEvents
{
    class VaultAddinEvents
          : InventorEventsAggregator
    {
        private  Inventor.Application _app;
        private iLogicCentral       _central;

        private ClientOperationEvents _operationEvents;
        private FileAccessEvents      _accessEvents;

        internal VaultAddinEvents(Inventor.Application app, iLogicCentral central)
        {
            _app = app;
            _central = central;

            _operationEvents = app.ClientOperationEvents;
            _accessEvents    = app.FileAccessEvents;
        }

        public void AddHandlers()
        {
            _accessEvents.OnFileDirty += OnFileDirty;
            _central.RuleCompileErrors += OnRuleCompileErrors;
            _central.RuleExecutionError += OnRuleExecutionError;
            _central.ExternalRuleNotFoundError += OnExternalRuleNotFoundError;
        }

        public void RemoveHandlers()
        {
            _accessEvents.OnFileDirty -= OnFileDirty;
            _central.RuleCompileErrors -= OnRuleCompileErrors;
            _central.RuleExecutionError -= OnRuleExecutionError;
            _central.ExternalRuleNotFoundError -= OnExternalRuleNotFoundError;
        }

        public void Detach()
        { }

        #region Event Implementation

        // Define the global unique event code for the Autodesk Vault add-in.
        private const string VaultClientId = "{48B682BC-42E6-4953-84C5-3D253B52E77B}";

        // Mapping of all document to run rules for. The multiple documents can be
        // referring to the same file. One instance per file is sent to the Autodesk
        // Vault and multiple are used to execute rules on so that all rules are
        // run on each document.
        private string[] _affectedFiles;
        // Set of immutable file names for speedy lookup.
        private HashSet<string> _affectedFilesMap;

        // Set of documents that are modified when running rules.
        private HashSet<string> _modifiedFiles = new HashSet<string>();
        // List of opened documents that must be closed after rule execution.
        private List<Document> _docsToRelease;

        // map of files to messages
        private Dictionary<string, HashSet<string>> _fileMessages = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        // mapped list of affected files to the opened documents.
        Dictionary<string, List<Document>> _docsForFilename;

        // Set of files that were found on the system that map to the _affectedFiles.
        HashSet<string> _recentlyFoundFiles;
        // Set of files that were found on the system in the current iteration.
        HashSet<string> _currentFoundFiles;

        // Flag indicating whether rules are currently running.
        private bool _rulesRunning;

        // An internal cache for global side effects of executing rules.
        private Dictionary<InventorDocumentTypes, bool> _haveGlobalTriggers = new Dictionary<InventorDocumentTypes, bool>();

        private void OnFileDirty(string   relativeFileName,
                                 string   libraryName,
                             ref byte[]   customLogicalName,
                                 string   fullFileName,
                                 _Document documentObject,
                                 EventTimingEnum BeforeOrAfter,
                                 NameValueMap    context,
                             out HandlingCodeEnum handlingCode)
        {
            // Marking the event handled only answers the event's out parameter. It does not cancel
            // anything done here.
            handlingCode = HandlingCodeEnum.kEventHandled;

            // Dirty notifications only count while rules run on a file in the check-in set. Edits
            // made outside rule execution, or to unrelated files, are not reported as modified by
            // rules.
            if (_rulesRunning && _affectedFilesMap != null && _affectedFilesMap.Contains(fullFileName))
            {
                _modifiedFiles.Add(fullFileName);
            }
        }

        private HashSet<string> GetFileMessages(string fullFileName)
        {
            HashSet<string> messages;
            // One message set per file, keyed case-insensitively. Using a set means a rule that
            // reports the same error twice records it only once.
            if (_fileMessages.TryGetValue(fullFileName, out messages))
            {
                return messages;
            }

            messages = new HashSet<string>();
            _fileMessages[fullFileName] = messages;
            return messages;
        }

        private void AddFileMessage(string fullFileName, string message)
        {
            HashSet<string> messages = GetFileMessages(fullFileName);
            messages.Add(message);
        }

        private void OnRuleCompileErrors(object sender, RuleCompileErrorsEventArgs e)
        {
            // Errors are recorded only while a check-in set exists and only for its files. Rule
            // errors from other documents are ignored.
            if (_affectedFilesMap != null)
            {
                string filename = e.Document.FullFileName;
                if (_affectedFilesMap.Contains(filename))
                {
                    string msg = string.Format(iLogic.My.Resources.ExceptionMsgs.CompileErrorInVaultCheckInRule, e.Rule.Name);
                    AddFileMessage(filename, msg);
                }
            }
        }

        private void OnRuleExecutionError(object sender, RuleErrorEventArgs e)
        {
            if (_affectedFilesMap != null)
            {
                string filename = e.Document.FullFileName;
                if (_affectedFilesMap.Contains(filename))
                {
                    string msg = string.Format(iLogic.My.Resources.ExceptionMsgs.RuntimeErrorInVaultCheckInRule, e.Rule.Name);
                    msg += System.Environment.NewLine;
                    msg += e.Exception.Message;
                    AddFileMessage(filename, msg);
                }
            }
        }

        private void OnExternalRuleNotFoundError(object sender, ExternalRuleNotFoundEventArgs e)
        {
            if (_affectedFilesMap != null)
            {
                string filename = e.Document.FullFileName;
                if (_affectedFilesMap.Contains(filename))
                {
                    string msg = string.Format(iLogic.My.Resources.ExceptionMsgs.ExternalRuleNotFoundInVaultCheckIn, e.RuleName);
                    AddFileMessage(filename, msg);
                }
            }
        }

        #endregion Event Implementation

        /// <summary>
        /// Find the documents if already open with the specified filename.
        /// If there are multiple model state representations for assemblies
        /// the list of documents will be limited to one per file.
        /// </summary>
        /// <param name="app">The Inventor Application object.</param>
        /// <param name="filename">The document filename to find.</param>
        /// <returns>
        /// Returns the list of documents. There will be multiple documents in the
        /// list open if there are multiple model states in the same assembly file.
        /// </returns>
        private List<Document> FindOpenDocuments(Inventor.Application app, string filename)
        {
            List<Document> docList = new List<Document>();

            // Assemblies are included to check for model states. There is one 
            // document instance per model state in the assembly so only one
            // per assembly filename.
            string ext = GetExtension(filename);

            // Search through the documents that are already open.
            foreach (Document doc in app.Documents)
            {
                if (doc.Open)
                {
                    // File names are compared case-insensitively, since Windows paths differ only
                    // in case between callers.
                    if (string.Equals(doc.FullFileName, filename, StringComparison.OrdinalIgnoreCase))
                    {
                        docList.Add(doc);
                        // Only parts and assemblies can have several open documents for one file,
                        // one per model state. For every other type the first match is enough.
                        if (ext != ".ipt" && ext != ".iam")
                        {
                            // Only return one for non-model states.
                            break;
                        }
                    }
                }
            }
            // If there is more than one document in the list and it is a model state 
            // document, then only take the one for the active model state. This is to 
            // save memory and avoid closing a document that was needed to open.
            if (docList.Count > 1)
            {
                return RemoveExtraModelStateDocuments(docList);
            }
            return docList;
        }

        private static string GetExtension(string filename)
        {
            // Lower-casing the extension lets the string comparisons against ".ipt", ".iam" and
            // ".dwg" match any casing.
            return Path.GetExtension(filename).ToLower();
        }

        private bool SupportsChecks(string filename)
        {
            string ext = GetExtension(filename);
            if (InventorDocumentTypesUtil.GetDocumentType(ext) == InventorDocumentTypes.eUnknownDocumentType)
            {
                return false;
            }
            // A DWG file counts only when it was made by Inventor. Other DWG files are not opened
            // for checks.
            if (ext == ".dwg" && !_app.FileManager.IsInventorDWG(filename))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Using global data structures decides whether the files need to be opened.
        /// This speeds up considerably when no rules will need to run on open.
        /// </summary>
        /// <param name="filename">The full filename of the document to check.</param>
        /// <returns>True if need to open the document for checking.</returns>
        private bool NeedToOpen(string filename)
        {
            // If there is a global rule for all event codes then
            // open the file as we don't know what event codes the rule contains.
            bool needToOpen = _haveGlobalTriggers[InventorDocumentTypes.eAllDocumentTypes];
            if (!needToOpen)
            {
                // Check if the document type has a rule. Only open if has rules.
                InventorDocumentTypes docType = InventorDocumentTypesUtil.GetDocumentType(GetExtension(filename));
                // The answer for each document type is asked of the global rules manager once and
                // cached. Later files of the same type cost only a dictionary lookup.
                if (!_haveGlobalTriggers.TryGetValue(docType, out needToOpen))
                {
                    needToOpen = _central.GlobalRulesOnEventsManager.ContainsAnyRules(docType, InventorEventCode.FileDataSetFinished);
                    _haveGlobalTriggers[docType] = needToOpen;
                }
            }


            // Even with no global rule for this type, the file is opened by default so that rules
            // stored in the document itself can run. This can be switched off through the
            // environment setting below.
            if (!needToOpen)
            {
                //This may be the case if the global trigger system is off
                needToOpen = OpenToCheckForInternalTriggers;
            }

            return needToOpen;
        }

        private static bool? _openToCheckForInternalTriggers;
        private static bool OpenToCheckForInternalTriggers
        {
            get
            {
                if (!_openToCheckForInternalTriggers.HasValue)
                {
                    //The ability to open all for checking internal triggers, can turned off by environment variable
                    //There is no GUI for this setting, but if users experience problems with checking in and speed, 
                    //it can be turned off by setting the environment
                    string uninteruptedOpenSetting = System.Environment.GetEnvironmentVariable("iLogicCheckInOpenAll");
                    // Unset or empty means on. Values starting with "1", or with "T" or "t", also
                    // mean on. Any other value turns it off. The result is read once per process
                    // and cached in a static field.
                    _openToCheckForInternalTriggers = //default is true
                        string.IsNullOrEmpty(uninteruptedOpenSetting)
                        || uninteruptedOpenSetting.StartsWith("1")
                        || uninteruptedOpenSetting.StartsWith("T", StringComparison.OrdinalIgnoreCase);
                }
                return _openToCheckForInternalTriggers.Value;
            }
        }

        private class ModelStateInfo
        {
            internal ModelStateInfo(bool isFactory, string modelStateName)
            {
                this.IsFactory = isFactory;
                this.ModelStateName = modelStateName;
            }

            internal bool IsFactory { get; }
            public string ModelStateName { get; }
        }
        /// <summary>
        /// Find the file on disk and open the document and add to the
        /// mapping list of open documents.
        /// </summary>
        /// <param name="filename">The filename to open.</param>
        /// <param name="finalTry">True if this is the last try to open the document
        /// after no documents in Inventor are already open and we've looked for
        /// model state members.</param>
        /// <param name="docList">The list the opened documents are added to.</param>
        private void OpenAndAddDocuments(string filename, bool finalTry, List<Document> docList)
        {
            string ext = GetExtension(filename);
            if (ext == ".iam" || ext == ".ipt")
            {
                //gets model states
                // Look through the available open documents and look for documents 
                // whose external file referneces match this filename. Note that no 
                // model state member documents are returned and if the model state 
                // document is open the first one will be set to the model state.
                HashSet<string> foundModelStateNames = FindModelStatesToOpen(filename);
                if (foundModelStateNames.Count > 0)
                {
                    // With two or more states wanted, each one needs its own document, so they are
                    // loaded through a temporary assembly. With exactly one, a direct open with
                    // that state is enough.
                    if (foundModelStateNames.Count > 1)
                    {
                        OpenModelStateMemberDocuments(filename, foundModelStateNames, docList);
                    }
                    else
                    {
                        OpenAndAddDocument(filename, ext, foundModelStateNames.First(), docList);
                    }
                    // Recording the file as found lets later passes of FindModelStatesToOpen scan
                    // only files that have been located.
                    _currentFoundFiles.Add(filename);
                    return;
                }
                else if(!finalTry)
                {
                    return;
                }
            }

            OpenAndAddDocument(filename, ext, null, docList);
            _currentFoundFiles.Add(filename);
        }

        private void OpenAndAddDocument(string filename, string extension, string modelStateName, List<Document> docList)
        {
            NameValueMap openOptions = _app.TransientObjects.CreateNameValueMap();
            // Unresolved references are skipped so that opening does not stop to prompt during
            // check-in.
            openOptions.Add("SkipAllUnresolvedFiles", true);
            Document opendoc;
            if (extension == ".iam" || extension == ".ipt")
            {
                // A null or empty state name means the caller has no state in mind, so the file
                // opens with its last active model state and design view.
                if (string.IsNullOrEmpty(modelStateName))
                {
                    // Use the last active state
                    modelStateName = _app.FileManager.GetLastActiveModelState(filename);
                }
                openOptions.Add("ModelState", modelStateName);

                string repName = _app.FileManager.GetLastActiveDesignViewRepresentation(filename);
                openOptions.Add("DesignViewRepresentation", repName);
            }

            // Opening with visibility set to false keeps documents out of the user's window.
            // Everything opened here is listed in _docsToRelease so it can be closed after the
            // rules run.
            opendoc = (Document)_app.Documents.OpenWithOptions(filename, openOptions, false);

            // Add the document to the list of documents for running
            // the rules.
            docList.Add(opendoc);
            // After rules are executed the document must be closed. So we add
            // them to keep track of which ones we've opened here.
            _docsToRelease.Add(opendoc);
        }

        private void OpenModelStateMemberDocuments(string filename, HashSet<string> modelStates, List<Document> docList)
        {
            //Open state occurrences in a hidden, temp in-memory assembly
            //Note: we did not want to use the open temp file that
            //the file access event wants us to open for filename,
            //because opening that file only opens the active model state
            //of the file.
            AssemblyDocument tempAssem = (AssemblyDocument)_app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", false);
            _docsToRelease.Add(tempAssem);
            AssemblyComponentDefinition tempDef = tempAssem.ComponentDefinition;
            Matrix origin = _app.TransientGeometry.CreateMatrix();
            foreach (string stateName in modelStates)
            {
                //open the named state of the file
                //when adding an occurrence of the file, in model state name brackets
                string modelFileSpec = filename + "<" + stateName + ">";
                // Adding an occurrence with the "<state>" suffix makes Inventor load that model
                // state. The occurrence's definition document is the member document that rules
                // are run on.
                Document modelDoc = (Document)tempDef.Occurrences.Add(modelFileSpec, origin).Definition.Document;
                docList.Add(modelDoc);
            }
        }

        private HashSet<string> FindModelStatesToOpen(string filename)
        {
            //look in the opened documents for occurrences of the file in the
            //file access event list, and gather any model states, to open later
            HashSet<string> modelStatesWanted = new HashSet<string>();
            foreach (KeyValuePair<string, List<Document>> p in _docsForFilename)
            {
                string otherName = p.Key;
                if (!string.Equals(otherName, filename, StringComparison.OrdinalIgnoreCase))
                {
                    // Optimization: exclude the files which were not found on disk.
                    if (_recentlyFoundFiles != null && !_recentlyFoundFiles.Contains(otherName))
                    {
                        continue;
                    }

                    // Optimization: it cannot have model states so skip.
                    if (GetExtension(otherName) == ".ipt")
                    {
                        continue;
                    }

                    // Do not return member documents of the model states as these are
                    // not used to open the document.
                    List<Document> versionList = p.Value;
                    if (versionList.Count == 0)
                    {
                        continue;
                    }
                    foreach (Document indocument in versionList)
                    {
                        foreach (DocumentDescriptor descr in indocument.ReferencedDocumentDescriptors)
                        {
                            string otherFile = descr.ReferencedFileDescriptor.FullFileName;
                            if (string.Equals(otherFile, filename, StringComparison.OrdinalIgnoreCase))
                            {
                                //this document refers to another version of the file we're trying to open
                                //use the difference in name to figure out the state name
                                string versionedFileSpec = descr.FullDocumentName;
                                // A reference to "file.iam<State>" has a FullDocumentName longer
                                // than the file name by the bracketed state. Example: "C:\a.iam"
                                // (8 chars) and "C:\a.iam<Big>" (13 chars) give a length of 5, so
                                // Substring(9, 3) yields "Big". A reference without brackets adds
                                // nothing.
                                if (versionedFileSpec.Length > otherFile.Length)
                                {
                                    int length = versionedFileSpec.Length - otherFile.Length;
                                    // Exclude the <> brackets.
                                    string modelStateName = versionedFileSpec.Substring(otherFile.Length + 1, length - 2);
                                    modelStatesWanted.Add(modelStateName);
                                }
                            }
                        }
                    }
                }
            }
            return modelStatesWanted;
        }

        /// <summary>
        /// If there is more than one document in the list and it is a model state 
        /// document, then only take the one for the active model state. This is to 
        /// save memory and avoid closing a document that was needed to open.
        /// </summary>
        /// <param name="docList">The documents to be mapped per matching filename.</param>
        /// <returns>The reduced list of documents. A copy of the list if a reduction
        /// of documents is employed.</returns>
        private static List<Document> RemoveExtraModelStateDocuments(List<Document> docList)
        {
            // Check what documents are factory documents or that has the same name as the factory.
            // Cache the result in a map to only need to check it once for each document.
            Dictionary<Document, ModelStateInfo> modelStateInfoMap = new Dictionary<Document, ModelStateInfo>();
            Document factoryDoc = null;
            foreach (Document doc in docList)
            {
                // The factory document and the member document of its active state describe the
                // same state. Caching each document's kind and state name avoids asking the API
                // twice.
                bool isFactory = ModelStateUtils.IsModelStateFactory(doc);
                modelStateInfoMap[doc] = new ModelStateInfo(isFactory, doc.ModelStateName);
                if (isFactory)
                {
                    factoryDoc = doc;
                }
            }
            if (factoryDoc != null)
            {
                Document matchingModelStateDoc = null;
                foreach (KeyValuePair<Document, ModelStateInfo> entry in modelStateInfoMap)
                {
                    ModelStateInfo info = entry.Value;
                    // Only the first non-factory document whose state name equals the factory's is
                    // dropped. The factory itself and all other states are kept.
                    if (!info.IsFactory && info.ModelStateName == factoryDoc.ModelStateName)
                    {
                        //not the factory but has that active name.
                        matchingModelStateDoc = entry.Key;
                        break;
                    }
                }
                // Take out the document that duplicates the factory's model state.
                if (matchingModelStateDoc != null)
                {
                    // A new list is built so the caller's list is not changed. The removal
                    // compares by reference, not by document equality.
                    List<Document> docList2 = new List<Document>();
                    foreach (Document document in docList)
                    {
                        if (!object.ReferenceEquals(document, matchingModelStateDoc))
                        {
                            docList2.Add(document);
                        }
                    }
                    // Only return these.
                    return docList2;
                }
            }
            return docList;
        }
    }
}

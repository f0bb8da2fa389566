/*
 * Turns text typed into a file dialog into resolved folders or files, doing the work on
 * thread-pool tasks and reporting back on the dispatcher of the thread that created the resolver.
 * Each async entry point runs ParseAsDirectory, the list form of ParseAsFile, or both. It then
 * packs the result code, resolved paths, PIDL and PathListForHistory into
 * PathResolverFinishedEventArgs and raises ResolverFinished through OnResolverFinished. Both
 * parsers fall back to ParseAsShellLink to follow .lnk files, and they overwrite ResolvingPath and
 * PathListForHistory as they go. Cancel only suppresses the finishing event and the save-mode
 * extension lookup; the parsing itself still runs to completion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    #region FileDialogPathResolver
    internal class FileDialogPathResolver
    {
        #region Local variables

        private string _CurrentDir;
        private bool _IsOpenFileDialog;
        /// <summary>
        /// Cloned at construction, so later changes to the dialog's selected filter do not change
        /// what this resolver matches against.
        /// </summary>
        private string[] _FilterSpec;
        /// <summary>
        /// Passed through to FileDialogTerm when a save-mode name needs its extension resolved.
        /// </summary>
        private Int64 _FileDialogInterface;
        private object _Owner;
        private bool _IsCanceled;
        /// <summary>
        /// Guards _IsCanceled, which Cancel sets from the caller's side and the worker task reads.
        /// </summary>
        private readonly object _LockObj = new object();

        #endregion

        #region Public properites
        /// <summary>
        /// Collects the paths to record in history; both parsers clear it on entry. The same list
        /// object is handed to the event args, so a later parse on this resolver changes what an
        /// earlier handler holds.
        /// </summary>
        public List<string> PathListForHistory
        {
            get;
            set;
        } = new List<string>();
        #endregion

        #region Public methods

        /// <summary>
        /// Construct this on the dispatcher thread that should receive ResolverFinished.
        /// Dispatcher.FromThread returns null on a thread without a dispatcher, and then the event
        /// is never raised and the extension lookup is skipped.
        /// </summary>
        public FileDialogPathResolver(object owner, FileDialogData dlgData)
        {
            DispatcherMain = Dispatcher.FromThread(Thread.CurrentThread);
            _Owner = owner;
            _CurrentDir = dlgData.CurrentDir;
            _IsOpenFileDialog = dlgData.IsOpenFileDialog;
            _FilterSpec = (string[])dlgData.Filter.GetSelectedFilterSpec().Clone();
            _FileDialogInterface = dlgData.FileDialogInterface;
        }

        /// <summary>
        /// Can be replaced after construction; the getter is private, so only this class marshals
        /// calls through it.
        /// </summary>
        public Dispatcher DispatcherMain
        {
            private get;
            set;
        }

        public void Cancel()
        {
            lock (_LockObj)
            {
                _IsCanceled = true;
            }
        }

        public bool IsCanceled()
        {
            lock (_LockObj)
            {
                return _IsCanceled;
            }
        }

        public event EventHandler ResolverFinished;
        /// <summary>
        /// Invoke is synchronous, so the worker task blocks until every handler on the dispatcher
        /// thread has returned. Cancellation is checked before marshalling, so a Cancel that
        /// arrives after the check does not stop the event.
        /// </summary>
        protected void OnResolverFinished(EventArgs e)
        {
            if (false == IsCanceled())
            {
                DispatcherMain?.Invoke(delegate ()
                {
                    ResolverFinished?.Invoke(this, e);
                });
            }
        }

        #endregion

        #region Public methods that execute ParseAsFile, ParseAsDirectory, and ParseAsFileDirectory on Task.

        /// <summary>
        /// Holds the text examined most recently: the raw input, an expanded list entry, or a
        /// link's target. It is copied into the event args so an error can name what failed.
        /// </summary>
        public string ResolvingPath
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves every entry of pathList as a file and reports the collected full paths together
        /// with the overall result.
        /// </summary>
        public Task ParseAsFileAsync(List<string> pathList)
        {
            return Task.Run(() =>
            {
                List<string> fullFilePathList = new List<string>();
                EPathNameResult res = ParseAsFile(pathList, ref fullFilePathList);
                PathResolverFinishedEventArgs e = new PathResolverFinishedEventArgs(_Owner)
                {
                    Result = res,
                    FullFilePathList = fullFilePathList,
                    ResolvingPath = ResolvingPath,
                    PathListForHistory = PathListForHistory
                };
                OnResolverFinished(e);
            });
        }

        /// <summary>
        /// Resolves one piece of text as a folder. bForAddressCB is true for address-box text, and
        /// in that case no wildcard filter is split off.
        /// </summary>
        public Task ParseAsDirectoryAsync(bool bForAddressCB, string inputtedText)
        {
            return Task.Run(() =>
            {
                IntPtr resolvedPIDL = IntPtr.Zero;
                string resolvedFullPath = string.Empty;
                string fileFilter = string.Empty;
                EPathNameResult res = ParseAsDirectory(bForAddressCB, inputtedText, out resolvedPIDL, out resolvedFullPath, out fileFilter);
                PathResolverFinishedEventArgs e = new PathResolverFinishedEventArgs(_Owner)
                {
                    Result = res,
                    ResolvedPIDL = resolvedPIDL,
                    ResolvedFullPath = resolvedFullPath,
                    ResolvedFilterSpec = fileFilter,
                    ResolvingPath = ResolvingPath,
                    PathListForHistory = PathListForHistory
                };
                OnResolverFinished(e);
            });
        }

        /// <summary>
        /// Tries a single entry as a folder first and then as files. For example, ["C:\Temp"]
        /// resolves to a folder PIDL and skips the file pass, while ["a", "b"] never tries the
        /// folder pass.
        /// </summary>
        public Task ParseAsDirectoryFileAsync(bool bForAddressCB, List<string> pathList)
        {
            return Task.Run(() =>
            {
                EPathNameResult res = EPathNameResult.OK;
                IntPtr resolvedPIDL = IntPtr.Zero;
                string resolvedFullPath = string.Empty;
                string fileFilter = string.Empty;
                List<string> fullFilePathList = new List<string>();
                if (pathList.Count == 1)
                {
                    // get directory only if pathdame has 1 item.
                    res = ParseAsDirectory(false, pathList[0], out resolvedPIDL, out resolvedFullPath, out fileFilter);
                }
                // Whenever the folder pass yields no PIDL, including when it failed, the file pass
                // runs and its result code replaces the folder result.
                if (resolvedPIDL == IntPtr.Zero)
                {
                    // get files if no directory was resolved.
                    res = ParseAsFile(pathList, ref fullFilePathList);
                }
                PathResolverFinishedEventArgs e = new PathResolverFinishedEventArgs(_Owner)
                {
                    Result = res,
                    ResolvedPIDL = resolvedPIDL,
                    ResolvedFullPath = resolvedFullPath,
                    ResolvedFilterSpec = fileFilter,
                    FullFilePathList = fullFilePathList,
                    ResolvingPath = ResolvingPath,
                    PathListForHistory = PathListForHistory
                };
                OnResolverFinished(e);
            });
        }
        #endregion

        #region Private methods that do parsing the path

        // Path can be either directory or file.
        private EPathNameResult ParseAsDirectory(bool bForAddressCB, string inputtedText, out IntPtr resolvedPIDL, out string resolvedFullPath, out string filterSpec)
        {
            // Tries, in order, a search-ms location, an existing directory (absolute or relative
            // to the current folder) and a shell link, and returns the first success with a
            // shell-allocated PIDL. Empty or whitespace input returns OK with nothing resolved.
            PathListForHistory.Clear();
            ResolvingPath = inputtedText;
            string currentDir = _CurrentDir;
            resolvedFullPath = string.Empty;
            resolvedPIDL = IntPtr.Zero;
            filterSpec = string.Empty;
            if (string.IsNullOrWhiteSpace(inputtedText))
            {
                return EPathNameResult.OK;
            }

            string pathName = Environment.ExpandEnvironmentVariables(inputtedText);

            // This code will detect the presence of valid filter spec when user tries to enter the file name with wild char.
            if ((false == bForAddressCB) && (FileDialogUtil.HasWildChar(pathName)))
            {
                // Split pathName to folder path and filter spec.
                int indexOfSeparator = pathName.LastIndexOf(Path.DirectorySeparatorChar);
                // Take filter spec first.
                string tempFilterSpec = string.Empty;
                // Example: "C:\Docs\*.txt" gives filter "*.txt" and folder "C:\Docs\". "*.txt"
                // alone has no separator (index -1), so the filter is the whole text and the
                // folder part is empty, which later combines to the current folder. A trailing
                // separator leaves the filter empty.
                if (indexOfSeparator < (pathName.Length - 1))
                {
                    tempFilterSpec = pathName.Substring(indexOfSeparator + 1);
                }
                // Take folder path next.
                string tempPathName = string.Empty;
                if (indexOfSeparator > -1)
                {
                    tempPathName = pathName.Substring(0, indexOfSeparator + 1);
                }
                // update pathName and filterSpec.
                pathName = tempPathName;
                filterSpec = tempFilterSpec;
            }

            // Text containing a separator is reported as a missing directory, and a bare name as a
            // location that cannot be opened. The same split is used further down when nothing is
            // found.
            if (FileDialogUtil.HasInvalidChar(true, pathName))
            {
                // There might be invalid Windows url.
                if (inputtedText.Contains(Path.DirectorySeparatorChar))
                {
                    return EPathNameResult.DirectoryDoesNotExist;
                }
                return EPathNameResult.CannotOpenLocation;
            }

            // Attempt to parse it as a search: protocol.
            ParseAsSearchProtocol(bForAddressCB, pathName, out resolvedPIDL, out resolvedFullPath);
            // Both a path and a PIDL are required. Search-ms text that does not equal the current
            // folder leaves both empty and falls through to the ordinary directory checks.
            if (false == string.IsNullOrEmpty(resolvedFullPath) && (IntPtr.Zero != resolvedPIDL))
            {
                return EPathNameResult.OK;
            }

            // Path.Combine returns pathName unchanged when it is rooted, so absolute input ignores
            // the current folder.
            string tryPath = Path.Combine(currentDir, pathName);
            bool exists = true;
            // Network paths are not checked with Directory.Exists. exists stays true for them, and
            // they are still offered to the shell-link check below.
            bool bIsNetworkPath = FileDialogUtil.IsNetworkPath(tryPath);
            if (false == bIsNetworkPath)
            {
                // Path.Combine helps to cover both Absolute and Relative path. 
                exists = Directory.Exists(tryPath);
            }
            if ((false == exists) || (true == bIsNetworkPath))
            {
                // if tryPath cannot be treated as Directory, check if a shell link fits.
                using (ShellLinkItem shellLinkItem = new ShellLinkItem())
                {
                    // Passing null as the filter spec means the link result is kept only when the
                    // link targets a folder; otherwise it is reset.
                    EPathNameResult slRes = ParseAsShellLink(tryPath, null, shellLinkItem);
                    if (EPathNameResult.OK != slRes)
                    {
                        return slRes;
                    }
                    if (string.IsNullOrEmpty(shellLinkItem.TargetFullPath) == false && shellLinkItem.TargetPIDL != IntPtr.Zero)
                    {
                        resolvedFullPath = shellLinkItem.TargetFullPath;
                        // shellLinkItem is disposed when the using block ends, so the returned
                        // PIDL is a separate copy. History records the link file itself, not its
                        // target.
                        resolvedPIDL = NativeMethods.ILClone(shellLinkItem.TargetPIDL);
                        PathListForHistory.Add(shellLinkItem.LinkFullPath);
                        return EPathNameResult.OK;
                    }
                }
            }
            if (false == exists)
            {
                // tryPath does not exists, and no shell link.
                if (inputtedText.Contains(Path.DirectorySeparatorChar))
                {
                    return EPathNameResult.DirectoryDoesNotExist;
                }
                return EPathNameResult.CannotOpenLocation;
            }
            // Normalises relative segments such as ".." before the path is given to the shell.
            tryPath = Path.GetFullPath(tryPath);

            // The folder test uses the attributes the shell reports, so a path that exists but is
            // not a folder to the shell is rejected. Any PIDL obtained is freed before a failure
            // is returned.
            NativeMethods.SFGAOF outItems = NativeMethods.SFGAOF.SFGAO_NONE;
            // Shell knows more about folder than .Net framework, so the following logic is required.
            if (NativeMethods.NOERROR != NativeMethods.SHParseDisplayName(
                tryPath,
                IntPtr.Zero,
                out resolvedPIDL,
                NativeMethods.SFGAOF.SFGAO_FILESYSANCESTOR | NativeMethods.SFGAOF.SFGAO_FOLDER | NativeMethods.SFGAOF.SFGAO_STREAM,
                out outItems)
             || (false == FileDialogUtil.IsFolder((Int32)outItems)))
            {
                // This is not a folder.
                if (IntPtr.Zero != resolvedPIDL)
                {
                    NativeMethods.ILFree(resolvedPIDL);
                    resolvedPIDL = IntPtr.Zero;
                }
                if (bIsNetworkPath)
                {
                    return EPathNameResult.NetworkNotAccessible;   // might be a network protocol
                }
                return EPathNameResult.DirectoryDoesNotExist;
            }

            // The reported path and the history entry are read back from the PIDL, not taken from
            // the typed text.
            resolvedFullPath = FileDialogUtil.GetFolderFullPath(resolvedPIDL);
            PathListForHistory.Add(resolvedFullPath);
            return EPathNameResult.OK;
        }

        // pathName is expected as a name listed in a dialog (without extension).
        // output resolvdFullPath can be string.Empty, in such a case, giving Path to File Extension Resolver works.
        private EPathNameResult ParseAsFile(string pathName, string[] filterSpec, out string resolvedFullPath)
        {
            // Splits pathName at the last separator, checks the name part for invalid characters
            // and the folder part for existence, then looks for the file, trying the filter spec
            // if the plain name is missing. In open mode a missing file is an error. In save mode
            // a reserved name is an error, an existing file returns FileAlreadyExists with its
            // path, and a missing one returns OK with the path to create.
            resolvedFullPath = string.Empty;

            int indexOfSeparator = pathName.LastIndexOf(Path.DirectorySeparatorChar);
            // Take file name first.
            string tempFileName = string.Empty;
            // Example: "sub\part" splits into name "part" and folder "sub\", while "part" gives
            // folder "", so the current folder itself is checked.
            if (indexOfSeparator < (pathName.Length - 1))
            {
                tempFileName = pathName.Substring(indexOfSeparator + 1);
            }
            // Take folder path next.
            string tempPathName = string.Empty;
            if (indexOfSeparator > -1)
            {
                tempPathName = pathName.Substring(0, indexOfSeparator + 1);
            }

            if (FileDialogUtil.HasInvalidChar(false, tempFileName))
            {
                return EPathNameResult.InvalidFileNameChar;
            }

            string currentDir = _CurrentDir;

            string resultingPath = Path.Combine(currentDir, tempPathName);
            bool exists = true;
            if (false == FileDialogUtil.IsNetworkPath(resultingPath))
            {
                exists = Directory.Exists(resultingPath);
            }
            if (!exists)
            {
                return EPathNameResult.FilePathDoesNotExist;
            }

            // Combines the whole text rather than the split parts, so rooted input replaces the
            // current folder.
            string fullPath = Path.Combine(currentDir, pathName);

            // Invoke file extension resolving
            ResolveFileExtension(ref fullPath);

            // In open mode ResolveFileExtension leaves fullPath unchanged. In save mode fullPath
            // becomes whatever FileDialogTerm returned, or empty if the lookup was skipped.
            exists = File.Exists(fullPath);
            if (!exists)
            {
                // check again with filterSpec
                exists = _TryResolveFileWithFilterSpec(ref fullPath, filterSpec);
            }

            // An unmatched path is kept as built, because a save target need not exist yet.
            string resolvedFullPath2 = fullPath;
            if (exists)
            {
                resolvedFullPath2 = Path.GetFullPath(fullPath);
            }

            if (_IsOpenFileDialog)
            {
                if (!exists)
                {
                    return EPathNameResult.FileDoesNotExist;
                }
            }
            else
            {
                if (FileDialogUtil.IsReservedFileName(resolvedFullPath2))
                {
                    return EPathNameResult.FileNameIsReserved;
                }

                if (exists)
                {
                    resolvedFullPath = resolvedFullPath2;
                    return EPathNameResult.FileAlreadyExists;
                }
            }
            resolvedFullPath = resolvedFullPath2;
            return EPathNameResult.OK;
        }

        // pathList is expected as file names listed in a dialog (without extension).
        // can include wildcard.
        private EPathNameResult ParseAsFile(List<string> pathList, ref List<string> fullFilePathList)
        {
            // Clears history, then resolves each non-blank entry in turn, accumulating paths into
            // fullFilePathList. The first non-OK result ends the loop and is returned. In save
            // mode only the first non-blank entry is processed.
            PathListForHistory.Clear();
            foreach (var item in pathList)
            {
                if (string.IsNullOrWhiteSpace(item))
                {
                    continue;
                }
                string pathName = Environment.ExpandEnvironmentVariables(item);
                ResolvingPath = pathName;

                string resolvedFullPath;
                EPathNameResult fileRes = ParseAsFile(pathName, _FilterSpec, out resolvedFullPath);
                // Empty results and paths ending in .lnk go to the link check, so a usable link
                // contributes its target to the list instead of the link file.
                if ((false == string.IsNullOrEmpty(resolvedFullPath)) && (false == resolvedFullPath.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase)))
                {
                    fullFilePathList.Add(resolvedFullPath);
                    PathListForHistory.Add(resolvedFullPath);
                }
                else
                {
                    using (ShellLinkItem shellLinkItem = new ShellLinkItem())
                    {
                        EPathNameResult slRes = ParseAsShellLink(pathName, _FilterSpec, shellLinkItem);
                        if (EPathNameResult.OK != slRes)
                        {
                            return slRes;
                        }
                        if (string.IsNullOrEmpty(shellLinkItem.TargetFullPath) == false && shellLinkItem.TargetPIDL != IntPtr.Zero)
                        {
                            fullFilePathList.Add(shellLinkItem.TargetFullPath);
                            PathListForHistory.Add(shellLinkItem.LinkFullPath);
                            // A missing file that turns out to be a link with a usable target
                            // counts as found. Other codes, such as FileAlreadyExists, are kept.
                            if (EPathNameResult.FileDoesNotExist == fileRes)
                            {
                                fileRes = EPathNameResult.OK;
                            }
                        }
                    }
                }
                // The link branch above runs even when fileRes failed, so a link target can be
                // added before another failure is returned.
                if (EPathNameResult.OK != fileRes)
                {
                    return fileRes;
                }
                if (!_IsOpenFileDialog)
                {
                    break; // SaveAs and GetFolder mode can handle one file only.
                }
            }
            return EPathNameResult.OK;
        }

        private EPathNameResult ParseAsShellLink(string pathName, string[] filterSpec, ShellLinkItem shellLinkItem)
        {
            // OK here only means no error; callers tell a usable link by a non-empty
            // TargetFullPath and a non-zero TargetPIDL on shellLinkItem. The only failure code
            // returned is LinkTargetNotAccessible.
            if (string.IsNullOrEmpty(pathName))
            {
                return EPathNameResult.OK;
            }

            string resolvedFullPath = string.Empty;
            // compose special filter specd for shell link.
            string[] filterSpec1 = new string[] { "*.lnk" };

            // The result code is ignored; only the resolved path matters, and it must end in .lnk
            // to be treated as a link.
            ParseAsFile(pathName, filterSpec1, out resolvedFullPath);
            if (string.IsNullOrEmpty(resolvedFullPath) || false == resolvedFullPath.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
            {
                // cannot be a shell link.
                return EPathNameResult.OK;
            }

            shellLinkItem.ResetResult();
            shellLinkItem.LinkFullPath = resolvedFullPath;
            FileDialogUtil.GetShellLinkInfo(ref shellLinkItem);
            if (false == FileDialogUtil.IsFlagOn(shellLinkItem.Flag, 0x00010000))
            {
                // Not a qualified shell link. Could not get target path, so just drop it.
                shellLinkItem.ResetResult();
                return EPathNameResult.OK;
            }

            // From here on ResolvingPath names the link target, so an error reported afterwards
            // refers to where the link points.
            ResolvingPath = shellLinkItem.TargetFullPath;
            if (IntPtr.Zero == shellLinkItem.TargetPIDL)
            {
                return EPathNameResult.LinkTargetNotAccessible;
            }
            // With no filter spec the link must point at a folder. With a filter spec it must
            // point at a non-folder whose path ParseAsFile resolves to a non-empty result;
            // anything else is reset below.
            if (null == filterSpec)
            {
                // ignoring filterSpec. might a folder
                if (FileDialogUtil.IsFolder(shellLinkItem.Flag)
                    && IntPtr.Zero != shellLinkItem.TargetPIDL)
                {
                    return EPathNameResult.OK;
                }
            }
            else
            {
                // check if matching with filterSpec.
                if (false == FileDialogUtil.IsFolder(shellLinkItem.Flag)
                    && false == string.IsNullOrEmpty(shellLinkItem.TargetFullPath)
                    && IntPtr.Zero != shellLinkItem.TargetPIDL)
                {
                    string resolvedFullPath2 = string.Empty;
                    ParseAsFile(shellLinkItem.TargetFullPath, filterSpec, out resolvedFullPath2);
                    if (false == string.IsNullOrEmpty(resolvedFullPath2))
                    {
                        // .lnk qualifies as a valid extension with a filter spec.
                        return EPathNameResult.OK;
                    }
                }
            }
            // drop the unqualified .lnk
            shellLinkItem.ResetResult();

            return EPathNameResult.OK;
        }


        private void ParseAsSearchProtocol(bool bForAddressCB, string pathName, out IntPtr resolvedPIDL, out string resolvedFullPath)
        {
            // Resolves only text that starts with "search-ms:" and equals the current folder,
            // compared case-insensitively; any other search text yields nothing. If
            // SHParseDisplayName gives no PIDL, the caller's PIDL check treats the text as
            // unresolved.
            resolvedPIDL = IntPtr.Zero;
            resolvedFullPath = string.Empty;
            if (string.IsNullOrEmpty(pathName) || (false == pathName.StartsWith("search-ms:", StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            if (string.Compare(pathName, _CurrentDir, true) == 0)
            {
                resolvedFullPath = pathName;
                NativeMethods.SFGAOF outItems = NativeMethods.SFGAOF.SFGAO_NONE;
                NativeMethods.SHParseDisplayName(pathName, IntPtr.Zero, out resolvedPIDL, NativeMethods.SFGAOF.SFGAO_NONE, out outItems);
            }
        }

        private void ResolveFileExtension(ref string fullFilePath)
        {
            // Open mode keeps the path as typed. In save mode the lookup runs on the dispatcher
            // thread while the worker waits; if the resolver is canceled or has no dispatcher, the
            // path becomes empty.
            if (_IsOpenFileDialog)
            {
                return;
            }
            string resolvedFullFilePath = string.Empty;
            string filePath = fullFilePath;

            // Intentionally Synchronized execution.
            if (false == IsCanceled())
            {
                DispatcherMain?.Invoke(delegate ()
                {
                    FileDialogTerm.Instance.ResolveFileExtension(_FileDialogInterface, filePath, out resolvedFullFilePath);
                });
            }

            fullFilePath = resolvedFullFilePath;
        }

        // return true if succeed to resolve extension.
        private bool _TryResolveFileWithFilterSpec(ref string fullFilePath, string[] filterSpec)
        {
            // Returns true only if a file exists at the path it settles on. Open mode tries each
            // filter item in order: for a name that does not already match an item, it appends the
            // item minus its first character (for example "part" with "*.txt" becomes "part.txt")
            // and takes the first result that exists. Results that still contain a wildcard, such
            // as ".*" from "*.*", are skipped.
            bool succeeded = false;
            if (_IsOpenFileDialog)
            {
                // try all filter spec for open file dialog.
                foreach (var item in filterSpec)
                {
                    string fullFilePath2 = fullFilePath;
                    if (!FileDialogUtil.IsMatchFilterSpecItem(fullFilePath2, item))
                    {
                        if (item.Length > 1)
                        {
                            fullFilePath2 += item.Substring(1); // e.g. .txt
                        }
                        if (false == FileDialogUtil.HasWildChar(fullFilePath2) && File.Exists(fullFilePath2))
                        {
                            succeeded = true;
                            fullFilePath = fullFilePath2;
                            break;
                        }
                    }
                }
            }
            else
            {
                // only 0th extension can be used for save as dialog and allow non existing file.
                string fullFilePath2 = fullFilePath;
                // Save mode uses only the first filter item and appends it when the name matches
                // no item. The extended path is returned even when no file exists there, so the
                // dialog can create it.
                if (!FileDialogUtil.IsMatchFilterSpecItems(fullFilePath2, filterSpec))
                {
                    if (0 < filterSpec.Length)
                    {
                        if (filterSpec[0].Length > 1)
                        {
                            fullFilePath2 += filterSpec[0].Substring(1);
                        }
                        if (false == FileDialogUtil.HasWildChar(fullFilePath2))
                        {
                            succeeded = File.Exists(fullFilePath2);
                            fullFilePath = fullFilePath2;
                        }
                    }
                }
            }
            return succeeded;
        }
        #endregion

        
    }
    #endregion FileDialogPathResolver
}

using Autodesk.UIModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.IO;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    /// <summary>
    /// Class for detecting File Dialog change.
    /// </summary>
    internal class FileDialogChangeDetector : IDisposable
    {
        /// <summary>
        /// FileDialogUI.
        /// </summary>
        private FileDialogUI _FileDialogUI;
        /// <summary>
        /// DispatcherTimer instance.
        /// </summary>
        private DispatcherTimer _DetectorTimer;
        /// <summary>
        /// The type that waiting for detection.
        /// </summary>
        private int _DetectionTypes;
        /// <summary>
        /// The locker object for detection types.
        /// </summary>
        private readonly object _LockObj = new object();
        /// <summary>
        /// the timespan for detect times.
        /// </summary>
        private const int _TimeSpan = 100;
        /// <summary>
        /// A container for maintaining the configurations for checking detectors.
        /// The value in tuple is respectively Interval and Counter.
        /// </summary>
        private Dictionary<TypeToDetect, (int, int)> _DetectorConfig = new Dictionary<TypeToDetect, (int, int)>{
            {TypeToDetect.eDetectFileNameChange, (3,0)},
            {TypeToDetect.eDetectCurrentDirContentChange, (2,0)},
            {TypeToDetect.eDetectSearchConditionTextChange, (7,0)}
            };
        /// <summary>
        /// Full file path list.
        /// </summary>
        private List<string> _FullFilePathList;
        /// <summary>
        /// The directory path for detection of content changing for BreadCrumb items.
        /// </summary>
        private string _DetectedDirForBreadCrumb = string.Empty;
        /// <summary>
        /// File system watcher object for continuous detection.
        /// </summary>
        private FileSystemWatcher _FileSystemWatcher;
        /// <summary>
        /// Cache the search condition text.
        /// </summary>
        private string _SearchConditionText = string.Empty;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="dlg"></param>
        public FileDialogChangeDetector(FileDialogUI dlg)
        {
            // Only keeps the dialog reference; no detection happens until Start is called and a
            // type has been enabled with EnableType.
            _FileDialogUI = dlg;
        }

        /// <summary>
        /// Gets all the types for waiting detection.
        /// </summary>
        /// <returns></returns>
        private int _GetDetectionTypes()
        {
            // The mask is read under the lock because EnableType can also be called from the
            // FileSystemWatcher callback, which runs on a thread-pool thread.
            lock (_LockObj)
            {
                return _DetectionTypes;
            }
        }

        /// <summary>
        /// Enables a particular type to be detected.
        /// </summary>
        /// <param name="type"></param>
        public void EnableType(TypeToDetect type)
        {
            lock (_LockObj)
            {
                // TypeToDetect values are used as bit flags, so enabling a type that is already
                // pending leaves the mask unchanged.
                _DetectionTypes = _DetectionTypes | (int)type;
            }
        }

        /// <summary>
        /// Disables a particular type not involved in detection.
        /// </summary>
        /// <param name="type"></param>
        private void _DisableType(TypeToDetect type)
        {
            lock (_LockObj)
            {
                // Clears the bit by XOR-ing with 0xFFFF and masking. Only the low 16 bits survive,
                // so any flag above bit 15 would be cleared as well.
                _DetectionTypes = ((int)type ^ 0xFFFF) & _DetectionTypes;
            }
        }

        /// <summary>
        /// Counts times for the specific detector type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool _CountTimes(TypeToDetect type)
        {
            // Each tick advances the counter of the type being checked, and the check fires only
            // on every Interval-th tick. With a 100 ms timer, file name is checked every 300 ms,
            // directory content every 200 ms and search text every 700 ms.
            if (_DetectorConfig.TryGetValue(type, out var cfg))
            {
                // The counter is wrapped before it is tested, so a value set by ResetCounter that
                // is larger than Interval still lands inside 0..Interval-1. For example, with
                // Interval 3, a counter of 0 fires and becomes 1, then 1 and 2 pass, and 3 wraps
                // to 0 and fires again.
                cfg.Item2 %= cfg.Item1;
                bool ret = (cfg.Item2 == 0);
                cfg.Item2++;
                // The tuple is a value copy, so the updated counter has to be written back into
                // the dictionary.
                _DetectorConfig[type] = cfg;
                return ret;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resets the counter for a given type in detection.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void ResetCounter(TypeToDetect type, int value = 1)
        {
            // The default value of 1 pushes the next firing a full Interval away. A value of 0
            // makes the very next tick fire. Unknown types are ignored.
            if (_DetectorConfig.TryGetValue(type, out var cfg))
            {
                cfg.Item2 = value;
                _DetectorConfig[type] = cfg;
            }
        }

        /// <summary>
        /// Starts the detection of file name changes.
        /// </summary>
        public void Start()
        {
            // Initializes change detection.
            _DetectChange(null, null);

            // Starts timer for detection.
            _DetectorTimer = new DispatcherTimer();
            // 100 ms is the base tick; the per-type Interval values in _DetectorConfig are
            // multiples of this tick.
            _DetectorTimer.Interval = new TimeSpan(0, 0, 0, 0, _TimeSpan);
            _DetectorTimer.Tick += _DetectChange;
            _DetectorTimer.Start();
        }

        /// <summary>
        /// Stops the detection of file name changes.
        /// </summary>
        public void Stop()
        {
            _DetectorTimer?.Stop();
            _FileSystemWatcher?.Dispose();
            _FileSystemWatcher = null;
        }

        /// <summary>
        /// Detects change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _DetectChange(object sender, EventArgs e)
        {
            // The pending mask is sampled once, so a type enabled during this tick is only handled
            // on a later tick.
            int detectionTypes = _GetDetectionTypes();
            if (_FileDialogUI == null || detectionTypes == 0)
            {
                return;
            }

            // The types are checked in priority order, and at most one is handled per tick. While
            // a file name check is pending and waiting for its interval, the directory and search
            // checks do not run.
            if ((detectionTypes & (int)TypeToDetect.eDetectFileNameChange) > 0)
            {// eDetectFileNameChange
                if (_CountTimes(TypeToDetect.eDetectFileNameChange))
                {
                    // The flag is cleared before the detection runs, so each check happens once
                    // per EnableType call and stays off until something enables it again.
                    _DisableType(TypeToDetect.eDetectFileNameChange);
                    DetectFileNameChange();
                }
            }
            else if ((detectionTypes & (int)TypeToDetect.eDetectCurrentDirContentChange) > 0)
            {// eDetectCurrentDirContentChange
                if (_CountTimes(TypeToDetect.eDetectCurrentDirContentChange))
                {
                    _DisableType(TypeToDetect.eDetectCurrentDirContentChange);
                    DetectCurrentDirContentChange();
                }
            }
            else if ((detectionTypes & (int)TypeToDetect.eDetectSearchConditionTextChange) > 0)
            {// eDetectSearchConditionTextChange
                if (_CountTimes(TypeToDetect.eDetectSearchConditionTextChange))
                {
                    _DisableType(TypeToDetect.eDetectSearchConditionTextChange);
                    DetectSearchConditionChange();
                }
            }
        }

        /// <summary>
        /// Detects the file name.
        /// </summary>
        private void DetectFileNameChange()
        {
            // 1. missing file, the result of the last selection if has
            // 2. missing folder, the current folder
            List<string> fullFilePathList = new List<string>();
            List<string> fileNameList = new List<string>();
            // A shell selection takes precedence over the typed text. Folders and items without a
            // PIDL are skipped, so an empty list can still be reported, for example when only
            // folders are selected.
            if (_FileDialogUI.FileDialogData.SelectedItems.Any())
            {
                foreach (SelectionItem selectedItem in _FileDialogUI.FileDialogData.SelectedItems)
                {
                    if (!FileDialogUtil.IsFolder(selectedItem.Flag)
                        && selectedItem.PIDL != IntPtr.Zero)
                    {
                        fullFilePathList.Add(selectedItem.FullPath);
                    }
                }
                NofityFileNameChange(fullFilePathList);
            }
            else if (FileDialogUtil.ParsePathInputs(_FileDialogUI.FileDialogData.FileNameBox.Value, ref fileNameList) == 0)
            {
                var resolver = _FileDialogUI.FileDialogData.PathResolverMgr?.GetResolver(FileDialogPathResolverMgr.ESolverType.FileChangeDetector);
                // Cancelling the earlier detector resolver prevents a stale result from an older
                // file name arriving after the newer one.
                resolver?.Cancel();

                resolver = new FileDialogPathResolver(this, _FileDialogUI.FileDialogData);
                resolver.ResolverFinished += OnResolverFinished;
                // The resolver is registered so that the next check can find and cancel it.
                // NofityFileNameChange clears the registration when it finishes.
                _FileDialogUI.FileDialogData.PathResolverMgr?.SetResolver(FileDialogPathResolverMgr.ESolverType.FileChangeDetector, resolver);

                // The result arrives asynchronously through OnResolverFinished.
                resolver.ParseAsFileAsync(fileNameList);
            }
        }

        /// <summary>
        /// Notifies file name changes.
        /// </summary>
        /// <param name="fullFilePathList"></param>
        private void NofityFileNameChange(List<string> fullFilePathList)
        {
            // On the first call, OnFileNameChange always fires, even for an empty list. After that
            // it fires only when the ordered list differs from the cached one.
            bool needCreate = (_FullFilePathList == null);
            if (needCreate
                ||!_FullFilePathList.SequenceEqual(fullFilePathList))
            {
                if (needCreate)
                {
                    _FullFilePathList = new List<string>();
                }
                // The list is copied, not referenced, so later changes the caller makes to its
                // list do not affect the cached value used for comparison.
                _FullFilePathList.Clear();
                foreach (string f in fullFilePathList)
                {
                    _FullFilePathList.Add(f);
                }
                _FileDialogUI.FileDialogData.SelectedFiles = fullFilePathList.ToArray();
                _FileDialogUI.OnFileNameChange();
            }
            // This runs on both paths, so the resolver slot is released even when nothing has
            // changed.
            _FileDialogUI.FileDialogData.PathResolverMgr?.SetResolver(FileDialogPathResolverMgr.ESolverType.FileChangeDetector, null);
        }

        /// <summary>
        /// The method to be called when path parsing in AutoCompleteHelper has finished successfully.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnResolverFinished(object sender, EventArgs args)
        {
            // The handler is static and finds its detector through ResolverOwner, because the
            // resolver was constructed with this detector as its owner.
            if (args is PathResolverFinishedEventArgs pathRevolverArgs)
            {
                if (pathRevolverArgs.ResolverOwner is FileDialogChangeDetector changeDetector)
                {
                    changeDetector.NofityFileNameChange(pathRevolverArgs.FullFilePathList);
                }
            }
        }

        /// <summary>
        /// Sets detected directory for BreadCrumb updating.
        /// </summary>
        /// <param name="value"></param>
        private void SetDetectedDirForBreadCrumb(string value)
        {
            lock (_LockObj)
            {
                _DetectedDirForBreadCrumb = value;
            }
        }

        /// <summary>
        /// Gets the detected directory for BreadCrumb updating.
        /// </summary>
        /// <returns>The detected directory.</returns>
        private string GetDetectedDirForBreadCrumb()
        {
            lock (_LockObj)
            {
                return _DetectedDirForBreadCrumb;
            }
        }

        /// <summary>
        /// Detects the current directory content change.
        /// </summary>
        private void DetectCurrentDirContentChange()
        {
            try
            {
                string currentDir = _FileDialogUI.FileDialogData.CurrentDir;
                // The comparison ignores case. The breadcrumb's last item is refreshed only when
                // the directory differs from the one recorded, or after the watcher has reset the
                // record to empty.
                if (string.Compare(GetDetectedDirForBreadCrumb(), currentDir, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    _FileDialogUI.FileDialogData.AddressHandler.BreadCrumbHandler.UpdateBreadCrumbLastItemAsync();
                    SetDetectedDirForBreadCrumb(currentDir);
                }

                // Failures, for example a current directory that cannot be watched, are swallowed
                // so that the timer tick never throws.
                MonitorCurrentDirContentChange();
            }
            catch { }
        }

        /// <summary>
        /// Monitors current directory content change.
        /// </summary>
        private void MonitorCurrentDirContentChange()
        {
            if (_FileSystemWatcher == null)
            {
                _FileSystemWatcher = new FileSystemWatcher();
                // Only DirectoryName changes are watched, so only subfolder changes are reported
                // and file additions or removals are not.
                _FileSystemWatcher.NotifyFilter = NotifyFilters.DirectoryName;
                _FileSystemWatcher.Changed += OnCurrentDirContentChanged;
                _FileSystemWatcher.Created += OnCurrentDirContentChanged;
                _FileSystemWatcher.Deleted += OnCurrentDirContentChanged;
                _FileSystemWatcher.Renamed += OnCurrentDirContentChanged;
                _FileSystemWatcher.IncludeSubdirectories = false;
            }
            // The path is reassigned on every check so that the watcher follows navigation to a
            // new current directory.
            _FileSystemWatcher.Path = _FileDialogUI.FileDialogData.CurrentDir;
            _FileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Event handler of FileSystemWatcher.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentDirContentChanged(object sender, FileSystemEventArgs e)
        {
            // This callback runs on a thread-pool thread. It only marks the work as pending under
            // the lock; the actual update happens later on the dispatcher tick.
            if (e.ChangeType != 0)
            {
                // Once Stop has halted the timer, late watcher events are dropped.
                if (_DetectorTimer.IsEnabled == false)
                {
                    return;
                }

                // Clearing the record forces the next directory check to refresh the breadcrumb
                // even when the path is unchanged.
                SetDetectedDirForBreadCrumb(string.Empty);
                EnableType(TypeToDetect.eDetectCurrentDirContentChange);
            }
        }

        /// <summary>
        /// Sets the search condition text.
        /// </summary>
        /// <param name="condition"></param>
        internal void SetSearchCondition(string condition)
        {
            // Lets the caller record a text as already handled, so that
            // DetectSearchConditionChange does not act on it again.
            _SearchConditionText = condition;
        }

        /// <summary>
        /// Detects the search condition changes.
        /// </summary>
        private void DetectSearchConditionChange()
        {
            // The comparison ignores case, so a change that only alters case does not start a new
            // search.
            if (string.Compare(_SearchConditionText, _FileDialogUI.FileDialogData.SearchConditionText, true) == 0)
            {
                return;
            }

            IntPtr lastDirectoryPIDL = _FileDialogUI.FileDialogData.AddressHandler.LastDirectoryPIDL;
            // The cache is left unchanged while no directory is known, so the same text is retried
            // the next time search detection is enabled.
            if (lastDirectoryPIDL == IntPtr.Zero)
                return;

            _SearchConditionText = _FileDialogUI.FileDialogData.SearchConditionText;
            // Clearing the search text navigates back to the last directory instead of running an
            // empty search.
            if (string.IsNullOrEmpty(_SearchConditionText))
            {
                FileDialogTerm.Instance.NavigateTo(_FileDialogUI.FileDialogData.FileDialogInterface, lastDirectoryPIDL);
            }
            else
            {
                FileDialogTerm.Instance.SearchConditionTextChanged(_FileDialogUI.FileDialogData.FileDialogInterface, lastDirectoryPIDL, _SearchConditionText);
            }
        }

        /// <summary>
        /// Disposes FileDialogChangeDetector.
        /// </summary>
        public void Dispose()
        {
            _FileSystemWatcher?.Dispose();
            _FileSystemWatcher = null;
        }
    }
}

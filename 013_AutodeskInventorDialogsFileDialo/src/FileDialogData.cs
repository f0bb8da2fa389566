// The file dialog's view model: what the host opened it with, its boxes, the browser's state, the histories, and the
// commands of its buttons; it asks the host for the data of its controls through FileDialogTerm.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Autodesk.Inventor.Dialogs.FileDialog.Control;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public class FileDialogData : INotifyPropertyChanged
    {
        internal const int DefaultMaxCountOfRecentFolders = 10;

        /// <summary>Reads the host's reply for a control: by (category, id).</summary>
        private readonly Dictionary<(int, int), Action<BinaryReader>> _ControlData = new Dictionary<(int, int), Action<BinaryReader>>();
        private int _SelectedTabItemIndex;
        private string _SearchConditionText = string.Empty;
        private FileDialogInPlaceWarningType _InPlaceWarningType;

        /// <summary>
        /// A dialog as the host opens it: its handle on the host's side, open or save, the filter ("Parts|*.ipt|All
        /// files|*.*") and the entry selected first, the folder and file name it starts with, the folder of its settings.
        /// </summary>
        public FileDialogData(long fileDialogInterface, bool isOpenFileDialog, string filter, int filterIndex,
                              string initialDirectory, string fileName, string presettingsFolder)
        {
            FileDialogInterface = fileDialogInterface;
            IsOpenFileDialog = isOpenFileDialog;
            PresettingsFolder = presettingsFolder;
            PathResolverMgr = new FileDialogPathResolverMgr();
            AddressHandler = new FileDialogAddressHandler(this, initialDirectory);
            FileNameBox = new FileDialogFileName(this) { Id = "FileName" };
            Filter = new FileDialogFilter(this) { Id = "FileType" };
            ProjectBox = new FileDialogDropDownCommon(this, 0, 0, SelectorItemValueType.eString) { Id = "Project" };
            Filter.FilterString = filter ?? string.Empty;
            if (filterIndex >= 0 && filterIndex < Filter.Items.Count)
            {
                Filter.SelectedIndex = filterIndex;
            }
            FileNameBox.Value = fileName ?? string.Empty;
            Filter.EnsureActivatedFilterSpec(FileNameBox.Value);

            RegisterControl(0, 0, ProjectBox.GetControlDataForUI);
            RegisterControl(0, 9, reply => IsIPropertiesBtnEnabled = _ReadButtonEnabled(reply));
            RegisterControl((int)FileDialogControlCategory.eExtensionControl, 0, reply => IsExportPreviewBtnEnabled = _ReadButtonEnabled(reply));
            RegisterControl((int)FileDialogControlCategory.eExtensionControl, 1, reply => IsOptionsBtnEnabled = _ReadButtonEnabled(reply));

            BackwardCmd = new BackwardCommand(this);
            ForwardCmd = new ForwardCommand(this);
            UpwardCmd = new UpwardCommand(this);
            NavigationHistoryMenuOpenCmd = new NavigationHistoryMenuOpenCommand(this);
            NavigationHistoryItemSelectedCmd = new NavigationHistoryItemSelectedCommand(this);
            GoToCmd = new GoToCommand(this);
            RefreshCmd = new RefreshCommand(this);
            BreadCrumbFolderCmd = new BreadCrumbFolderCommand(this);
            BreadCrumbSeparatorMenuOpenCmd = new BreadCrumbSeparatorMenuOpenCommand(this);
            BreadCrumbSeparatorItemSelectedCmd = new BreadCrumbSeparatorItemSelectedCommand(this);
            SelectAllAddressBoxCmd = new SelectAllAddressBoxCommand(this);
            NewFolderCmd = new NewFolderCommand(this);
            SelectAllFileNameBoxCmd = new SelectAllFileNameBoxCommand(this);
            FocusFileTypeBoxCmd = new FocusFileTypeBoxCommand(this);
            FilterAllCmd = new FilterAllCommand(this);
            FocusProjectBoxCmd = new FocusProjectBoxCommand(this);
            ProjectEditCmd = new ProjectEditCommand(this);
            CloseWarningCmd = new CloseWarningCommand(this);
            IPropertiesCmd = new IPropertiesCommand(this);
            ExportPreviewCmd = new ExportPreviewCommand(this);
            MoreOptionsCmd = new MoreOptionsCommand(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void _Notify(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #region What the host opened the dialog with
        public long FileDialogInterface { get; }
        public bool IsOpenFileDialog { get; }
        public string PresettingsFolder { get; }
        #endregion

        #region The window, the browser and the boxes
        internal FileDialogUI Owner { get; set; }
        internal ExplorerBrowserHost ExplorerBrowserHost { get; set; }
        internal FileDialogUIBridge UIBridge { get; set; }
        internal FileDialogPathResolverMgr PathResolverMgr { get; }
        internal FileDialogAddressHandler AddressHandler { get; }
        internal FileDialogFilter Filter { get; }
        internal FileDialogFileName FileNameBox { get; }
        internal FileDialogDropDownCommon ProjectBox { get; }

        /// <summary>The folder that the browser shows.</summary>
        public string CurrentDir => AddressHandler.CurrentDirectory;
        #endregion

        #region Selection and results
        /// <summary>What is selected in the browser.</summary>
        internal SelectionItem[] SelectedItems { get; set; } = new SelectionItem[0];

        /// <summary>The files that the dialog hands to the host.</summary>
        public string[] SelectedFiles { get; set; } = new string[0];
        #endregion

        #region State that the window binds and the settings keep
        public int SelectedTabItemIndex
        {
            get => _SelectedTabItemIndex;
            set { _SelectedTabItemIndex = value; _Notify(nameof(SelectedTabItemIndex)); }
        }

        public int LastSelectedTabItemIndex { get; set; }

        public string SearchConditionText
        {
            get => _SearchConditionText;
            set { _SearchConditionText = value ?? string.Empty; _Notify(nameof(SearchConditionText)); }
        }

        /// <summary>The banner's warning; once the user closed it (eIgnoreWarning), later navigations show none.</summary>
        public FileDialogInPlaceWarningType InPlaceWarningType
        {
            get => _InPlaceWarningType;
            set
            {
                if (_InPlaceWarningType != FileDialogInPlaceWarningType.eIgnoreWarning)
                {
                    _InPlaceWarningType = value;
                    _Notify(nameof(InPlaceWarningType));
                }
            }
        }

        public bool IsNavPaneContentTypeSwitchable { get; set; }
        public FileDialogNavPaneContentType NavPaneContentDefaultType { get; set; }
        public FileDialogNavPaneContentType NavPaneContentCurrentType { get; set; }

        /// <summary>The file names that the dialog returned, the latest first.</summary>
        public List<string> FileNameHistory { get; } = new List<string>();

        /// <summary>The folders that the dialog returned from (path, name), the latest first.</summary>
        public List<(string, string)> RecentFolders { get; } = new List<(string, string)>();

        public int MaxCountOfRecentFolders { get; set; } = DefaultMaxCountOfRecentFolders;

        public bool IsIPropertiesBtnEnabled { get; private set; }
        public bool IsExportPreviewBtnEnabled { get; private set; }
        public bool IsOptionsBtnEnabled { get; private set; }
        #endregion

        #region Commands
        public ICommand BackwardCmd { get; }
        public ICommand ForwardCmd { get; }
        public ICommand UpwardCmd { get; }
        public ICommand NavigationHistoryMenuOpenCmd { get; }
        public ICommand NavigationHistoryItemSelectedCmd { get; }
        public ICommand GoToCmd { get; }
        public ICommand RefreshCmd { get; }
        public ICommand BreadCrumbFolderCmd { get; }
        public ICommand BreadCrumbSeparatorMenuOpenCmd { get; }
        public ICommand BreadCrumbSeparatorItemSelectedCmd { get; }
        public ICommand SelectAllAddressBoxCmd { get; }
        public ICommand NewFolderCmd { get; }
        public ICommand SelectAllFileNameBoxCmd { get; }
        public ICommand FocusFileTypeBoxCmd { get; }
        public ICommand FilterAllCmd { get; }
        public ICommand FocusProjectBoxCmd { get; }
        public ICommand ProjectEditCmd { get; }
        public ICommand CloseWarningCmd { get; }
        public ICommand IPropertiesCmd { get; }
        public ICommand ExportPreviewCmd { get; }
        public ICommand MoreOptionsCmd { get; }
        #endregion

        #region Control data from the host
        /// <summary>Where the host's data for a control goes; a later registration of the same control replaces it.</summary>
        internal void RegisterControl(int category, int controlId, Action<BinaryReader> readData)
        {
            _ControlData[(category, controlId)] = readData;
        }

        /// <summary>
        /// Asks the host for a control's data and shows it. While the reply is applied, the control's own changes are
        /// not sent back (DataSetterLock). An empty reply (the host has none) leaves the control as it is.
        /// </summary>
        internal void GetControlDataForUI(int category, int controlId)
        {
            using (new DataSetterLock(category, controlId))
            {
                BinaryReader reply = FileDialogTerm.Instance.GetControlDataForUI(FileDialogInterface, category, controlId);
                if ((reply?.BaseStream?.Length ?? 0) == 0)
                {
                    return;
                }
                if (_ControlData.TryGetValue((category, controlId), out Action<BinaryReader> readData))
                {
                    readData(reply);
                }
            }
        }

        /// <summary>
        /// The dialog's first data, once its browser is there: the host's data of its own controls and of its extension
        /// buttons, and the folder it starts in.
        /// </summary>
        internal void GetAllControlDataForUI()
        {
            foreach ((int category, int controlId) in _ControlData.Keys.Where(k => k.Item1 == 0).ToList())
            {
                GetControlDataForUI(category, controlId);
            }
            GetAllExtensionControlDataForUI();
            AddressHandler.TryAddress(CurrentDir);
        }

        /// <summary>The host's data of the buttons that it adds for its own commands.</summary>
        internal void GetAllExtensionControlDataForUI()
        {
            foreach ((int category, int controlId) in _ControlData.Keys.Where(k => k.Item1 == (int)FileDialogControlCategory.eExtensionControl).ToList())
            {
                GetControlDataForUI(category, controlId);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>A button's reply: visible, then enabled; a hidden button counts as disabled.</summary>
        private static bool _ReadButtonEnabled(BinaryReader reply)
        {
            bool visible = reply.ReadBoolean();
            bool enabled = reply.ReadBoolean();
            return visible && enabled;
        }
        #endregion

        #region Histories
        /// <summary>The returned file names go first into the history, each once.</summary>
        internal void LogFileNameHistory(string[] paths)
        {
            foreach (string path in paths.Reverse())
            {
                FileNameHistory.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
                FileNameHistory.Insert(0, path);
            }
        }

        /// <summary>Fills the file name box's list with the history's paths whose path or name begins with the typed text.</summary>
        internal void PopulateFileNameHistory(string typed)
        {
            FileNameBox.Items.Clear();
            foreach (string path in FileNameHistory.Where(p => string.IsNullOrEmpty(typed) || p.StartsWith(typed, StringComparison.OrdinalIgnoreCase)
                                                                 || Path.GetFileName(p).StartsWith(typed, StringComparison.OrdinalIgnoreCase)))
            {
                FileNameBox.Items.Add(new FileDialogSelectorItem(path, path, path));
            }
        }

        /// <summary>The folder that the dialog returned from goes first into the recent folders, at most MaxCount kept.</summary>
        internal void AddRecentFolder()
        {
            string folder = CurrentDir;
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            RecentFolders.RemoveAll(f => string.Equals(f.Item1, folder, StringComparison.OrdinalIgnoreCase));
            RecentFolders.Insert(0, (folder, Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar)) is string name && name.Length > 0 ? name : folder));
            while (RecentFolders.Count > Math.Max(1, MaxCountOfRecentFolders))
            {
                RecentFolders.RemoveAt(RecentFolders.Count - 1);
            }
        }
        #endregion
    }
}

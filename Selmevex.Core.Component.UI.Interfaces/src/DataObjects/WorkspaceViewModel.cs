using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A workspace: its sources and transformations. Their files are kept relative to the workspace folder or
    /// absolute, as the user chooses; opening, refreshing, their settings and imported attributes, and showing a
    /// sub-item are the owner's (events).
    /// </summary>
    public class WorkspaceViewModel : ObservableObject
    {
        private WorkspaceItem m_selectedItem;

        public WorkspaceViewModel(string workspaceFolder)
        {
            WorkspaceFolder = workspaceFolder;
        }

        public event EventHandler<WorkspaceItem> ItemOpened;
        public event EventHandler<WorkspaceItem> ItemRefreshRequested;
        public event EventHandler<WorkspaceItem> SettingsEditRequested;
        public event EventHandler<WorkspaceItem> ImportedAttributesEditRequested;
        public event EventHandler<WorkspaceSubItem> SubItemActivated;

        public string WorkspaceFolder { get; }
        public ObservableCollection<WorkspaceItem> Sources { get; } = new ObservableCollection<WorkspaceItem>();
        public ObservableCollection<WorkspaceItem> Transformations { get; } = new ObservableCollection<WorkspaceItem>();

        /// <summary>The item last opened or whose context menu is open.</summary>
        public WorkspaceItem SelectedItem
        {
            get { return m_selectedItem; }
            set { Set(ref m_selectedItem, value); }
        }

        /// <summary>A double click off the items gives null: nothing opens.</summary>
        public void OpenItem(WorkspaceItem item)
        {
            if (item == null)
                return;
            SelectedItem = item;
            ItemOpened?.Invoke(this, item);
        }

        public void RemoveItem(WorkspaceItem item)
        {
            if (!Sources.Remove(item))
                Transformations.Remove(item);
        }

        /// <summary>Asks for another file for the item; a relative path stays relative.</summary>
        public void Browse(WorkspaceItem item)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { FileName = Path.GetFileName(item.FilePath ?? "") };
            if (dialog.ShowDialog() != true)
                return;
            bool relative = item.IsRelativePath;
            item.FilePath = dialog.FileName;
            if (relative)
                ChangeToRelativePath(item);
        }

        public void RefreshItem(WorkspaceItem item)
        {
            ItemRefreshRequested?.Invoke(this, item);
        }

        public void EditSettings(WorkspaceItem item)
        {
            SettingsEditRequested?.Invoke(this, item);
        }

        public void EditImportedAttributes(WorkspaceItem item)
        {
            ImportedAttributesEditRequested?.Invoke(this, item);
        }

        public void SubItemClicked(WorkspaceSubItem subItem)
        {
            SubItemActivated?.Invoke(this, subItem);
        }

        public void ContextMenuOpened(WorkspaceItem item)
        {
            SelectedItem = item;
        }

        public void ChangeToAbsolutePath(WorkspaceItem item)
        {
            if (item.IsRelativePath)
                item.FilePath = Path.GetFullPath(Path.Combine(WorkspaceFolder, item.FilePath));
        }

        /// <summary>The path from the workspace folder (with ".." where the file lies outside it).</summary>
        public void ChangeToRelativePath(WorkspaceItem item)
        {
            if (string.IsNullOrEmpty(item.FilePath) || item.IsRelativePath)
                return;
            var folder = new Uri(Path.GetFullPath(WorkspaceFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var file = new Uri(Path.GetFullPath(item.FilePath));
            if (folder.Scheme != file.Scheme)
                return;
            item.FilePath = Uri.UnescapeDataString(folder.MakeRelativeUri(file).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}

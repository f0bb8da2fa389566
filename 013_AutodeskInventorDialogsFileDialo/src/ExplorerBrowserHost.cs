// The dialog's browser. The host's dialog hosts the Windows shell's explorer browser here, which is not to be had
// outside Windows' shell; this plain replacement shows the folders as a navigation tree and the current folder's
// entries that the file type lets through, and tells the window what is browsed to and selected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    /// <summary>
    /// A two-column grid: the navigation tree sits in a fixed 200-wide left column and the list
    /// view fills the rest. The object owns one cloned item id list and the current selection
    /// items, and frees each when it is replaced or on Dispose.
    /// </summary>
    internal class ExplorerBrowserHost : Grid, IDisposable
    {
        private readonly FileDialogUI _Owner;
        private readonly TreeView _NavigationPane = new TreeView();
        private readonly ListView _View = new ListView();
        /// <summary>
        /// A clone owned by this object, or IntPtr.Zero; _SetCurrentPIDL frees it with ILFree
        /// whenever it is replaced.
        /// </summary>
        private IntPtr _CurrentPIDL;
        /// <summary>
        /// Null until the first successful navigation, so RefreshShellView does nothing before
        /// then.
        /// </summary>
        private string _CurrentFolder;
        /// <summary>
        /// Lists every file; SetFilterSpec falls back to this when it is given null or an empty
        /// array.
        /// </summary>
        private string[] _FilterSpec = { "*.*" };
        private SelectionItem[] _Selection = new SelectionItem[0];

        /// <summary>An entry of the current folder as the view lists it.</summary>
        private class Entry
        {
            public string Name { get; set; }
            public string FullPath { get; set; }
            public bool IsFolder { get; set; }
            public DateTime Modified { get; set; }
        }

        public ExplorerBrowserHost(FileDialogUI owner)
        {
            _Owner = owner;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
            ColumnDefinitions.Add(new ColumnDefinition());
            SetColumn(_View, 1);
            Children.Add(_NavigationPane);
            Children.Add(_View);

            var columns = new GridView();
            columns.Columns.Add(new GridViewColumn { Header = "Name", DisplayMemberBinding = new System.Windows.Data.Binding(nameof(Entry.Name)), Width = 300 });
            columns.Columns.Add(new GridViewColumn { Header = "Date modified", DisplayMemberBinding = new System.Windows.Data.Binding(nameof(Entry.Modified)), Width = 160 });
            _View.View = columns;
            _View.SelectionChanged += (s, e) => _OnSelectionChanged();
            _View.MouseDoubleClick += (s, e) => _OnOpenEntry();
            _View.KeyDown += (s, e) => { if (e.Key == Key.Enter) { _OnOpenEntry(); e.Handled = true; } };

            foreach (string root in Directory.GetLogicalDrives())
            {
                _NavigationPane.Items.Add(_CreateNode(root, root));
            }
            _NavigationPane.SelectedItemChanged += (s, e) =>
            {
                // Skips the navigation when the selected node already is the current folder, as
                // when ExpandSelectedNode selects the node of a folder that was just shown.
                if (e.NewValue is TreeViewItem node && !string.Equals((string)node.Tag, _CurrentFolder, StringComparison.OrdinalIgnoreCase))
                {
                    _NavigateTo((string)node.Tag);
                }
            };
        }

        /// <summary>Browses to a folder's item id list (the caller keeps it); a list of no file system folder is not browsed to.</summary>
        public void NavigateTo(IntPtr pidl)
        {
            string folder = FileDialogUtil.GetFolderFullPath(pidl);
            // A list that resolves to no path, or to a folder that no longer exists, leaves the
            // current folder and its id list unchanged.
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                // The list is cloned because the caller keeps ownership of pidl; the clone
                // replaces the previous list, which is freed.
                _SetCurrentPIDL(NativeMethods.ILClone(pidl));
                _Show(folder);
            }
        }

        /// <summary>The file type's specs decide which files the view lists.</summary>
        public void SetFilterSpec(int index, string text, string[] spec)
        {
            // The view is listed again with the new spec before the owner is told that the type
            // changed.
            _FilterSpec = spec != null && spec.Any() ? spec : new[] { "*.*" };
            RefreshShellView();
            _Owner.OnTypeChange();
        }

        /// <summary>Opens the navigation tree down to the folder and selects its node.</summary>
        public void ExpandSelectedNode(string folder)
        {
            ItemsControl parent = _NavigationPane;
            while (parent != null)
            {
                // At each level, takes the first node whose path is the folder or one of its
                // ancestors. Setting IsExpanded then runs the lazy load in _CreateNode, so the
                // next level exists. For C:\A\B the walk goes C:\, then C:\A, and selects C:\A\B;
                // it stops early when no child matches.
                TreeViewItem next = parent.Items.OfType<TreeViewItem>().FirstOrDefault(n => _IsSameOrAncestor((string)n.Tag, folder));
                if (next == null)
                {
                    break;
                }
                next.IsExpanded = true;
                if (string.Equals(((string)next.Tag).TrimEnd(Path.DirectorySeparatorChar), folder.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                {
                    next.IsSelected = true;
                    next.BringIntoView();
                    break;
                }
                parent = next;
            }
        }

        /// <summary>The view's empty area takes the window's background.</summary>
        public void UpdateHelpButtonCoverBackground()
        {
            _View.Background = _Owner.Background;
        }

        public void EnableWindowCore(bool enable)
        {
            IsEnabled = enable;
        }

        public void RefreshShellView()
        {
            // Lists the current folder again, as after a filter change; before any navigation
            // there is nothing to show.
            if (_CurrentFolder != null)
            {
                _Show(_CurrentFolder);
            }
        }

        public void UnselectAll()
        {
            _View.UnselectAll();
        }

        public void Dispose()
        {
            _SetCurrentPIDL(IntPtr.Zero);
            _SetSelection(new SelectionItem[0]);
        }

        private void _NavigateTo(string folder)
        {
            // ParseDisplayName hands back a new list, and NavigateTo keeps only a clone of it, so
            // this copy is freed straight after. Zero means the parse failed, and nothing happens.
            IntPtr pidl = FileDialogUtil.ParseDisplayName(folder, out int _);
            if (pidl != IntPtr.Zero)
            {
                NavigateTo(pidl);
                NativeMethods.CoTaskMemFree(pidl);
            }
        }

        /// <summary>Lists the folder (subfolders first) and tells the window where the browser is.</summary>
        private void _Show(string folder)
        {
            var entries = new List<Entry>();
            try
            {
                var directory = new DirectoryInfo(folder);
                // Subfolders come first, then the files that pass _FilterSpec, and each group is
                // sorted by name without regard to case.
                entries.AddRange(directory.GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(d => new Entry { Name = d.Name, FullPath = d.FullName, IsFolder = true, Modified = d.LastWriteTime }));
                entries.AddRange(directory.GetFiles().Where(f => FileDialogUtil.IsMatchFilterSpecItems(f.Name, _FilterSpec)).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(f => new Entry { Name = f.Name, FullPath = f.FullName, Modified = f.LastWriteTime }));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
            // An IO or access error leaves the subfolders already collected, or nothing at all.
            // The owner hears of the folder only when it differs, ignoring case, so a refresh does
            // not announce it again. The PIDL sent is the list that NavigateTo set just before.
            bool folderChanged = !string.Equals(folder, _CurrentFolder, StringComparison.OrdinalIgnoreCase);
            _CurrentFolder = folder;
            _View.ItemsSource = entries;
            if (folderChanged)
            {
                _Owner.OnSetCurrentShellFolder(new NavigationResult
                {
                    PIDL = _CurrentPIDL,
                    FullPath = folder,
                    DisplayName = Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar)),
                    SearchCondition = string.Empty,
                    SearchScope = string.Empty,
                });
            }
        }

        private void _OnSelectionChanged()
        {
            // Each selected entry gets a new id list and flag from ParseDisplayName. The previous
            // selection array is disposed when this one replaces it, before the owner receives the
            // new items.
            var items = _View.SelectedItems.OfType<Entry>().Select(entry =>
            {
                IntPtr pidl = FileDialogUtil.ParseDisplayName(entry.FullPath, out int flag);
                return new SelectionItem { DisplayName = entry.Name, FullPath = entry.FullPath, Flag = flag, PIDL = pidl };
            }).ToArray();
            _SetSelection(items);
            _Owner.OnChangeSelection(items);
        }

        /// <summary>A folder is browsed into; a file is taken as the dialog's answer.</summary>
        private void _OnOpenEntry()
        {
            // Runs on a double-click or on Enter: a folder is browsed into, and a file makes the
            // owner apply the dialog's inputs.
            if (_View.SelectedItem is Entry entry)
            {
                if (entry.IsFolder)
                {
                    _NavigateTo(entry.FullPath);
                }
                else
                {
                    _Owner.ApplyInputs();
                }
            }
        }

        private void _SetCurrentPIDL(IntPtr pidl)
        {
            // Passing IntPtr.Zero only releases the list that was held, as Dispose does.
            if (_CurrentPIDL != IntPtr.Zero)
            {
                NativeMethods.ILFree(_CurrentPIDL);
            }
            _CurrentPIDL = pidl;
        }

        private void _SetSelection(SelectionItem[] items)
        {
            foreach (SelectionItem item in _Selection)
            {
                item.Dispose();
            }
            _Selection = items;
        }

        private static bool _IsSameOrAncestor(string ancestor, string folder)
        {
            // Appending one separator to both paths keeps a sibling with the same prefix out.
            // "C:\A" is an ancestor of "C:\A\B", since "C:\A\B\" starts with "C:\A\", but not of
            // "C:\AB", since "C:\AB\" does not; equal paths also match.
            string a = ancestor.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return (folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(a, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A folder's node; its subfolders are listed when it is first expanded.</summary>
        private static TreeViewItem _CreateNode(string path, string header)
        {
            var node = new TreeViewItem { Header = header, Tag = path };
            // A null placeholder child makes the node show an expander before its subfolders are
            // known.
            node.Items.Add(null);
            node.Expanded += (s, e) =>
            {
                // On the first expansion the lone placeholder is replaced by real nodes. If the
                // listing fails, the node stays empty and is never tried again, because the
                // placeholder is already gone.
                if (node.Items.Count == 1 && node.Items[0] == null)
                {
                    node.Items.Clear();
                    try
                    {
                        foreach (string sub in Directory.GetDirectories(path).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
                        {
                            node.Items.Add(_CreateNode(sub, Path.GetFileName(sub)));
                        }
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                    }
                }
            };
            return node;
        }
    }
}

// The breadcrumb of the address bar: one crumb a folder of the current path, each with the subfolders that its
// separator's menu lists.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autodesk.UIModel;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogBreadCrumbHandler
    {
        private readonly Dispatcher _Dispatcher = Dispatcher.CurrentDispatcher;

        public ObservableCollection<FileDialogAddressBreadCrumbItem> Items { get; } = new ObservableCollection<FileDialogAddressBreadCrumbItem>();

        /// <summary>One crumb for each folder from the root down to path.</summary>
        public void SetPath(string path)
        {
            foreach (FileDialogAddressBreadCrumbItem item in Items)
            {
                item.ShellNode.Dispose();
            }
            Items.Clear();
            for (var folder = string.IsNullOrEmpty(path) ? null : new DirectoryInfo(path); folder != null; folder = folder.Parent)
            {
                Items.Insert(0, new FileDialogAddressBreadCrumbItem(folder.FullName, folder.Parent == null ? folder.FullName : folder.Name));
            }
        }

        /// <summary>At once: the menu lists the folder that the path goes on into (what is known without the disk).</summary>
        public void UpdateMenuItems(FileDialogAddressBreadCrumbItem item)
        {
            int index = Items.IndexOf(item);
            item.SetMenuItems(index >= 0 && index < Items.Count - 1 ? new[] { Items[index + 1].ShellNode.FullPath } : new string[0]);
        }

        /// <summary>Then: the menu lists the folder's subfolders as the disk has them.</summary>
        public Task UpdateMenuItemsAsync(FileDialogAddressBreadCrumbItem item)
        {
            string folder = item.ShellNode.FullPath;
            return Task.Run(() =>
            {
                string[] subFolders;
                try
                {
                    subFolders = Directory.GetDirectories(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    subFolders = new string[0];
                }
                _Dispatcher.BeginInvoke(new Action(() => item.SetMenuItems(subFolders)));
            });
        }

        /// <summary>The current folder's content changed: its crumb's menu is listed again.</summary>
        public Task UpdateBreadCrumbLastItemAsync()
        {
            return Items.Any() ? UpdateMenuItemsAsync(Items.Last()) : Task.CompletedTask;
        }
    }

    /// <summary>A folder as the shell knows it: its path and, made on first use, its item id list.</summary>
    internal class ShellNode : IDisposable
    {
        private IntPtr _PIDL;

        public ShellNode(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public IntPtr PIDL
        {
            get
            {
                if (_PIDL == IntPtr.Zero)
                {
                    _PIDL = FileDialogUtil.ParseDisplayName(FullPath, out int _);
                }
                return _PIDL;
            }
        }

        public void Dispose()
        {
            if (_PIDL != IntPtr.Zero)
            {
                NativeMethods.CoTaskMemFree(_PIDL);
                _PIDL = IntPtr.Zero;
            }
        }
    }

    /// <summary>A crumb: a folder of the current path, with its separator's menu.</summary>
    internal class FileDialogAddressBreadCrumbItem
    {
        public FileDialogAddressBreadCrumbItem(string fullPath, string text)
        {
            ShellNode = new ShellNode(fullPath);
            Text = text;
        }

        public string Text { get; }
        public ShellNode ShellNode { get; }
        public ObservableCollection<FileDialogAddressBreadCrumbMenuItem> MenuItems { get; } = new ObservableCollection<FileDialogAddressBreadCrumbMenuItem>();

        internal void SetMenuItems(string[] folders)
        {
            foreach (FileDialogAddressBreadCrumbMenuItem old in MenuItems)
            {
                old.ShellNode.Dispose();
            }
            MenuItems.Clear();
            foreach (string folder in folders)
            {
                MenuItems.Add(new FileDialogAddressBreadCrumbMenuItem(folder));
            }
        }
    }

    /// <summary>A subfolder in a crumb's menu.</summary>
    internal class FileDialogAddressBreadCrumbMenuItem : UIMContextMenuItem
    {
        public FileDialogAddressBreadCrumbMenuItem(string fullPath)
        {
            ShellNode = new ShellNode(fullPath);
            Text = Path.GetFileName(fullPath);
            Id = "BreadCrumbMenu_" + Text;
        }

        public ShellNode ShellNode { get; }
    }
}

/*
 * Watches the add-in's UI file storage directory for icon files and forwards their additions,
 * removals and changes to the shared forms icon-file events object. FileSystemWatcher callbacks
 * arrive on worker threads, so each forwarded call is posted to the synchronization context
 * captured at construction. A rename is split into a removal of the old path and an addition of
 * the new one, each filtered separately. ResetDirectoryPath re-reads the directory and enables
 * watching only while that directory exists.
 */
using System.IO;
using System.Threading;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.UiBuilderStorage;

namespace iLogic.UiBuilderConnect;

internal class GlobalFormsDirectoryWatcher
{
    private readonly SynchronizationContext synchronizationContext;
    private readonly CustomButtonDefinition.ButtonIconFilesEvents _iconFilesEvents;
    private readonly FileSystemWatcher watcher = new();

    internal GlobalFormsDirectoryWatcher()
    {
        watcher.IncludeSubdirectories = false;

        // Captured here on the constructing thread, because the watcher's callbacks do not run on
        // it.
        synchronizationContext = SynchronizationContextUtil.UsefulSynchronizationContext;
        _iconFilesEvents = CustomButtonDefinition.ButtonIconFilesEvents.FormsInstance;
        watcher.Changed += OnChanged;
        watcher.Created += OnCreated;
        watcher.Deleted += OnDeleted;
        watcher.Renamed += OnRenamed;
        ResetDirectoryPath();
    }

    private void OnChanged(object source, FileSystemEventArgs e)
    {
        if (e.ChangeType == WatcherChangeTypes.Changed)
        {
            var path = e.FullPath;
            if (CustomButtonDefinition.ButtonIconFilesEvents.InterestedInFile(path))
            {
                // The lambda reads watcher.Path when it runs, not when it is posted, so a reset in
                // between passes the new directory.
                synchronizationContext.Post(o => { _iconFilesEvents.OnFileModified(path, watcher.Path); }, null);
            }
        }
    }

    private void OnCreated(object source, FileSystemEventArgs e)
    {
        string s = e.FullPath;
        if (CustomButtonDefinition.ButtonIconFilesEvents.InterestedInFile(s))
        {
            OnIconFileAdded(s);
        }
    }

    private void OnDeleted(object source, FileSystemEventArgs e)
    {
        string s = e.FullPath;
        if (CustomButtonDefinition.ButtonIconFilesEvents.InterestedInFile(s))
        {
            OnIconFileRemoved(s);
        }
    }

    /// <summary>
    /// A file renamed from an uninteresting name to an interesting one yields only the addition.
    /// The reverse rename yields only the removal.
    /// </summary>
    private void OnRenamed(object source, RenamedEventArgs e)
    {
        if (CustomButtonDefinition.ButtonIconFilesEvents.InterestedInFile(e.OldFullPath))
        {
            OnIconFileRemoved(e.OldFullPath);
        }

        if (CustomButtonDefinition.ButtonIconFilesEvents.InterestedInFile(e.FullPath))
        {
            OnIconFileAdded(e.FullPath);
        }
    }

    private void OnIconFileAdded(string path)
    {
        synchronizationContext.Post(o => { _iconFilesEvents.OnFileAdded(path, watcher.Path); }, null);
    }

    private void OnIconFileRemoved(string path)
    {
        synchronizationContext.Post(o => { _iconFilesEvents.OnFileRemoved(path, watcher.Path); }, null);
    }

    internal bool RaisingEvents => watcher.EnableRaisingEvents;

    internal string? DirectoryPath { get; private set; }

    private void SetDirectoryPath()
    {
        var store = new UiFileStorage(StandardAddInServer.Instance.Application);
        DirectoryPath = store.DirectoryName;

        // If the new directory does not exist, the watcher keeps its old Path, but DirectoryPath
        // still holds the new name.
        if (watcher.Path != DirectoryPath && Directory.Exists(DirectoryPath))
        {
            watcher.Path = DirectoryPath;
        }
    }

    internal void ResetDirectoryPath()
    {
        // Events are switched off before the path is swapped. If the new directory is missing,
        // they stay off.
        watcher.EnableRaisingEvents = false;
        SetDirectoryPath();

        if (Directory.Exists(DirectoryPath))
            watcher.EnableRaisingEvents = true;
    }
}

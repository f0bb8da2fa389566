/*
 * Watches one external-rule directory and its subdirectories and keeps the tree below one top node
 * in step with what happens on disk. FileSystemWatcher and System.Timers.Timer raise their events
 * on thread-pool threads, so every tree change and icon notification is posted to a captured
 * synchronization context. Icon files go to the rule-button icon events and never touch the tree.
 * Rule files and folders are added, removed or renamed through the owning RuleDirectoryWatchers.
 * Duplicate Created events are merged through a single pending path and a one-shot timer.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.Common.Utility;
using Path = System.IO.Path;
using Timer = System.Timers.Timer;
using iLogic.CustomButtonDefinition;
using iLogic.MainDialogs;

namespace iLogic.ExternalRules
{
    /// <summary>
    /// RuleDirectoryWatchers.Clear disposes each instance. Callbacks already posted to the context
    /// do not check the disposed flag, so they still run after disposal.
    /// </summary>
    internal class RuleDirectoryWatcher : IDisposable
    {
        private readonly FileSystemWatcher watcher = new FileSystemWatcher();
        private readonly TreeListNode topDirectoryNode;
        private readonly RuleDirectoryWatchers parent;
        private readonly System.Threading.SynchronizationContext synchronizationContext;
        // Receives the icon-relevant paths seen by this watcher.  Its On* methods
        // are called on the UI-thread context.
        private readonly ButtonIconFilesEvents _iconFilesEvents;
        /// <summary>
        /// One-shot timer: because AutoReset is false, each Start gives a single Elapsed, and that
        /// Elapsed adds whatever path is pending at that moment.
        /// </summary>
        private readonly Timer pendingAddTimer;
        private readonly object pendingPathLock = new object();
        /// <summary>
        /// Holds at most one created path that is waiting to be added; null means nothing is
        /// pending. It is read and written from watcher threads and from the timer thread.
        /// </summary>
        private string pendingPathToAdd;  // Protected by pendingPathLock
        private bool disposed;

        internal RuleDirectoryWatcher(string directoryPath, TreeListNode topDirectoryNode,  RuleDirectoryWatchers parent)
        {
            this.topDirectoryNode = topDirectoryNode;
            this.parent = parent;
            synchronizationContext = SynchronizationContextUtil.UsefulSynchronizationContext;
            _iconFilesEvents = ButtonIconFilesEvents.RulesInstance;
            // A repeated Created event for the same path during this 20 ms window changes nothing,
            // so the path is added only once.
            pendingAddTimer = new Timer(20) { AutoReset = false };
            pendingAddTimer.Elapsed += TimerElapsed;

            // Watch the directory and its subdirectories.
            watcher.Path = directoryPath;
            watcher.IncludeSubdirectories = true;

            // Add event handlers.
            watcher.Changed += OnChanged;
            watcher.Created += OnCreated;
            watcher.Deleted += OnDeleted;
            watcher.Renamed += OnRenamed;

            // Attributes are added to the default notify filter so that toggling the hidden
            // attribute raises Changed, which OnChanged turns into a removal or a re-add.
            watcher.NotifyFilter |= NotifyFilters.Attributes;

            // Begin watching.
            watcher.EnableRaisingEvents = true;
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            try
            {
                // Only Changed is acted on here; creation, deletion and renaming each have their
                // own handler.
                if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    var changedPath = e.FullPath;
                    var attributesStatus = FileUtility.GetFileAttributesStatus(changedPath);
                    // Without an attribute status nothing can be decided about the path, so the
                    // event is dropped.
                    if (null == attributesStatus)
                    {
                        return;
                    }
                    bool isDirectory = attributesStatus.IsDirectory;

                    // The icon check comes before the rule check, so a .png that changes is never
                    // treated as a rule.
                    if (!isDirectory && ButtonIconFilesEvents.InterestedInFile(changedPath))
                    {
                        // One of our icon files now has new bytes – notify on the UI thread.
                        synchronizationContext.Post(o =>
                        {
                            _iconFilesEvents.OnFileModified(e.FullPath, watcher.Path);
                        }, null);
                        return;
                    }

                    // Directories always continue; files continue only when DirectoryScanner
                    // accepts them as external rules.
                    if (!isDirectory && !DirectoryScanner.IsExternalRule(changedPath))
                    {
                        return;
                    }

                    if (attributesStatus.IsHidden)
                    {
                        // A file the user set to hidden is removed from the tree.
                        RemoveFromTree(changedPath);
                    }
                    else
                    {
                        // For the "visible" case, it can be
                        // a part of the "save as" operation.
                        // Performance note: This event gets spammy from this process writing to the tree.
                        //   The following check avoids adding a file that is "pending".
                        bool isPendingAdd = false;
                        lock (pendingPathLock)
                        {
                            // A path still waiting for the timer is skipped, because the timer
                            // adds it and adding it here as well would create a second node.
                            if (pendingPathToAdd == changedPath)
                            {
                                isPendingAdd = true;
                            }
                        }
                        if (!isPendingAdd)
                        {
                            // EnsureInTree adds the path only if it is missing from the tree, and
                            // asks for a recursive add.
                            EnsureInTree(changedPath);    
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception is caught and traced, so a failure never leaves this handler.
                ShowException(exception);
            }
        }

        private void OnCreated(object source, FileSystemEventArgs e)
        {
            try
            {
                var createdPath = e.FullPath;
                var attributesStatus = FileUtility.GetFileAttributesStatus(createdPath);

                // Hidden or unreadable paths are not added here. If a hidden file is later made
                // visible, the Attributes filter raises Changed and that branch adds it.
                if (null == attributesStatus || attributesStatus.IsHidden)
                {
                    return;
                }
                bool isDirectory = attributesStatus.IsDirectory;

                if (!isDirectory && ButtonIconFilesEvents.InterestedInFile(createdPath))
                {
                    OnIconFileAdded(createdPath);
                    return;
                }

                if (!isDirectory && !DirectoryScanner.IsExternalRule(createdPath))
                {
                    return;
                }

                //this event is notorious for firing many times for a single file create;
                // attempt to filter out these duplicate events
                string addFile = null;
                // Example: a Created event for A makes A pending and starts the timer, and a
                // second Created event for A changes nothing. A Created event for B before the
                // timer fires moves A into addFile to be added at once, and B becomes pending.
                lock (pendingPathLock)
                {
                    if (pendingPathToAdd != null && pendingPathToAdd != createdPath)
                    {
                        addFile = pendingPathToAdd;
                        pendingPathToAdd = null;
                    }
                    if (pendingPathToAdd == null)
                    {
                        pendingPathToAdd = createdPath;
                        pendingAddTimer.Start();
                    }
                }

                if (addFile != null)
                {
                    // AddToTree only posts work, and it is called outside the lock, so the lock is
                    // never held while the tree changes.
                    AddToTree(addFile);
                }
            }
            catch (Exception exception)
            {
                ShowException(exception);
            }
        }

        private void OnDeleted(object source, FileSystemEventArgs e)
        {
            try
            {
                var deletedPath = e.FullPath;
                // Icon paths are recognised by extension alone, since the attributes of a deleted
                // path can no longer be read.
                if (ButtonIconFilesEvents.InterestedInFile(deletedPath))
                {
                    OnIconFileRemoved(deletedPath);
                    return;
                }
                // Files with GlobalRulesOnEventsManager's lock extension are ignored. The
                // comparison is exact, including letter case.
                if (string.Equals(Path.GetExtension(deletedPath), GlobalRulesOnEventsManager.LockExtension))
                {
                    return;
                }
                lock (pendingPathLock)
                {
                    // A path deleted while still pending was never added, so clearing it is
                    // enough, and the timer then finds nothing to add.
                    if (pendingPathToAdd == deletedPath)
                    {
                        pendingPathToAdd = null;
                        return;
                    }
                }
                RemoveFromTree(deletedPath);
            }
            catch (Exception exception)
            {
                ShowException(exception);
            }
        }

        private void OnRenamed(object source, RenamedEventArgs e)
        {
            try
            {
                lock (pendingPathLock)
                {
                    // A pending add is cancelled if either the old name or the new name matches
                    // it.
                    if (pendingPathToAdd == e.OldFullPath || pendingPathToAdd == e.FullPath) 
                        pendingPathToAdd = null;
                }

                // Attributes are read from the new name, because the old name no longer exists.
                bool isDirectory = FileUtility.IsDirectory(e.FullPath);

                if (!isDirectory)
                {
                    // Icon file renames are reported as a removal of the old
                    // path and an addition of the new one, each only when the
                    // path is an icon file.
                    if (ButtonIconFilesEvents.InterestedInFile(e.OldFullPath))
                    {
                        OnIconFileRemoved(e.OldFullPath);
                    }
                    if (ButtonIconFilesEvents.InterestedInFile(e.FullPath))
                    {
                        OnIconFileAdded(e.FullPath);
                    }

                    // Rename is almost equivalent to remove and add
                    if (!DirectoryScanner.IsExternalRule(e.OldFullPath) && DirectoryScanner.IsExternalRule(e.FullPath))
                    {
                        AddToTree(e.FullPath);
                        return;
                    }
                    else if (DirectoryScanner.IsExternalRule(e.OldFullPath) && !DirectoryScanner.IsExternalRule(e.FullPath))
                    {
                        RemoveFromTree(e.OldFullPath);
                        return;
                    }
                }
                // This simple rename handles the case where the
                // item in the tree is unchanged, but the name changes.
                synchronizationContext.Post(o =>
                {
                    try
                    {
                        // No node type is given, so either a directory node or a rule node with
                        // the old path matches.
                        var treeNode = ExternalRuleTree.FindItem(topDirectoryNode, e.OldFullPath);
                        if (treeNode != null)
                        {
                            // Column 0 shows the display name: the last part of the path for a
                            // folder, and the file name without its extension for a rule.
                            treeNode.SetValue(0, isDirectory ? ExternalRuleTree.GetFolderNodeName(e.FullPath) : ExternalRuleTree.GetNodeName(e.FullPath));
                            var commonTreeList = parent.TreeView as CommonTreeList;
                            if (commonTreeList != null)
                            {
                                commonTreeList.UpdateWidth(false);
                            }

                            // Update the tag for the renamed item
                            var tag = treeNode.Tag as TreeNodeTag;
                            if (tag != null)
                            {
                                // Name holds the full path that FindItem matches on, so it must
                                // follow the rename or later events for the new path would not
                                // find this node.
                                tag.Name = e.FullPath;
                                if (isDirectory)
                                {
                                    // Only a directory's tooltip is reset to the new path; a rule
                                    // node keeps its tooltip.
                                    tag.ToolTip = e.FullPath;
                                }
                            }

                            // Manually invoke rename functionality
                            ExternalRuleFilesEvents.OnItemRenamed(e.OldFullPath, e.FullPath, watcher.Path, isDirectory);

                            // If the renaming changes the sorting enough,
                            // rearrange the tree to be alphabetical.
                            parent.TreeView.Columns[0].SortOrder = SortOrder.Ascending;
                        }
                    }
                    catch (Exception exception)
                    {
                        ShowException(exception);
                    }
                }, null);
            }
            catch (Exception exception)
            {
                ShowException(exception);
            }
        }

        /// <summary>
        /// Runs on a timer thread. It takes and clears the pending path under the lock, so a path
        /// that OnCreated has already flushed is not added a second time.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            string pendingPath = null;
            lock (pendingPathLock)
            {
                if (pendingPathToAdd != null)
                {
                    pendingPath = pendingPathToAdd;
                    pendingPathToAdd = null;
                }
            }

            if (pendingPath != null)
            {
                AddToTree(pendingPath);
            }
        }

        /// <summary>
        /// Errors go only to trace output; nothing is shown to the user.
        /// </summary>
        private static void ShowException(Exception ex)
        {
            System.Diagnostics.Trace.WriteLine($@"Exception: {ex.Message}");
        }
        
        private void AddToTree(string fullPath, bool recursive = false)
        {
            synchronizationContext.Post(o =>
            {
                try
                {
                    // The new item is placed under the directory node whose full path equals the
                    // item's parent folder, searched for below the top node.
                    string folderPath = Path.GetDirectoryName(fullPath);
                    //divide the file path from 1 level above
                    var directoryNode = ExternalRuleTree.FindItem(topDirectoryNode, folderPath, RuleTreeNodeType.Directory);
                    // must be found to continue... kind-of assumed we are only watching our folder and subfolders...
                    if (directoryNode == null) return;

                    //is it a directory or a file?
                    var isDirectory = FileUtility.IsDirectory(fullPath);

                    // The owner adds the node, re-sorts column 0 and may open a new rule for
                    // editing.
                    parent.AddToTree(directoryNode, fullPath, isDirectory, recursive);
                    // Only rule files fire a RuleAdded event.
                    if (!isDirectory)
                    {
                        ExternalRuleFilesEvents.OnRuleAdded(fullPath, watcher.Path);
                    }
                }
                catch (Exception exception)
                {
                    ShowException(exception);
                }
            }, null);
        }

        private void RemoveFromTree(string fullPath)
        {
            synchronizationContext.Post(o =>
            {
                try
                {
                    // No node type is given, so this removes either a rule node or a directory
                    // node.
                    var treeNode = ExternalRuleTree.FindItem(topDirectoryNode, fullPath);
                    if (treeNode != null)
                    {
                        var commonTreeList = parent.TreeView as CommonTreeList;
                        if (commonTreeList != null)
                        {
                            commonTreeList.DeleteNode(treeNode);
                        }
                        else
                        {
                            treeNode.Remove();
                        }
                        // The directory flag is taken from the removed node's tag.
                        ExternalRuleFilesEvents.OnItemRemoved(fullPath, watcher.Path, ExternalRuleTree.NodeType(treeNode) == RuleTreeNodeType.Directory);
                    }
                }
                catch (Exception exception)
                {
                    ShowException(exception);
                }
            }, null);
        }

        private void EnsureInTree(string fullPath)
        {
            synchronizationContext.Post(o =>
            {
                try
                {
                    // The lookup runs on the context where the tree lives. AddToTree then posts a
                    // second callback to do the actual add.
                    if (ExternalRuleTree.FindItem(topDirectoryNode, fullPath) == null)
                    {
                        AddToTree(fullPath, true);
                    }
                }
                catch (Exception exception)
                {
                    ShowException(exception);
                }
            }, null);
        }

        // The icon events are raised on the UI-thread sync context.
        private void OnIconFileAdded(string path)
        {
            synchronizationContext.Post(o =>
            {
                _iconFilesEvents.OnFileAdded(path, watcher.Path);
            }, null);
        }

        private void OnIconFileRemoved(string path)
        {
            synchronizationContext.Post(o =>
            {
                _iconFilesEvents.OnFileRemoved(path, watcher.Path);
            }, null);
        }


        /// <summary>
        /// Calling this again does nothing; callbacks that were already posted are not cancelled.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                watcher.Dispose();
                pendingAddTimer.Dispose();
            }
        }
    }
}

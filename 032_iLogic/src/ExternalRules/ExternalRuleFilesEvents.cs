using System;
using System.IO;

namespace iLogic.ExternalRules
{
    // Fires events when eligible external rule files are added, removed or renamed.
    internal static class ExternalRuleFilesEvents
    {
        // Raised when a file with iLogicVb, vb, or txt extension is added.
        public static event EventHandler<FileWatcherEventArgs> RuleAdded;
        // Raised when a file with iLogicVb, vb, or txt extension is removed.
        public static event EventHandler<FileWatcherEventArgs> RuleRemoved;
        // Raised when a directory is added.
        public static event EventHandler<FileWatcherEventArgs> DirectoryAdded;
        // Raised when a directory is removed.
        public static event EventHandler<FileWatcherEventArgs> DirectoryRemoved;
        // Raised when a rule is renamed.
        public static event EventHandler<FileWatcherRenameEventArgs> RuleRenamed;
        // Raised when a directory is renamed.
        public static event EventHandler<FileWatcherRenameEventArgs> DirectoryRenamed;
        // Raised after parsing the external rules directories and adding and removing the files.
        public static event EventHandler<EventArgs> RulesReloaded;

        internal static void OnRuleAdded(string path, string rootPath)
        {
            RuleAdded?.Invoke(null, new FileWatcherEventArgs(path, rootPath, false));
        }

        internal static void OnRuleRemoved(string path, string rootPath)
        {
            RuleRemoved?.Invoke(null, new FileWatcherEventArgs(path, rootPath, false));
        }

        internal static void OnDirectoryAdded(string path, string rootPath)
        {
            DirectoryAdded?.Invoke(null, new FileWatcherEventArgs(path, rootPath, true));
        }

        internal static void OnDirectoryRemoved(string path, string rootPath)
        {
            DirectoryRemoved?.Invoke(null, new FileWatcherEventArgs(path, rootPath, true));
        }

        internal static void OnItemRemoved(string path, string rootPath, bool isDirectory)
        {
            if (isDirectory)
            {
                OnDirectoryRemoved(path, rootPath);
            }
            else
            {
                OnRuleRemoved(path, rootPath);
            }
        }

        internal static void OnItemAdded(string path, string rootPath, bool isDirectory)
        {
            if (!isDirectory)
            {
                OnRuleAdded(path, rootPath);
            }
            // We’ll get another event when items are added inside the directory.
        }

        internal static void OnItemRenamed(string path, string newPath, string rootPath, bool isDirectory)
        {
            if (isDirectory)
            {
                DirectoryRenamed?.Invoke(null, new FileWatcherRenameEventArgs(path, newPath, rootPath, true));
            }
            else
            {
                RuleRenamed?.Invoke(null, new FileWatcherRenameEventArgs(path, newPath, rootPath, false));
            }
        }

        internal static void OnRulesReloaded()
        {
            RulesReloaded?.Invoke(null, EventArgs.Empty);
        }
    }

    internal class FileWatcherEventArgs : EventArgs
    {
        // Returns the relative path of the file after extracting the external rules path from it.
        // If the file is in the root, returns empty string.
        internal string Path { get; }
        // The root external rule path where the file is located.
        internal string RootPath { get; }

        /// <summary>
        /// isDirectory is accepted but not stored.
        /// </summary>
        internal FileWatcherEventArgs(string path, string rootPath, bool isDirectory)
        {
            Path = ExternalParsedRuleName.ExtractRelativePath(path, rootPath);
            RootPath = rootPath;
        }
    }

    internal class FileWatcherRenameEventArgs : FileWatcherEventArgs
    {
        // The new name of the renamed file and its path after extracting the external rules path from it.
        // If the file is in the root, returns empty string.
        internal string NewPath { get; }

        internal FileWatcherRenameEventArgs(string path, string newPath, string rootPath, bool isDirectory)
            : base(path, rootPath, isDirectory)
        {
            NewPath = ExternalParsedRuleName.ExtractRelativePath(newPath, rootPath);
        }
    }
}

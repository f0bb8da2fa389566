using System;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using iLogic.ExternalRules;
using Environment = System.Environment;

namespace iLogic.CustomButtonDefinition
{
    /// <summary>
    /// Events for button icon (<c>.png</c>) files that are added, removed or
    /// modified under a watched folder.  The paths are handed in by
    /// <see cref="RuleDirectoryWatcher"/>.  Two singleton instances exist and
    /// are returned by <see cref="RulesInstance"/> / <see cref="FormsInstance"/>.
    /// </summary>
    internal class ButtonIconFilesEvents
    {
        /// <summary>
        /// Lazy singletons with no locking, so first use is meant to happen on one thread.
        /// </summary>
        private static ButtonIconFilesEvents _rulesInstance;
        private static ButtonIconFilesEvents _formsInstance;

        /// <summary>
        /// Singleton for events relating to rule-button icon files.
        /// </summary>
        internal static ButtonIconFilesEvents RulesInstance
        {
            get
            {
                if (_rulesInstance == null)
                {
                    _rulesInstance = new ButtonIconFilesEvents();
                }
                return _rulesInstance;
            }
        }

        /// <summary>
        /// Singleton for events relating to form button icon files.
        /// </summary>
        internal static ButtonIconFilesEvents FormsInstance
        {
            get
            {
                if (_formsInstance == null)
                {
                    _formsInstance = new ButtonIconFilesEvents();
                }
                return _formsInstance;
            }
        }

        /// <summary>
        /// A <c>.png</c> file was added.
        /// </summary>
        public event EventHandler<ExternalRules.FileWatcherEventArgs> IconFileAdded;

        /// <summary>
        /// A <c>.png</c> file was removed or renamed away.
        /// </summary>
        public event EventHandler<ExternalRules.FileWatcherEventArgs> IconFileRemoved;

        /// <summary>
        /// A <c>.png</c> file's contents changed without its path changing.
        /// </summary>
        public event EventHandler<ExternalRules.FileWatcherEventArgs> IconFileModified;

        /// <summary>
        /// Called when a <c>.png</c> file appears under a watched folder.
        /// </summary>
        internal void OnFileAdded(string path, string rootPath)
        {
            // Skip files that can't be read yet, e.g. still being written.
            if (!FileUtility.SafeToRead(path)) return;

            // The sender is always null; listeners tell the two instances apart by which one they
            // subscribed to.
            IconFileAdded?.Invoke(null, new ExternalRules.FileWatcherEventArgs(path, rootPath, false));
        }

        /// <summary>
        /// Called when an existing <c>.png</c> file has been rewritten.
        /// </summary>
        internal void OnFileModified(string path, string rootPath)
        {
            if (!FileUtility.SafeToRead(path)) return;

            IconFileModified?.Invoke(null, new ExternalRules.FileWatcherEventArgs(path, rootPath, false));
        }

        /// <summary>
        /// Called when a <c>.png</c> file disappears from a watched folder.
        /// </summary>
        internal void OnFileRemoved(string path, string rootPath)
        {
            // No readability check here, because a removed file can't be read anyway.
            IconFileRemoved?.Invoke(null, new ExternalRules.FileWatcherEventArgs(path, rootPath, false));
        }

        /// <summary>
        /// Whether the path is an icon file: only the <c>.png</c> extension counts.
        /// </summary>
        internal static bool InterestedInFile(string fileName)
        {
            // Comparison is case-insensitive, so ".PNG" counts. A path with no extension is never
            // an icon.
            var ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext)) return false;
            ext = ext.ToLower();
            return ext == ".png";
        }
    }
}

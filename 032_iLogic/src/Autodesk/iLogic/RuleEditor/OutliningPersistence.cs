/*
 * Keeps each document's outlining state as a JSON list of booleans in a per-key file under the
 * local application data folder, and prunes stale files in a background task. One shared lock
 * serializes every read, write and delete, so the one-off cleanup cannot race with saving or
 * loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace Autodesk.iLogic.RuleEditor
{
    internal class OutliningPersistence
    {
        private static bool _deleterHasBeenRun;

        /// <summary>
        /// Creates the folder on every access if it does not exist, so callers never see a missing
        /// directory.
        /// </summary>
        private static string FolderPath
        {
            get
            {
                var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Inventor", "iLogicOutlining");
                Directory.CreateDirectory(folderPath);
                return folderPath;
            }
        }

        /// <summary>
        /// Returns null when no file exists for the key, which also covers a state saved with no
        /// true entries; malformed JSON throws JsonException.
        /// </summary>
        internal static List<bool> GetSavedState(string key)
        {
            var filePath = GetFilePath(key);
            lock (_fileLock)
            {
                if (File.Exists(filePath))
                {
                    var json = File.ReadAllText(filePath);
                    return JsonSerializer.Deserialize<List<bool>>(json);
                }
            }
            return null;
        }

        internal static void SaveState(string key, List<bool> state)
        {
            var filePath = GetFilePath(key);
            // An all-false or empty list deletes the file instead of writing it, so only states
            // with at least one true entry take up disk space. Deleting a file that does not exist
            // does not throw.
            if (!state.Contains(true))
            {
                lock (_fileLock)
                {
                    File.Delete(filePath);
                }
            }
            else
            {
                var json = JsonSerializer.Serialize(state);
                lock (_fileLock)
                {
                    File.WriteAllText(filePath, json);
                }
            }
        }

        private static string GetFilePath(string key)
        {
            return Path.Combine(FolderPath, key + ".json");
        }

        private static readonly byte[] MagicNumber = new byte[] { 111, 117, 116, 1 };

        private static readonly object _fileLock = new object();

        /// <summary>
        /// The static flag makes the cleanup start at most once per process; the task is not
        /// awaited.
        /// </summary>
        internal static void EnsureOldFilesCleanup()
        {
            if (!_deleterHasBeenRun)
            {
                Task.Factory.StartNew(b => FilesDeleter(), "iLogic outlining deleter");
                _deleterHasBeenRun = true;
            }
        }

        /// <summary>
        /// Any exception, such as a file locked by another process, silently ends the whole pass
        /// and leaves the remaining old files for a later process.
        /// </summary>
        private static void FilesDeleter()
        {
            try
            {
                var crumbFilePaths = Directory.EnumerateFiles(FolderPath);
                lock (_fileLock)
                {
                    var filesToDelete = new List<string>();
                    var now = DateTime.Now;
                    foreach (var filePath in crumbFilePaths)
                    {
                        if (CouldBeValidFile(filePath))
                        {
                            var lastSaveTime = File.GetLastWriteTime(filePath);
                            // delete if more than 90 days ago
                            if (now.Subtract(lastSaveTime).TotalDays > 90.0)
                            {
                                filesToDelete.Add(filePath);
                            }
                        }
                    }
                    foreach (var fileToDelete in filesToDelete)
                    {
                        File.Delete(fileToDelete);
                    }
                }
            }
            catch
            {
                // nothing to do
            }
        }

        /// <summary>
        /// Accepts names longer than 32 characters that have a .json extension or none. For
        /// example, a 37-character name ending in .json qualifies, while settings.json does not.
        /// </summary>
        private static bool CouldBeValidFile(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            if (fileName != null && fileName.Length > 32)
            {
                var extension = Path.GetExtension(fileName);
                if (String.IsNullOrEmpty(extension) || extension == ".json")
                {
                    return true;
                }
            }
            return false;
        }
    }
}

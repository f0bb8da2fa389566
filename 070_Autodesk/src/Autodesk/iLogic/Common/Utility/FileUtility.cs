using System;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// File and folder checks that the rule folders and their watchers make.
    /// </summary>
    public static class FileUtility
    {
        /// <summary>
        /// Whether a path is a folder and whether it is hidden; null when it is gone or cannot be read.
        /// </summary>
        public static FileAttributesStatus GetFileAttributesStatus(string path)
        {
            try
            {
                if (!File.Exists(path) && !Directory.Exists(path))
                    return null;
                FileAttributes attributes = File.GetAttributes(path);
                return new FileAttributesStatus(
                    (attributes & FileAttributes.Directory) != 0,
                    (attributes & FileAttributes.Hidden) != 0 || Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar)).StartsWith(".", StringComparison.Ordinal));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
        }

        public static bool IsDirectory(string path) => GetFileAttributesStatus(path)?.IsDirectory ?? false;

        public static bool IsHidden(string path) => GetFileAttributesStatus(path)?.IsHidden ?? false;

        public static bool IsFileReadOnly(string path) => File.Exists(path) && new FileInfo(path).IsReadOnly;

        /// <summary>
        /// Sets or clears the file's read-only flag; false when that fails.
        /// </summary>
        public static bool SetFileReadOnly(string path, bool readOnly)
        {
            try
            {
                new FileInfo(path).IsReadOnly = readOnly;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// The file exists and can be opened for reading now (no one holds it locked).
        /// </summary>
        public static bool SafeToRead(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// A file can be made in the folder (tried with a temporary file).
        /// </summary>
        public static bool HaveWriteAccessToFolder(string folder)
        {
            string probe = Path.Combine(folder, Path.GetRandomFileName());
            try
            {
                using (File.Create(probe, 1, FileOptions.DeleteOnClose))
                    return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}

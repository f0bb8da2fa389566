/*
 * Wraps a FileInfo so that files compare by full path, as PathUtilities.PathsAreEqual does,
 * ignoring case and a trailing separator. The hash also ignores case. The class converts to and
 * from FileInfo, and Equals also accepts a plain FileInfo with a matching path.
 */
using System;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// A file by its full path, equal to another with the same path (ignoring case), whatever the
    /// object: the file lists and the copy sets compare files with it.
    /// </summary>
    public sealed class FileInfoEx : IEquatable<FileInfoEx>
    {
        private readonly FileInfo m_info;

        public FileInfoEx(string fileName)
        {
            // FileInfo resolves a relative name against the current folder at this point, so
            // FullName is fixed from construction on.
            m_info = new FileInfo(fileName);
        }

        public FileInfoEx(FileInfo fileInfo)
            : this(fileInfo.FullName)
        {
        }

        public string FullName => m_info.FullName;
        public string Name => m_info.Name;
        public string Extension => m_info.Extension;
        public DirectoryInfo Directory => m_info.Directory;
        /// <summary>
        /// Asks the file system on every read instead of using the FileInfo's stored state.
        /// </summary>
        public bool Exists => File.Exists(FullName);

        public FileInfo CopyTo(string destFileName, bool overwrite) => m_info.CopyTo(destFileName, overwrite);

        /// <summary>
        /// Builds a new FileInfo from the path each time, so callers never get the wrapped
        /// instance.
        /// </summary>
        public static explicit operator FileInfo(FileInfoEx file) => file == null ? null : new FileInfo(file.FullName);

        public static implicit operator FileInfoEx(FileInfo file) => file == null ? null : new FileInfoEx(file);

        public bool Equals(FileInfoEx other) => other is not null && PathUtilities.PathsAreEqual(FullName, other.FullName);

        public bool Equals(FileInfo other) => other != null && PathUtilities.PathsAreEqual(FullName, other.FullName);

        public override bool Equals(object obj) => obj is FileInfoEx file ? Equals(file) : obj is FileInfo info && Equals(info);

        /// <summary>
        /// Case-insensitive so that it matches the comparison: "C:\A.txt" and "c:\a.txt" hash
        /// alike.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);

        /// <summary>
        /// Two nulls are equal, and a null and an object are not. Any other pair goes to Equals.
        /// </summary>
        public static bool operator ==(FileInfoEx left, FileInfoEx right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(FileInfoEx left, FileInfoEx right) => !(left == right);

        public override string ToString() => FullName;
    }
}

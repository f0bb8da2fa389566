using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Path comparisons and relative paths, ignoring case and a trailing separator.
    /// </summary>
    public static class PathUtilities
    {
        public static bool PathsAreEqual(string path1, string path2)
        {
            if (path1 == null || path2 == null)
                return path1 == path2;
            return string.Equals(Normalize(path1), Normalize(path2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The path of <paramref name="path"/> relative to the folder <paramref name="fromFolder"/>
        /// (with ".." steps where it lies outside); a path on another root comes back whole.
        /// </summary>
        public static string GetRelativePath(string fromFolder, string path)
        {
            string[] from = Normalize(fromFolder).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            string full = Normalize(path);
            string[] to = full.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            int common = 0;
            while (common < from.Length && common < to.Length && string.Equals(from[common], to[common], StringComparison.OrdinalIgnoreCase))
                common++;
            if (common == 0 && Path.IsPathRooted(full))
                return full;
            var parts = Enumerable.Repeat("..", from.Length - common).Concat(to.Skip(common)).ToArray();
            return parts.Length == 0 ? "." : Path.Combine(parts);
        }

        /// <summary>
        /// The folders of the list that lie under no other folder of the list.
        /// </summary>
        public static IEnumerable<string> RemoveSubdirectories(IEnumerable<string> directories)
        {
            var list = directories.ToList();
            return list.Where(dir => !list.Any(other => !PathsAreEqual(other, dir)
                && Normalize(dir).StartsWith(Normalize(other) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        private static readonly char[] Separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        private static string Normalize(string path) => Path.GetFullPath(path).TrimEnd(Separators);
    }
}

namespace iLogic
{
    using System;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Core.EventsFireRules.Model;

    /// <summary>
    /// An external rule's file told by its name (the file name without extension) and its path relative to the
    /// first of the folders that holds it (the full path when none does).
    /// </summary>
    public class ExternalParsedRuleName
    {
        public ExternalParsedRuleName(DocumentAndWorkspacePaths paths, string fullPath)
        {
            FullPath = fullPath;
            RuleName = Path.GetFileNameWithoutExtension(fullPath);
            string root = paths.Folders.FirstOrDefault(f => IsUnderFolder(fullPath, f));
            RelativePath = root == null ? fullPath : ExtractRelativePath(fullPath, root);
        }

        public string FullPath { get; }
        public string RuleName { get; }
        public string RelativePath { get; }

        /// <summary>The path below the root folder ("sub\rule.vb"); a path outside the root stays as it is.</summary>
        public static string ExtractRelativePath(string path, string rootPath)
        {
            if (string.IsNullOrEmpty(rootPath) || !IsUnderFolder(path, rootPath))
                return path;
            return path.Substring(WithSeparator(rootPath).Length);
        }

        /// <summary>Whether the path lies in the folder or below it (case does not matter).</summary>
        public static bool IsUnderFolder(string path, string folderPath) =>
            !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(folderPath)
            && path.StartsWith(WithSeparator(folderPath), StringComparison.OrdinalIgnoreCase);

        private static string WithSeparator(string folder) =>
            folder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) || folder.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                ? folder : folder + Path.DirectorySeparatorChar;
    }
}

/*
 * Lists the rule files and the subdirectories directly inside one directory, without recursing
 * into subdirectories. Both listing methods catch access and security errors and return whatever
 * they collected before the error, which may be an empty list. IsExternalRule decides which files
 * count as rules by their extension alone.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace iLogic.ExternalRules
{
    internal class DirectoryScanner
    {
        internal static ICollection<string> GetFiles(string directoryPath)
        {
            var files = new List<string>();
            var directory = new DirectoryInfo(directoryPath);
            try
            {
                // The "*.*" pattern lets every file through, so the extension check below does all
                // the filtering.
                foreach (var fileInfo in directory.EnumerateFiles("*.*"))
                {
                    if (IsExternalRule(fileInfo.Name))
                        files.Add(fileInfo.FullName);
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            // If enumeration threw partway through, this holds only the entries found before the
            // exception.
            return files;
        }

        internal static ICollection<string> GetSubdirectories(string directoryPath)
        {
            var directories = new List<string>();
            var directory = new DirectoryInfo(directoryPath);
            try
            {
                foreach (var dirInfo in directory.EnumerateDirectories())
                {
                    directories.Add(dirInfo.FullName);
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            return directories;
        }

        internal static bool IsExternalRule(string filename)
        {
            // Only works for files that are allowed as a file-based rule:
            var extension = Path.GetExtension(filename);
            // A name without a dot, such as "README", yields an empty extension and is rejected.
            if (string.IsNullOrEmpty(extension))
                return false;

            extension = extension.ToLower();
            // After lowering, "Rule.VB" gives ".vb" and matches. "Rule.iLogicVB" matches through
            // the case-insensitive comparison.
            return string.Equals(extension, ".iLogicVb", StringComparison.OrdinalIgnoreCase) || extension == ".vb" || extension == ".txt";
        }
    }
}

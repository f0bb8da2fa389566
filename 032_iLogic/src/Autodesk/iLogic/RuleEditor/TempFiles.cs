/*
 * Builds random ".vb" file paths in the user's temp folder. Paths obtained through Add are
 * remembered so Clear can delete them all; GenerateVbFilePath alone records nothing.
 */
using ActiproSoftware.Text.Languages.DotNet.Reflection;
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.iLogic.RuleEditor
{
    static class TempFiles
    {
        static List<string> tempFilePaths = new List<string>();

        internal static string Add()
        {
            string path = GenerateVbFilePath();
            tempFilePaths.Add(path);
            return path;
        }

        internal static string GenerateVbFilePath()
        {
            // GetTempPath returns a folder ending in a separator, so plain concatenation gives a
            // valid path, and a new GUID makes each name distinct.
            return Path.GetTempPath() + Guid.NewGuid().ToString() + ".vb";
        }

        internal static void Clear()
        {
            // Be sure to delete all orphaned temp files.
            tempFilePaths.ForEach(File.Delete);
            // File.Delete does not throw for a file that is already gone, so entries whose files
            // were never written are harmless.
            tempFilePaths.Clear();
        }
    }
}

// Lists what a box can complete to in one folder: the entries whose names begin with what was typed after the last
// separator (folders only for the address box).
using System;
using System.IO;
using System.Linq;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogAutoCompleteWorker
    {
        private readonly FileDialogDropDownBase.ComboBoxSubType _SubType;
        private readonly string _Folder;
        private readonly string _Prefix;

        public FileDialogAutoCompleteWorker(FileDialogDropDownBase.ComboBoxSubType subType, string folder, string input)
        {
            _SubType = subType;
            _Folder = folder;
            _Prefix = input.Substring(input.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        }

        /// <summary>The full paths of the matching entries, sorted; none when the folder cannot be read.</summary>
        public string[] GetFullList()
        {
            try
            {
                string pattern = _Prefix + "*";
                var entries = _SubType == FileDialogDropDownBase.ComboBoxSubType.eAddressBox
                    ? Directory.GetDirectories(_Folder, pattern)
                    : Directory.GetFileSystemEntries(_Folder, pattern);
                return entries.OrderBy(e => e, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return new string[0];
            }
        }
    }
}

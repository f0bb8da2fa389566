// Stand-in for the electrical catalog's shared controls: helpers.
namespace Autodesk.Electrical.SharedControl
{
    using System;
    using System.Collections.Generic;

    public static class Util
    {
        /// <summary>A file under one of the library folders is named by its path below that folder; another by its
        /// full path.</summary>
        public static string formatSymbolName(IEnumerable<string> libraryFullPaths, RowInfo catalogItemInfo, string fullFilePath)
        {
            foreach (string library in libraryFullPaths ?? new string[0])
            {
                if (fullFilePath.StartsWith(library, StringComparison.OrdinalIgnoreCase))
                {
                    return fullFilePath.Substring(library.Length);
                }
            }
            return fullFilePath;
        }
    }
}

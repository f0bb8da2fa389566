namespace Autodesk.iLogic.Runtime
{
    /// <summary>File names of the host: a document's full name may carry its model state or level of detail ("C:\a.iam&lt;State1&gt;").</summary>
    public static class FileUtil
    {
        /// <summary>The file's path; the part in angle brackets goes to suffix (null when there is none).</summary>
        public static string SplitInventorFileName(string fullDocumentName, ref string suffix)
        {
            suffix = null;
            int start = fullDocumentName?.IndexOf('<') ?? -1;
            if (start < 0 || !fullDocumentName.EndsWith(">"))
                return fullDocumentName;
            suffix = fullDocumentName.Substring(start + 1, fullDocumentName.Length - start - 2);
            return fullDocumentName.Substring(0, start);
        }
    }
}

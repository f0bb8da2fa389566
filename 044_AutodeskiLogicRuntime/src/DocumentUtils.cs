using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Document names as messages show them.
    /// </summary>
    internal static class DocumentUtils
    {
        /// <summary>
        /// The file name with its extension once the document has a file, else its display name.
        /// </summary>
        internal static string DisplayNameExt(Document doc)
        {
            string fullFileName = doc.FullFileName;
            return string.IsNullOrEmpty(fullFileName) ? doc.DisplayName : System.IO.Path.GetFileName(fullFileName);
        }
    }
}

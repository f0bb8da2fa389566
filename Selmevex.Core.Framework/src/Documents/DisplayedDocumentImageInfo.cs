namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// A page image of a document as a viewer shows it; a truncated one is cut off, so page numbers no longer
    /// count its pages.
    /// </summary>
    public class DisplayedDocumentImageInfo
    {
        public bool IsTruncated { get; set; }
    }
}

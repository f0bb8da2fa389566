namespace iLogic
{
    using System;
    using Inventor;

    /// <summary>
    /// Whether two host objects stand for the same thing, where the host may hand out different objects for it.
    /// </summary>
    public static class CadObjectsEquivalence
    {
        /// <summary>The same document, or (with sameFileIsEqual) two documents of one saved file, such as two of its model states.</summary>
        public static bool DocsAreEqual(Document doc1, Document doc2, bool sameFileIsEqual)
        {
            if (doc1 == doc2)
                return true;
            if (doc1 == null || doc2 == null || !sameFileIsEqual)
                return false;
            return doc1.FullFileName.Length > 0 && string.Equals(doc1.FullFileName, doc2.FullFileName, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Autodesk.iLogic.Interfaces
{
    using System;
    using Inventor;

    /// <summary>
    /// Makes the standard objects for a document. The iLogic core sets <see cref="Creator"/> when it loads; until
    /// then there are none (null).
    /// </summary>
    public static class StandardObjectFactory
    {
        public static Func<Document, IStandardObjectProvider> Creator { get; set; }

        public static IStandardObjectProvider Create(Document doc) => Creator?.Invoke(doc);
    }
}

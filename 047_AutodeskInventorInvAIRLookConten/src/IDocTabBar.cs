using System.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Abstracts the document tab bar contract, decoupled from implementation.
    /// </summary>
    internal interface IDocTabBar
    {
        /// <summary>
        /// Gets the number of document tabs.
        /// </summary>
        int DocCount { get; }

        /// <summary>
        /// Adds a new document tab with data store by DocTabItemData.
        /// </summary>
        void AddDoc(DocTabItemData data);

        /// <summary>
        /// Removes a document tab by its handle.
        /// </summary>
        bool RemoveDoc(ulong hItem);

        /// <summary>
        /// Removes a document tab with data and index in DocCollection collection.
        /// </summary>
        bool RemoveAt(int index);

        /// <summary>
        /// Updates doc tab (by hItem) with new data store by DocTabItemData.
        /// </summary>
        bool SetDoc(DocTabItemData data);

        /// <summary>
        /// Activates a specific document tab handle.
        /// </summary>
        bool ActivateDoc(ulong hItem);

        /// <summary>
        /// Navigates to the next (or previous) document tab.
        /// </summary>
        void NavigateToNext(bool bNext);

        /// <summary>
        /// Finds a document tab index by its name.
        /// </summary>
        int Find(string file_name);

        /// <summary>
        /// Finds a document tab index by its system handle.
        /// </summary>
        int FindWithHandle(ulong hItem);
    }
}

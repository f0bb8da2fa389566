using Autodesk.UIModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.Inventor.UIModel.PropertyPanel.MarkingCmd
{
    /// <summary>
    /// Represents a singleton instance of <see cref="MarkingListViewItemFactory"/> class,
    /// which is used to create list view items for the Marking list view.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class MarkingListViewItemFactory : UIMListViewItemFactory
    {
        /// <summary>
        /// The private constructor keeps this instance the only one.
        /// </summary>
        public static MarkingListViewItemFactory Instance { get; } = new MarkingListViewItemFactory();

        private MarkingListViewItemFactory()
        {
        }

        /// <summary>
        /// Left empty on purpose, so the Marking list gets no sample rows.
        /// </summary>
        public override void CreateTestData(UIMListView listView)
        {
        }

        /// <summary>
        /// Returns the localized meta item name for the key, or the key itself when none is found.
        /// </summary>
        /// <param name="listView">List view containing the item.</param>
        /// <param name="key">Key of the item.</param>
        public override string GetMetaItemName(UIMListView listView, string key)
        {
            // Without a resource retriever the raw key is shown as the name.
            if (ModuleInterface.ResourceRetriever == null)
                return key;

            // Looks the key up under the current UI culture with the list view's root as context;
            // a non-string result falls back to the key.
            if (ModuleInterface.ResourceRetriever.Convert(key, typeof(string), listView.GetRoot(), CultureInfo.CurrentUICulture) is string metaItemName)
                return metaItemName;

            return key;
        }
    }
}

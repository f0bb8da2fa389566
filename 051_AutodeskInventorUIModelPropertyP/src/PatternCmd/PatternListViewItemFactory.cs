using Autodesk.UIModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.Inventor.UIModel.PropertyPanel.PatternCmd
{
    /// <summary>
    /// Represents a singleton instance of <see cref="PatternListViewItemFactory"/> class,
    /// which is used to create list view items for the Pattern list view.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class PatternListViewItemFactory : UIMListViewItemFactory
    {
        /// <summary>
        /// The private constructor keeps this instance the only one.
        /// </summary>
        public static PatternListViewItemFactory Instance { get; } = new PatternListViewItemFactory();

        private PatternListViewItemFactory()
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

using Autodesk.UIModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.Inventor.UIModel.PropertyPanel.MeasureCmd
{
    /// <summary>
    /// Represents a singleton instance of <see cref="MeasureListViewItemFactory"/> class,
    /// which is used to create list view items for the Measure list view.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class MeasureListViewItemFactory : UIMListViewItemFactory
    {
        public static MeasureListViewItemFactory Instance { get; } = new MeasureListViewItemFactory();

        private MeasureListViewItemFactory()
        {
        }

        /// <summary>
        /// Builds sample rows: two items in one test group and one item outside any group.
        /// </summary>
        public override void CreateTestData(UIMListView listView)
        {
            // Create some items.
            const int baseSamples = 2;

            for (int i = 0; i < baseSamples; i++)
            {
                // Each item gets a fresh array because it is passed by ref.
                string[] arg1 = new string[] { "Property inside", "0.25 in", "0.635 cm"};
                var listItem = Instance.CreateTestItem(listView, ref arg1);
                // Lists whose id contains "ACCUMULATED" get five group values; others get only the
                // group name.
                string[] arg3 = listView.Id.Contains("ACCUMULATED") ? new string[] { "Test group", "0", "1", "", "" } : new string[] { "Test group" };
                // The group key comes from the list view id, so both grouped items land in the
                // same group.
                listItem.SetGroupValues($"{listView.Id}_TEST_GROUP", arg3);
            }

            string[] arg5 = new string[] { "Property outside", "0.25 in", "0.635 cm" };
            // Added after the loop so this item stays outside the test group.
            Instance.CreateTestItem(listView, ref arg5);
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

            // Only a string result is used; anything else falls back to the key.
            if (ModuleInterface.ResourceRetriever.Convert(key, typeof(string), listView.GetRoot(), CultureInfo.CurrentUICulture) is string metaItemName)
                return metaItemName;

            return key;
        }
    }
}

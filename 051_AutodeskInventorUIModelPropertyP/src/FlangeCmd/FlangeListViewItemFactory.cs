/*
 * Supplies the rows and sample data for a flange list view. CreateRow builds each row as an item
 * that can expand to show detail, takes its expand settings from the list's column definition,
 * then passes it to the shared base initializer. Test data is three generated rows, and meta item
 * names are the keys themselves.
 */
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel.FlangeCmd
{
    internal class FlangeListViewItemFactory : UIMListViewItemFactory
    {
        /// <summary>
        /// A single shared instance, created once when the class is first used.
        /// </summary>
        public static FlangeListViewItemFactory Instance { get; } = new FlangeListViewItemFactory();

        public override UIMListViewItem CreateRow(UIMListView listView)
        {
            // Rows are built with detail support so that the column definition can set where
            // detail starts and whether a row click expands it.
            var uiListItem = new UIMListViewItemWithDetail();
            var ColumnDef = listView.ColumnDefinition;
            uiListItem.DetailStartIndex = ColumnDef.DetailStartsIndex;
            uiListItem.ClickRowToExpand = ColumnDef.ClickRowToExpand;

            // The variable is typed as the base class because the initializer takes it by ref and
            // may replace it; the caller gets whatever it holds afterwards.
            UIMListViewItem uiMListViewItem = uiListItem;
            _InitializeRowItem(listView, ref uiMListViewItem);
            return uiMListViewItem;
        }

        public override void CreateTestData(UIMListView parentItem)
        {
            for (var i = 0; i < 3; i++)
            {
                // For i = 1 this gives "1 SetbackEdgeList", "Setback Edge 1" and "1".
                string[] strData = { i + " SetbackEdgeList", "Setback Edge " + i, $"{i}" };
                CreateTestItem(parentItem, ref strData);
            }

        }

        public override string GetMetaItemName(UIMListView parentItem, string key)
        {
            return key;
        }
    }
}

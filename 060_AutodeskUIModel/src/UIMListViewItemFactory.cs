/*
 * Builds list-view rows by cloning each prototype item of the list's column definition into a new
 * row and renumbering the clones' Ids for that row. CreateItem creates a row and gives it an Id
 * from the list's next row id. SetValues writes texts column by column, and CreateTestItem chains
 * the two and appends the row. During UIA replay of cases recorded with an older build number,
 * item Ids follow the older scheme.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel;

public class UIMListViewItemFactory
{
    static readonly long _simplify_itemId_build_number = 290042000;

    public virtual UIMListViewItem CreateRow(UIMListView listView)
    {
        UIMListViewItem listViewItem = new UIMListViewItem();
        _InitializeRowItem(listView, ref listViewItem);
        return listViewItem;
    }

    protected void _InitializeRowItem(UIMListView listView, ref UIMListViewItem listViewItem)
    {
        UIMListViewColumnDefinition columnDefinition = listView.ColumnDefinition;

        listViewItem.Deletable = columnDefinition.RowsDeletableByDefault;
        UIMItem item;
        // nameIndex counts prototypes, so it is each clone's column position; only the older Id
        // scheme uses it.
        int nameIndex = 0;
        foreach (var prototype in columnDefinition.Items)
        {
            item = prototype.Clone() as UIMItem;
            ResetListViewItemsId(listView.Id, item, listView.CurrentRowId(), nameIndex);
            item.Visibility = Visibility.Visible;
            listViewItem.Items.Add(item);
            nameIndex++;
        }

        listViewItem.SetupDataItemCollection();
    }

    void ResetListViewItemsId(string listViewId, UIMItem newItem, int nRowId, int oldNameIndex)
    {
        // The older scheme is used only when replay is on and the recorded build number parses and
        // is below the threshold; a non-numeric build number falls through to the current scheme.
        if (UIASupport.IsUIAReplayingEnabled && long.TryParse(UIASupport.ReplayingCaseBuildNumber, out var build) && build < _simplify_itemId_build_number)
        {
            ResetPreR29ItemId(listViewId, newItem, oldNameIndex);
        }
        else
        {
            ResetItemId(listViewId, newItem, nRowId);
        }
    }

    static void ResetPreR29ItemId(string listViewId, UIMItem newItem, int oldNameIndex)
    {
        newItem.Id = listViewId + "_" + UIMItemIDProvider.Provider.GenerateItemId(listViewId) + "_" + oldNameIndex;
    }

    static void ResetItemId(string listViewId, UIMItem newItem, int nRowId)
    {
        // Recursion into complex items gives every nested sub-item a row-specific Id as well.
        newItem.Id = UIMColumnDefintionUtil.GenerateListViewItemId(newItem.Id, nRowId);
        if (newItem is UIMComplexItem complexItem)
        {
            foreach (var subitem in complexItem.Items)
            {
                ResetItemId(listViewId, subitem, nRowId);
            }
        }
    }

    public virtual UIMListViewItem CreateItem(UIMListView parentItem, ref string[] values)
    {
        // Returns null when there are no columns to clone, and CreateTestItem then adds nothing.
        if (parentItem.ColumnDefinition == null || parentItem.ColumnDefinition.Items.Count == 0)
            return null;

        UIMListViewItem listViewItem = CreateRow(parentItem);

        if (listViewItem == null)
            return null;

        listViewItem.Id = parentItem.Id + "_row_" + parentItem.NextRowId();

        return listViewItem;
    }

    public virtual void SetValues(UIMListViewItem item, ref string[] values)
    {
        // Values map to columns by index, so value n goes to item n of the row.
        for (int n = 0; n < values.Length; n++)
        {
            item.SetItemText(n, values[n]);
        }
    }

    // Test data generation.
    public UIMListViewItem CreateTestItem(UIMListView parentItem, ref string[] values)
    {
        UIMListViewItem item = CreateItem(parentItem, ref values);

        if (item != null)
        {
            parentItem.Items.Add(item);
            SetValues(item, ref values);
        }

        return item;
    }

    public virtual void CreateTestData(UIMListView parentItem)
    {
    }

    // Overload this method to use your custom naming policies
    public virtual string GetMetaItemName(UIMListView listView, string key)
    {
        return (key);
    }
}

/*
 * Compare callback for list view rows: takes a column index and two items, and returns an int.
 */
namespace Autodesk.UIModel
{
    public delegate int ListViewSortMethod(int columnIndex, UIMItem item1, UIMItem item2);
}

/*
 * Orders ListView rows by the text of one subitem column using culture-sensitive string.Compare,
 * and negates the result for descending order.
 */
using System.Collections;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    internal class ListViewItemComparer : IComparer
    {
        private int col = -1;
        private bool ascending = true;

        public ListViewItemComparer(int col, bool ascending)
        {
            this.col = col;
            this.ascending = ascending;
        }

        public int Compare(object x, object y)
        {
            // The column index must exist in both items' SubItems, or the indexer throws; equal
            // texts give 0 in either order.
            int result = string.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            if (!ascending)
            {
                result = checked(0 - result);
            }
            return result;
        }
    }
}

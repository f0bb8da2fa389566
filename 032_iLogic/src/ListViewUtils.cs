/*
 * Helpers for WinForms ListView controls: moving the selected row up or down, and adding a text
 * only if no item already has it.
 */
using System.Windows.Forms;

namespace iLogic;

public static class ListViewUtils
{
    internal enum MoveDirection
    {
        Up,
        Down
    }

    /// <summary>
    /// Needs at least one selected item, otherwise SelectedItems[0] throws. Only the first selected
    /// item is moved, and nothing happens at the top or bottom edge.
    /// </summary>
    internal static void MoveListViewItem(ListView lv, MoveDirection direction)
    {
        string strItemContent = null;

        int index = lv.SelectedItems[0].Index;
        if (direction == MoveDirection.Up)
        {
            // move item up
            if (index == 0)
                return;

            // The rows are swapped by exchanging the text of every subitem, including SubItems[0],
            // which holds the item's own text. The ListViewItem objects stay where they are. The
            // count comes from the moving row, so the neighbour row needs at least as many
            // subitems.
            for (int i = 0; i <= lv.Items[index].SubItems.Count - 1; i++)
            {
                strItemContent = lv.Items[index - 1].SubItems[i].Text;
                lv.Items[index - 1].SubItems[i].Text = lv.Items[index].SubItems[i].Text;
                lv.Items[index].SubItems[i].Text = strItemContent;
            }

            lv.Items[index - 1].Selected = true;
        }
        else
        {
            // move item down
            if (index == lv.Items.Count - 1)
                return;

            for (int i = 0; i <= lv.Items[index].SubItems.Count - 1; i++)
            {
                strItemContent = lv.Items[index + 1].SubItems[i].Text;
                lv.Items[index + 1].SubItems[i].Text = lv.Items[index].SubItems[i].Text;
                lv.Items[index].SubItems[i].Text = strItemContent;
            }
            // Selection follows the moved text. Here the old row is also explicitly deselected.
            lv.Items[index + 1].Selected = true;
            lv.Items[index].Selected = false;
        }

        lv.Refresh();
        lv.Focus();
    }

    /// <summary>
    /// Uses a linear, case-sensitive ordinal match on item text. For example, "Rule1" is skipped if
    /// present, but "rule1" is still added.
    /// </summary>
    public static void AddUniqueString(ListView lv, string text)
    {
        foreach (ListViewItem item in lv.Items)
        {
            if (item.Text == text)
                return;
        }
        lv.Items.Add(text);
    }
}

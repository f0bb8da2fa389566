/*
 * Helpers for DevExpress tree lists used as flat string lists, plus a mouse-down handler that
 * makes a right-click focus and select the node under the pointer. Appends are wrapped in
 * BeginUnboundLoad and EndUnboundLoad so they are applied as one batch.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace iLogic.Utility;

internal static class TreeListUtils
{
    internal static void AddStringItem(TreeList tree, string text)
    {
        tree.BeginUnboundLoad();
        tree.AppendNode(new object[] { text }, null);
        tree.EndUnboundLoad();
    }

    internal static void AddStringItems(TreeList tree, IEnumerable<string> items)
    {
        tree.BeginUnboundLoad();
        foreach (var item in items)
        {
            tree.AppendNode(new object[] { item }, null);
        }
        tree.EndUnboundLoad();
    }

    internal static void AddUniqueStringItem(TreeList? tree, string text)
    {
        if (tree is not null)
        {
            // Compares only the first column of top-level nodes, using exact ordinal string
            // equality; child nodes are not searched.
            bool notFound = !tree.Nodes.Any(node => (node[0] as string) == text);

            if (notFound)
                AddStringItem(tree, text);
        }
    }

    internal static void ClearNodeTagRecursive(TreeListNode node)
    {
        // Clears the tag of this node and of all its descendants, depth first.
        node.Tag = null;
        foreach (TreeListNode childNode in node.Nodes)
            ClearNodeTagRecursive(childNode);
    }

    internal static bool SupportsIndeterminateChecks(TreeList tree) => tree.OptionsBehavior.AllowIndeterminateCheckState;

    internal static void TreeListMouseDown(object sender, MouseEventArgs e)
    {
        if (sender is not TreeList tree)
            return;

        // https://supportcenter.devexpress.com/ticket/details/q366831/xtraverticalgrid-null-reference-error-occurs-when-pressing-f2-at-devexpress-xtragrid-columns-addvisiblelemm-method-psc1010
        var point = tree.PointToClient(Control.MousePosition);
        // The hit test uses the current cursor position rather than the event's coordinates.
        var hi = tree.CalcHitInfo(point);

        if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None && tree.State == TreeListState.Regular)
        {
            tree.Focus();
            // With multi-select on, right-clicking a node outside the selection replaces the
            // selection, while right-clicking an already selected node keeps the existing
            // multi-selection.
            if (tree.OptionsSelection.MultiSelect)
            {
                if (hi.Node is not null)
                {
                    // If it's not already selected, then make this the one selected node
                    if (!tree.Selection.Contains(hi.Node))
                        tree.Selection.Clear();
                }
            }

            // A right-click on empty space passes null here, so no node is left focused.
            tree.SetFocusedNode(hi.Node); //-- takes care of selection

            if (hi.HitInfoType == HitInfoType.Cell)
                tree.FocusedColumn = hi.Column;
        }

        // A left-click on an empty area clears both focus and selection.
        if (e.Button == MouseButtons.Left && hi.HitInfoType == HitInfoType.Empty)
        {
            tree.SetFocusedNode(null);
            tree.Selection.UnselectAll();
        }

        // For an Alt plus left-click, this handler sets only the focused column, to the clicked
        // cell's column.
        if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Alt)
        {
            tree.Focus();
            if (hi.HitInfoType == HitInfoType.Cell)
                tree.FocusedColumn = hi.Column;
        }
    }
}

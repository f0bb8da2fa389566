/*
 * Static helpers classify bill-of-materials rows and styles by testing style names and the "row"
 * state string that each node keeps in the BomItemCookie stored in its Tag. FindNodeCollector runs
 * as a tree-list operation. It records nodes in visit order, loading each node's children as it
 * goes, and then answers wrap-around next and previous lookups over that order.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DallaNo
{
    /// <summary>
    /// Per-row data carried in a TreeListNode's Tag; the helpers below read ItemId, ItemOrder and
    /// the "row" entry of CellStates.
    /// </summary>
    class BomItemCookie
    {
        public System.Collections.Hashtable CellStates;
        public int ItemId;
        public int ItemOrder;
        public string ComponentName;
        public string ComponentParentName;
        public bool Overrides;

    }


    class BOMTreeTools
    {
        public static bool isReadOnlyStyle(AppearanceObject theStyle)
        {
            return theStyle?.Name.EndsWith("ReadOnly") ?? false;
        }

        public static bool isDisabledRowStyle(BomItemCookie bomCookie)
        {
            var cellStateContent = bomCookie.CellStates.ContainsKey("row") ? bomCookie.CellStates["row"].ToString() : null;
            return cellStateContent?.Contains("bomDisabled") ?? false;
        }

        /// <summary>
        /// Since "bomZeroQtyOverriden" itself contains "bomZeroQty", an overridden row returns true
        /// with QtyIsOverriden true; a missing "row" key gives false for both.
        /// </summary>
        public static bool isZeroQtyRow(BomItemCookie bomCookie, out bool QtyIsOverriden)
        {
            var cellStateContent = bomCookie.CellStates.ContainsKey("row") ? bomCookie.CellStates["row"].ToString() : null;
            QtyIsOverriden = cellStateContent?.Contains("bomZeroQtyOverriden") ?? false;
            return cellStateContent?.Contains("bomZeroQty") ?? false;
        }

        /// <summary>
        /// Any one of the five words anywhere in the name blocks the zero-quantity style, so a name
        /// ending in "Duplicate" returns false; a null style also returns false.
        /// </summary>
        public static bool canApplyZeroQtyStyle(AppearanceObject originalStyle)
        {
            if (originalStyle == null)
                return false;

            return !originalStyle.Name.Contains("Disabled") &&
                !originalStyle.Name.Contains("Warning") &&
                !originalStyle.Name.Contains("Varies") &&
                !originalStyle.Name.Contains("Duplicate") &&
                !originalStyle.Name.Contains("Error");
        }


        /// <summary>
        /// Exact, case-sensitive match on four names; a null style yields a null name, which
        /// matches no case and returns false.
        /// </summary>
        public static bool isLockedStyle(AppearanceObject theStyle)
        {
            var retVal = false;
            var styleName = theStyle?.Name.ToString();
            
            switch (styleName)
            {
                case "bomLocked":
                case "bomLockedDuplicate":
                case "bomOverridenLocked":
                case "bomOverridenLockedDuplicate":
                    retVal = true;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Requires the Tag to hold a BomItemCookie; any other Tag makes the as-cast null and the
        /// field access throw.
        /// </summary>
        static public int getItemOrder(TreeListNode node)
        {
            return (node.Tag as BomItemCookie).ItemOrder;
        }

        static public int getItemId(TreeListNode node)
        {
            return (node.Tag as BomItemCookie).ItemId;
        }

        static public bool relatedColumnName(TreeListColumn column, string commonNameSubstring)
        {
            return ((column.Tag).ToString() == "0") && (column.FieldName.IndexOf(commonNameSubstring) >= 0);
        }
    }

    class FindNodeCollector : TreeListOperation
    {
        private List<TreeListNode> nodes = new List<TreeListNode>();
        private GlobalBOM bomForm = null;

        public FindNodeCollector(GlobalBOM bomForm)
        {
            this.bomForm = bomForm;
        }

        /// <summary>
        /// Called once per visited node, so the list holds nodes in traversal order.
        /// </summary>
        public override void Execute(TreeListNode node)
        {
            nodes.Add(node);
            
            // without this, the search will not find a range not loaded yet
            if ((bomForm != null) && node.HasChildren)
                bomForm.PopulateSubnodes(node);
        }

        /// <summary>
        /// Wraps at the end: with three nodes, index 2 becomes 3, equals Count, and returns
        /// nodes[0]; a node that was never recorded returns null.
        /// </summary>
        public TreeListNode NextNode(TreeListNode node)
        {
            var index = nodes.IndexOf(node);
            if (index == -1)
                return null;
            index++;
            if (index == nodes.Count)
                index = 0;
            return nodes[index];
        }

        /// <summary>
        /// From index 0 the decrement gives -1, which wraps to the last node.
        /// </summary>
        public TreeListNode PrevNode(TreeListNode node)
        {
            int index = nodes.IndexOf(node);
            if (index == -1)
                return null;
            index--;
            if (index == -1)
                index = nodes.Count - 1;
            return nodes[index];
        }

        public List<TreeListNode> Nodes
        {
            get
            {
                return nodes;
            }
        }
    }
}

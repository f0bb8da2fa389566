/*
 * Lets the user reorder rules in the document rules tree and names in the named geometry tree by
 * dragging, then writes the new order back to the document. BeginDragDrop refuses to drag a
 * top-level node. DragOver refuses drops as a child, onto a top-level node, and copy drops, so
 * nodes can only be moved among siblings. EndDragDrop reads the children of the first top-level
 * node in display order and stores them. Dragging in the geometry tree is further gated by
 * _canDragInGeometryTree.
 */
using DevExpress.Utils.DragDrop;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace iLogic
{
    internal partial class IlogicBrowserTreeEditDialog
    {
        #region Drag and drop

        private void dragDropEventsInternal_BeginDragDrop(object sender, BeginDragDropEventArgs e)
        {
            // The document node cannot be dragged.
            if (((List<TreeListNode>)e.Data)[0].Level == 0)
            {
                e.Cancel = true;
            }
        }

        private void dragDropEventsInternal_DragOver(object sender, DragOverEventArgs e)
        {
            if (e.Source is not TreeList)
            {
                return;
            }

            // Default() applies the standard handling first; the checks below can only veto it.
            e.Default();
            var targetTree = (TreeList)e.Target;
            TreeListHitInfo hit = targetTree.CalcHitInfo(targetTree.PointToClient(e.Location));
            // Rules can only be reordered, not nested or moved above the document node.
            if (hit.Node is not null)
            {
                if (e.InsertType == InsertType.AsChild || hit.Node.Level == 0)
                {
                    e.InsertType = InsertType.None;
                    e.Action = DragDropActions.None;
                    e.Handled = true;
                }
            }
            // Copy drops are refused, so nodes are only ever moved.
            if (e.Action == DragDropActions.Copy)
            {
                e.InsertType = InsertType.None;
                e.Action = DragDropActions.None;
                e.Handled = true;
            }
        }

        private void dragDropEventsInternal_EndDragDrop(object sender, EndDragDropEventArgs e)
        {
            // Stores whatever order the tree shows once the drag ends.
            ApplyRulesOrderChanges();
        }

        private void dragDropEventsGeom_BeginDragDrop(object sender, BeginDragDropEventArgs e)
        {
            // _canDragInGeometryTree is checked both here and when the drag ends.
            if (!_canDragInGeometryTree)
            {
                e.Cancel = true;
                return;
            }

            // The root node cannot be dragged.
            if (((List<TreeListNode>)e.Data)[0].Level == 0)
            {
                e.Cancel = true;
            }
        }

        private void dragDropEventsGeom_DragOver(object sender, DragOverEventArgs e)
        {
            if (e.Source is not TreeList)
            {
                return;
            }

            e.Default();
            var targetTree = (TreeList)e.Target;
            TreeListHitInfo hit = targetTree.CalcHitInfo(targetTree.PointToClient(e.Location));
            // Names can only be reordered, not nested or moved above the root node.
            if (hit.Node is not null)
            {
                if (e.InsertType == InsertType.AsChild || hit.Node.Level == 0)
                {
                    e.InsertType = InsertType.None;
                    e.Action = DragDropActions.None;
                    e.Handled = true;
                }
            }
            if (e.Action == DragDropActions.Copy)
            {
                e.InsertType = InsertType.None;
                e.Action = DragDropActions.None;
                e.Handled = true;
            }
        }

        private void dragDropEventsGeom_EndDragDrop(object sender, EndDragDropEventArgs e)
        {
            if (_canDragInGeometryTree)
            {
                ApplyGeometryNamesOrderChanges();
            }
        }

        /// <summary>
        /// Reads the rule names in tree order and stores them only if their count matches the
        /// document's rules, so a tree out of step with the document does not overwrite the list.
        /// Example: 3 nodes against 4 stored rules leaves the stored order unchanged.
        /// </summary>
        private void ApplyRulesOrderChanges()
        {
            TreeListNode rootNode = TreeViewInternal.Nodes[0];
            var ruleNames = new List<string>(rootNode.Nodes.Count);
            foreach (TreeListNode node in rootNode.Nodes)
            {
                ruleNames.Add(node.GetDisplayText(0));
            }

            var rulesInDoc = new RuleStorage.DocumentRuleList(m_doc);
            if (!rulesInDoc.HasRules)
            {
                return;
            }

            if (ruleNames.Count == rulesInDoc.Count)
            {
                rulesInDoc.RuleNameList.RuleNames = ruleNames;
            }
        }

        /// <summary>
        /// Unlike rules, names are stored without a count check. False is passed for the flag that
        /// the Sort menu item toggles, along with the explicit order.
        /// </summary>
        private void ApplyGeometryNamesOrderChanges()
        {
            TreeListNode rootNode = TreeViewGeom.Nodes[0];
            var names = new List<string>(rootNode.Nodes.Count);
            foreach (TreeListNode node in rootNode.Nodes)
            {
                names.Add(node.GetDisplayText(0));
            }

            new EntityNameStorage.EntityNameListAttributeSet(m_doc, null).SetOrdered(false, names);
        }

        #endregion
    }
}
